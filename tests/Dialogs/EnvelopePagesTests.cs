/*
 * Renders envelopes through EnvelopeUi into preview bitmaps. It checks where ink, black digits,
 * blue frames and grey notice pixels appear, in regions given as fractions of the upright page.
 * Each test first calls Settings to reset the shared EnvelopeSettings instance, because Document
 * and some tests change that singleton. One test prints for real and reads the recipient back from
 * the PDF with pdftotext. The last test saves settings under a test registry key and loads them
 * into a new instance.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Printing;
using System.Text;
using System.Text.RegularExpressions;
using Dialogs;
using Xunit;
using static PrintEnvelope.PrintEnvelope;
using static Tests.Dialogs.EnvelopeUi;

namespace Tests.Dialogs
{
    // The pages that EnvelopePrinter draws
    [Collection("Dialogs")]
    public class EnvelopePagesTests
    {
        [Fact]
        public void EnvelopeShowsSenderRecipientIndexDigitsAndFreeNotice()
        {
            Settings();
            // Data(1) gives one envelope filled with sample data, hence a single page.
            Bitmap[] pages = Render(Document(Data(1), EnvelopeSize.EnvelopeE65));

            Assert.Single(pages);
            Bitmap page = Upright(pages[0]);
            // A threshold of 100 pixels only demands that something is drawn in each region:
            // sender top left, recipient lower right, digits in a band lower left.
            Assert.True(Count(page, Ink, 0f, 0f, 0.4f, 0.3f) > 100, "sender");
            Assert.True(Count(page, Ink, 0.45f, 0.45f, 0.9f, 0.9f) > 100, "recipient");
            Assert.True(Count(page, Black, 0.05f, 0.65f, 0.35f, 0.8f) > 100, "index digits");
            // Notice counts grey pixels in a band above the index digits.
            Assert.True(Notice(page) > 20, "free version notice");
        }

        [Fact]
        public void Form119HasAFrontWithTheSendersIndexAndABackWithTheMessage()
        {
            Settings();
            PrintEnvelopeData[] data = Data(1);
            data[0].Message = "Заказное письмо № 1";
            Bitmap[] pages = Render(Document(data, EnvelopeSize.Form119));

            // Form119 gives a front page and a back page for one envelope.
            Assert.Equal(2, pages.Length);
            // The front's digit band sits lower than on the DL envelope, between 70% and 84% of
            // the height.
            Assert.True(Count(Upright(pages[0]), Black, 0.02f, 0.7f, 0.4f, 0.84f) > 100, "index digits on the front");
            Assert.True(Count(Upright(pages[1]), Black, 0.02f, 0.07f, 0.9f, 0.14f) > 20, "message on the back");
        }

        [Fact]
        public void FramesAreBlueWhenOnAndGreyWhenOff()
        {
            Settings();
            Bitmap on = Upright(Render(Document(Data(1), EnvelopeSize.EnvelopeE65))[0]);
            // This changes the shared instance; the next test's Settings call turns frames back
            // on.
            EnvelopeSettings.GetInstance().drawFrames = false;
            Bitmap off = Upright(Render(Document(Data(1), EnvelopeSize.EnvelopeE65))[0]);

            Assert.True(Count(on, Blue) > 100);
            // No blue pixel at all with frames off means nothing else on the page is drawn in that
            // blue.
            Assert.Equal(0, Count(off, Blue));
        }

        [Fact]
        public void BigDigitsCanBeLeftOut()
        {
            Settings();
            EnvelopeSettings.GetInstance().drawBigDigits = false;
            Bitmap page = Upright(Render(Document(Data(1), EnvelopeSize.EnvelopeE65))[0]);

            // This is the digit band of the first test, now empty.
            Assert.Equal(0, Count(page, Black, 0.05f, 0.65f, 0.35f, 0.8f));
        }

        [Fact]
        public void LineUpPlacesTheEnvelopeOnTheSheetThePrinterHas()
        {
            Settings();
            // The PDF printer has no C6 paper: the envelope is fed on the A4 sheet
            Bitmap left = Upright(Render(Document(Data(1), EnvelopeSize.EnvelopeC6))[0]);
            // After Upright, the up-left placement shows in the top 40% of the image and the
            // up-right one in the bottom 40%; the middle band is left out of both checks.
            EnvelopeSettings.GetInstance().lineUpMode = EnvelopeSettings.LineUpMode.ModeUpRight;
            Bitmap right = Upright(Render(Document(Data(1), EnvelopeSize.EnvelopeC6))[0]);

            Assert.True(Count(left, Ink, 0f, 0f, 1f, 0.4f) > 100);
            Assert.Equal(0, Count(left, Ink, 0f, 0.6f, 1f, 1f));
            Assert.Equal(0, Count(right, Ink, 0f, 0f, 1f, 0.4f));
            Assert.True(Count(right, Ink, 0f, 0.6f, 1f, 1f) > 100);
        }

        [Fact]
        public void C4EnvelopeIsPrintedWholeOnThePrintersC4Paper()
        {
            Settings();
            PrintEnvelopeData[] data = Data(1);
            data[0].ToName = "ООО Ромашка и партнёры";
            PrintDocument document = Document(data, EnvelopeSize.EnvelopeC4);
            // StandardPrintController sends the job to the printer with no preview and no progress
            // window.
            document.PrintController = new StandardPrintController();
            // The time is taken before printing so that WaitForPdf accepts only a PDF written
            // after it.
            DateTime start = DateTime.UtcNow;
            document.Print();

            // the recipient, on the right of the envelope, is not cut off by the sheet's edge
            Process pdftotext = Process.Start(new ProcessStartInfo("pdftotext", "\"" + WaitForPdf(start) + "\" -") { RedirectStandardOutput = true, StandardOutputEncoding = Encoding.UTF8, UseShellExecute = false });
            // All whitespace is stripped from the extracted text, so line breaks and spacing in
            // the PDF don't matter; the name is expected without spaces.
            Assert.Contains("ОООРомашкаипартнёры", Regex.Replace(pdftotext.StandardOutput.ReadToEnd(), @"\s", ""));
        }

        [Fact]
        public void LongAddressWrapsWithinTheRecipientField()
        {
            Settings();
            PrintEnvelopeData[] data = Data(1);
            data[0].ToAddr = "ул. Большая Садовая, д. 302-бис, кв. 50, г. Москва, Российская Федерация";
            Bitmap page = Upright(Render(Document(data, EnvelopeSize.EnvelopeE65))[0]);
            Bitmap shortAddress = Upright(Render(Document(Data(1), EnvelopeSize.EnvelopeE65))[0]);

            // The band at 69–73% of the height is empty with the short sample address and holds
            // the second row of the long one.
            Assert.True(Count(page, Black, 0.45f, 0.69f, 0.85f, 0.73f) > 20, "second address row");
            Assert.Equal(0, Count(shortAddress, Black, 0.45f, 0.69f, 0.85f, 0.73f));
            // No black to the right of 86% of the width means the long address wraps instead of
            // running past its field.
            Assert.Equal(0, Count(page, Black, 0.86f, 0.45f, 0.94f, 0.95f));
        }

        [Fact]
        public void SettingsAreSavedAndReadBack()
        {
            // Settings also points the registry key at a test key, so saving leaves the program's
            // own key alone.
            EnvelopeSettings settings = Settings();
            settings.drawFrames = false;
            settings.envelopeSize = EnvelopeSize.EnvelopeC4;
            settings.lineUpMode = EnvelopeSettings.LineUpMode.ModeUpRight;
            settings.toAddr = "Москва";
            settings.fromIndex = "101000";
            settings.windowWidth = 640;
            settings.SaveSettings();

            // A new instance, not GetInstance, so the values can only come from LoadSettings.
            EnvelopeSettings read = new EnvelopeSettings();
            read.AppRegistryKey = settings.AppRegistryKey;
            read.LoadSettings();
            Assert.False(read.drawFrames);
            Assert.Equal(EnvelopeSize.EnvelopeC4, read.envelopeSize);
            Assert.Equal(EnvelopeSettings.LineUpMode.ModeUpRight, read.lineUpMode);
            Assert.Equal("Москва", read.toAddr);
            Assert.Equal("101000", read.fromIndex);
            Assert.Equal(640, read.windowWidth);
        }
    }
}
