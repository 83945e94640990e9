/*
 * Names three icon image files and loads an image by file name through
 * ImageHelper.LoadImageFromResurce, passing this class's type.
 */
using System.Drawing;
using GALRIRIX.Common.UI.Helpers;
namespace GALRIRIX.Common.UI.Grids.Icons
{
	public class BaseIconList
	{
        public const string StartsWith = "Debug-Step Into.png";
        public const string IndexOf = "Debug-Run To Cursor.png";
        public const string EndsWith = "Debug-Step Over.png";
		public static Image LoadImage(string name)
		{
            return ImageHelper.LoadImageFromResurce(new BaseIconList().GetType(), name);
		}
		private BaseIconList(){}
	}
}
