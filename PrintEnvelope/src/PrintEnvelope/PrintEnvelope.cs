/*
 * Provides static entry points that preview envelopes. Each one builds a PrintDocument, fits its
 * paper to the saved envelope size, attaches an EnvelopePrinter for the records, shows a modal
 * preview form and then saves the shared settings. PaperSizes lists the envelope formats in
 * hundredths of an inch, indexed by EnvelopeSize values 0 to 6, which is also the row order of
 * EnvelopePrinter's tables. Main and the banner overload without records preview one envelope
 * built from the saved addresses and copy the addresses back before saving.
 */
using System;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;
using Dialogs;

namespace PrintEnvelope
{
    public sealed class PrintEnvelope
    {
        /// <summary>
        /// When true, RunPreview calls PrintNotify on the preview form before showing it.
        /// </summary>
        public static bool PrintNotification;

        /// <summary>
        /// Width is the shorter side, so C6 is 449 x 638 hundredths; ApplyPaperSize sets landscape
        /// separately.
        /// </summary>
        internal static PaperSize[] PaperSizes = new PaperSize[]
        {
            new PaperSize("C6", MillimetersToHundredths(114), MillimetersToHundredths(162)),
            new PaperSize("DL", MillimetersToHundredths(110), MillimetersToHundredths(220)),
            new PaperSize("C5", MillimetersToHundredths(162), MillimetersToHundredths(229)),
            new PaperSize("C4", MillimetersToHundredths(229), MillimetersToHundredths(324)),
            new PaperSize("B4", MillimetersToHundredths(250), MillimetersToHundredths(353)),
            new PaperSize("яф.7 Посылка", MillimetersToHundredths(105), MillimetersToHundredths(148)),
            new PaperSize("ф.119", MillimetersToHundredths(104), MillimetersToHundredths(148))
        };

        internal static PaperSize Form119Size = PaperSizes[(int)EnvelopeSize.Form119];

        public PrintEnvelope()
        {
        }

        /// <summary>
        /// Rounds to the nearest hundredth of an inch: 114 mm gives 448.8, which becomes 449.
        /// </summary>
        private static int MillimetersToHundredths(double millimeters)
        {
            return Convert.ToInt32(millimeters / 25.4 * 100.0);
        }

        // Запуск программы: окно просмотра конверта по сохранённым данным
        [STAThread]
        public static void Main()
        {
            ShowPrintPreview();
        }

        public static void ShowPrintPreview()
        {
            ShowPrintPreviewWithBanner(null, null, 0f, 0f, 0);
        }

        /// <summary>
        /// Previews one envelope filled from the saved addresses, then copies the record's fields
        /// back into the settings and saves them.
        /// </summary>
        public static void ShowPrintPreviewWithBanner(IWin32Window owner, Image Banner, float Banner_X, float Banner_Y, int Banner_Pos)
        {
            EnvelopeSettings settings = EnvelopeSettings.GetInstance();

            PrintEnvelopeData data = new PrintEnvelopeData();
            data.ToName = settings.toName;
            data.ToAddr = settings.toAddr;
            data.ToIndex = settings.toIndex;
            data.FromName = settings.fromName;
            data.FromAddr = settings.fromAddr;
            data.FromIndex = settings.fromIndex;

            PreviewEnvelope(owner, data, Banner, Banner_X, Banner_Y, Banner_Pos);

            settings.toName = data.ToName;
            settings.toAddr = data.ToAddr;
            settings.toIndex = data.ToIndex;
            settings.fromName = data.FromName;
            settings.fromAddr = data.FromAddr;
            settings.fromIndex = data.FromIndex;
            settings.SaveSettings();
        }

        public static void ShowPrintPreview(IWin32Window owner, PrintEnvelopeData data)
        {
            PreviewEnvelopes(owner, new PrintEnvelopeData[] { data }, null, 0f, 0f, 0);
        }

        public static void ShowPrintPreview(IWin32Window owner, PrintEnvelopeData[] dataarr)
        {
            RunPreview(owner, dataarr, null, 0f, 0f, 0, false);
        }

        public static void ShowPrintPreviewWithBanner(IWin32Window owner, PrintEnvelopeData[] dataarr, Image Banner, float Banner_X, float Banner_Y, int Banner_Pos)
        {
            RunPreview(owner, dataarr, Banner, Banner_X, Banner_Y, Banner_Pos, false);
        }

        public static void ShowPrintPreviewWithRITtext(IWin32Window owner, PrintEnvelopeData[] dataarr)
        {
            RunPreview(owner, dataarr, null, 0f, 0f, 0, true);
        }

