using System;
using System.Drawing;
using System.Windows.Forms;

namespace GALRIRIX.Common
{
    /// <summary>
    /// Снимок окна с экрана
    /// </summary>
    public sealed class ScreenCapture
    {
        private ScreenCapture() {}

        /// <summary>
        /// Снимает окно по его описателю; без окна снимается весь экран
        /// </summary>
        public static Image CaptureWindow(IntPtr handle)
        {
            Control window = Control.FromHandle(handle);
            Rectangle bounds = window == null ? Screen.PrimaryScreen.Bounds : window.RectangleToScreen(window.ClientRectangle);
            Bitmap image = new Bitmap(bounds.Width, bounds.Height);
            using (Graphics g = Graphics.FromImage(image))
                g.CopyFromScreen(bounds.Location, Point.Empty, bounds.Size);
            return image;
        }
    }
}
