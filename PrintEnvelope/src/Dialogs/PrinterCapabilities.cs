using System;
using System.Drawing;
using System.Drawing.Printing;
using System.Runtime.InteropServices;

namespace Dialogs
{
    internal sealed class PrinterCapabilities
    {
        #region Native code

        public enum DeviceCapability
        {
            TECHNOLOGY = 2,
            HORZSIZE = 4,
            VERTSIZE = 6,
            HORZRES = 8,
            VERTRES = 10,
            /* Printing related DeviceCaps. These replace the appropriate Escapes */
            PHYSICALWIDTH = 110, /* Physical Width in device units */
            PHYSICALHEIGHT = 111, /* Physical Height in device units */
            PHYSICALOFFSETX = 112, /* Physical Printable Area x margin */
            PHYSICALOFFSETY = 113, /* Physical Printable Area y margin */
            LOGPIXELSX = 88, /* Logical pixels/inch in X */
            LOGPIXELSY = 90, /* Logical pixels/inch in Y */
        }

        [DllImport("GDI32.DLL")]
        public static extern int GetDeviceCaps(IntPtr hdc, int nIndex);
        /// <summary>
        /// Returns the physical offset of the printable area of the device(g) in inches
        /// X - PHYSICALOFFSETX / LOGPIXELSX, Y - PHYSICALOFFSETY / LOGPIXELSY;
        /// </summary>
        public static PointF GetPhysicalOffset(Graphics g)
        {
            IntPtr hdc = g.GetHdc();
            int offsetX = GetDeviceCaps(hdc, (int)DeviceCapability.PHYSICALOFFSETX);      //112
            int offsetY = GetDeviceCaps(hdc, (int)DeviceCapability.PHYSICALOFFSETY);      //113
            int pixelsX = GetDeviceCaps(hdc, (int)DeviceCapability.LOGPIXELSX);           //88
            int pixelsY = GetDeviceCaps(hdc, (int)DeviceCapability.LOGPIXELSY);           //90

            g.ReleaseHdc(hdc);

            return new
                PointF((System.Convert.ToSingle(offsetX) / pixelsX), //преобразуем в дюймы
                (System.Convert.ToSingle(offsetY) / pixelsY));
        }
        private RectangleF PageMargin(Graphics g)
        {
            IntPtr hdc = g.GetHdc();

            int offsetX = GetDeviceCaps(hdc, (int)DeviceCapability.PHYSICALOFFSETX);
            int offsetY = GetDeviceCaps(hdc, (int)DeviceCapability.PHYSICALOFFSETY);
            int pixelsX = GetDeviceCaps(hdc, (int)DeviceCapability.LOGPIXELSX);
            int pixelsY = GetDeviceCaps(hdc, (int)DeviceCapability.LOGPIXELSY);
            int horzres = GetDeviceCaps(hdc, (int)DeviceCapability.HORZRES);
            int vertres = GetDeviceCaps(hdc, (int)DeviceCapability.VERTRES);

            g.ReleaseHdc(hdc);

            return new
                 RectangleF(System.Convert.ToSingle(offsetX) / pixelsX, //преобразуем в дюймы
                            System.Convert.ToSingle(offsetY) / pixelsY,
                            System.Convert.ToSingle(horzres) / pixelsX,
                            System.Convert.ToSingle(vertres) / pixelsY);
        }

        #endregion

        // A printer's paper matches within half a millimetre (2 hundredths of an inch): drivers round
        // millimetre sizes to whole points, and Mono truncates them to hundredths of an inch
        public static bool PaperSizesMatch(PaperSize paper, PaperSize wanted)
        {
            return Math.Abs(paper.Width - wanted.Width) <= 2 && Math.Abs(paper.Height - wanted.Height) <= 2;
        }

        public static System.Drawing.Printing.PaperSize FindMatchingPaperSize(System.Drawing.Printing.PaperSize paperSize,
            System.Drawing.Printing.PrinterSettings.PaperSizeCollection collection)
        {
            foreach (PaperSize potentialPaper in collection)
                if (PaperSizesMatch(potentialPaper, paperSize))
                    return potentialPaper;

            return null;
        }

        public static System.Drawing.Printing.PaperSize FindPaperSizeByKind(System.Drawing.Printing.PaperKind paperKind,
            System.Drawing.Printing.PrinterSettings.PaperSizeCollection collection)
        {
            foreach (PaperSize potentialPaper in collection)
                if (potentialPaper.Kind == paperKind)
                    return potentialPaper;

            return null;
        }

        public static bool IsPageClipped(System.Drawing.Printing.PrintPageEventArgs ev)
        {
            return ev.PageBounds.Width > ev.Graphics.VisibleClipBounds.Width;
        }

    }
}
