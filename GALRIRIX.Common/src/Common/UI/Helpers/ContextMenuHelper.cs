/*
 * Declares an empty helper class with no state; its only member is a parameterless constructor.
 */
using System.Windows.Forms;

namespace GALRIRIX.Common.UI.Helpers
{
    public class ContextMenuHelper
    {
        public ContextMenuHelper()
        {
            
        }
    }
}
