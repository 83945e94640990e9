/*
 * A Windows Forms form with no controls, fields or behaviour of its own.
 */
using System.Windows.Forms;
using Xceed.Grid;
using GALRIRIX.Common.UI.Grids;
using log4net;

namespace GALRIRIX.Commons.Grid
{
    public class FormEditGridInfo: Form
    {
        public FormEditGridInfo()
        {
        }
    }
}