        /// <summary>
        /// Sets landscape and picks the sheet in this order: a printer paper matching the envelope
        /// within PaperSizesMatch's tolerance, then A3 for C4 and B4 or A4 for the rest, then the
        /// printer's default paper, and as a last resort the envelope size itself. Form119 skips
        /// the A3, A4 and default step and uses its own size when no paper matches.
        /// </summary>
        internal static void ApplyPaperSize(PageSettings pageSettings, EnvelopeSize envelopeSize)
        {
            pageSettings.Landscape = true;

            PaperSize envelopePaper;
            if (envelopeSize == EnvelopeSize.Form119)
                envelopePaper = Form119Size;
            else
                envelopePaper = PaperSizes[(int)envelopeSize];

            PaperSize printerPaper = PrinterCapabilities.FindMatchingPaperSize(envelopePaper, pageSettings.PrinterSettings.PaperSizes);
            // Нет такого формата у принтера: конверт подаётся на месте листа А4 (А3 для больших конвертов)
            // или листа принтера по умолчанию, см. EnvelopePrinter.ApplyPageTransform
            if (printerPaper == null && envelopeSize != EnvelopeSize.Form119)
                printerPaper = PrinterCapabilities.FindPaperSizeByKind(envelopeSize == EnvelopeSize.EnvelopeC4 || envelopeSize == EnvelopeSize.EnvelopeB4 ? PaperKind.A3 : PaperKind.A4, pageSettings.PrinterSettings.PaperSizes)
                    ?? pageSettings.PrinterSettings.DefaultPageSettings.PaperSize;
            if (printerPaper == null)
                printerPaper = envelopePaper;

            pageSettings.PaperSize = printerPaper;
        }

        internal static void PreviewEnvelope(IWin32Window owner, PrintEnvelopeData data, Image banner, float bannerX, float bannerY, int bannerPos)
        {
            PreviewEnvelopes(owner, new PrintEnvelopeData[] { data }, banner, bannerX, bannerY, bannerPos);
        }

        internal static void PreviewEnvelopes(IWin32Window owner, PrintEnvelopeData[] dataarr, Image banner, float bannerX, float bannerY, int bannerPos)
        {
            RunPreview(owner, dataarr, banner, bannerX, bannerY, bannerPos, false);
        }

        private static void RunPreview(IWin32Window owner, PrintEnvelopeData[] dataarr, Image banner, float bannerX, float bannerY, int bannerPos, bool galririxText)
        {
            PrintDocument document = new PrintDocument();
            // The paper comes from the saved envelopeSize, not from the records.
            ApplyPaperSize(document.DefaultPageSettings, EnvelopeSettings.GetInstance().envelopeSize);

            // The printer object is not stored, because the document's event delegates keep it
            // alive for the preview.
            new EnvelopePrinter(document, dataarr, banner, bannerX, bannerY, bannerPos, galririxText);

            FormPrintPreview previewForm = new FormPrintPreview();
            previewForm.Document = document;
            previewForm.DataArr = dataarr;
            if (PrintNotification)
                previewForm.PrintNotify();

            // The form and document are disposed even if the dialog throws; settings are saved
            // only after a normal return.
            try { previewForm.ShowDialog(owner); }
            finally { previewForm.Dispose(); document.Dispose(); }
            EnvelopeSettings.GetInstance().SaveSettings();
        }

        /// <summary>
        /// Holds one envelope's recipient and sender; fields start empty rather than null.
        /// </summary>
        public class PrintEnvelopeData
        {
            public string ToName = string.Empty;
            public string ToAddr = string.Empty;
            public string ToIndex = string.Empty;
            public string FromName = string.Empty;
            public string FromAddr = string.Empty;
            public string FromIndex = string.Empty;
            public string Message = string.Empty;

            public PrintEnvelopeData()
            {
            }

            /// <summary>
            /// The six-digit sample indexes fill the six positions that DrawIndexDigits draws.
            /// </summary>
            public void FillSampleData()
            {
                ToName = "Его имя";
                ToAddr = "Его адрес";
                ToIndex = "000000";
                FromName = "Мое имя";
                FromAddr = "Мой адрес";
                FromIndex = "888888";
                Message = string.Empty;
            }
        }

        /// <summary>
        /// Values 0 to 6 index PaperSizes and the EnvelopePrinter tables; EnvelopeNone (-1) is not
        /// a valid index for them.
        /// </summary>
        public enum EnvelopeSize
        {
            EnvelopeNone = -1,
            EnvelopeC6 = 0,
            EnvelopeE65 = 1,
            EnvelopeC5 = 2,
            EnvelopeC4 = 3,
            EnvelopeB4 = 4,
            FormJaF7p = 5,
            Form119 = 6,
        }
    }
}
