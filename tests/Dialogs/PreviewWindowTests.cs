/*
 * Drives the envelope print preview window end to end. Each test prepares saved envelope settings,
 * registers actions for the windows it expects, then calls one of the PrintEnvelope entry points
 * that opens the preview. The registered actions press buttons, read labels and zoom, render the
 * document and close the window. The values they capture in locals are asserted only after the
 * entry point returns. Several tests reload the saved settings to check that choices made in the
 * window were persisted, not only held in memory.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Dialogs;
using PrintEnvelope;
using Xunit;
using static PrintEnvelope.PrintEnvelope;
using static Tests.Dialogs.EnvelopeUi;

namespace Tests.Dialogs
{
    // The preview window (FormPrintPreview) as the program and its callers open it
    [Collection("Dialogs")]
    public class PreviewWindowTests
    {
        [Fact]
        public void StartShowsTheSavedDataAndSavesItsEdits()
        {
            // The name is saved before the window opens so the test can check that the data editor
            // starts from the stored value.
            EnvelopeSettings settings = Settings();
            settings.toName = "Иванов И. И.";
            settings.SaveSettings();
            string shown = null;
            // Two handlers chain here: the preview's edit button opens the data editor, which
            // records the name it shows, types a new one and confirms with OK.
            When<FormEnvelopeData>(edit =>
            {
                shown = edit.ToNameTextBox.Text;
                edit.ToNameTextBox.Text = "Петров П. П.";
                edit.OkButton.PerformClick();
            });
            When<FormPrintPreview>(form =>
            {
                Click(form, form.EditDataButton);
                form.Close();
            });
            // Called with no arguments, so the preview works from the saved settings alone; the
            // reload below proves that OK in the editor wrote the new name back.
            PrintEnvelope.PrintEnvelope.ShowPrintPreview();

            Assert.Equal("Иванов И. И.", shown);
            settings.LoadSettings();
            Assert.Equal("Петров П. П.", settings.toName);
        }

        [Fact]
        public void ArrayShowsOneEnvelopePerItemPageByPage()
        {
            Settings();
            string page = null;
            int pages = 0;
            When<FormPrintPreview>(form =>
            {
                // Starting from the first page, one click forward must show the label for page 2.
                Click(form, form.NextPageButton);
                page = form.PageNoLabel.Text;
                // Rendering the whole document must give one page per item, so Data(3) yields
                // three pages.
                pages = Render(form.PreviewControl.Document).Length;
                form.Close();
            });
            ShowPrintPreview(null, Data(3));

            Assert.Equal("Стр. 2", page);
            Assert.Equal(3, pages);
        }

        [Fact]
        public void ZoomButtonsAndZoomBox()
        {
            Settings();
            double zoomedIn = 0, typed = 0;
            When<FormPrintPreview>(form =>
            {
                Click(form, form.ZoomInButton);
                zoomedIn = form.PreviewControl.Zoom;
                // Setting the text alone, without any commit key, must already change the
                // control's zoom to 0.5.
                form.ZoomComboBox.Text = "50%";
                typed = form.PreviewControl.Zoom;
                form.Close();
            });
            ShowPrintPreview(null, Data(1));

            // Compared to two decimal places, so the zoom step only has to be close to 1.41.
            Assert.Equal(1.41, zoomedIn, 2);
            Assert.Equal(0.5, typed, 3);
        }

        [Fact]
        public void KeysZoomAndTurnPages()
        {
            Settings();
            double zoom = 0;
            string page = null;
            When<FormPrintPreview>(form =>
            {
                zoom = form.PreviewControl.Zoom;
                Key(form.PreviewControl, Keys.Add);
                Key(form.PreviewControl, Keys.PageDown);
                // Dividing by the zoom read before the keys makes the check independent of the
                // starting zoom: one Add press must multiply it by about 1.41.
                zoom = form.PreviewControl.Zoom / zoom;
                page = form.PageNoLabel.Text;
                form.Close();
            });
            ShowPrintPreview(null, Data(2));

            Assert.Equal(1.41, zoom, 2);
            Assert.Equal("Стр. 2", page);
        }

        [Fact]
        public void PaperSizeChoiceIsTheEnvelopeSizeDrawnAndSaved()
        {
            EnvelopeSettings settings = Settings();
            When<FormPrintPreview>(form =>
            {
                // The combo box index is taken straight from the enum value, so its items must be
                // in the same order as EnvelopeSize.
                form.PaperSizeComboBox.SelectedIndex = (int)EnvelopeSize.EnvelopeC5;
                form.Close();
            });
            ShowPrintPreview(null, Data(1));

            // Reloading from storage shows that the chosen size was saved.
            settings.LoadSettings();
            Assert.Equal(EnvelopeSize.EnvelopeC5, settings.envelopeSize);
        }

        [Fact]
        public void LineUpChoiceRedrawsThePreview()
        {
            Settings().envelopeSize = EnvelopeSize.EnvelopeC6;
            int drawn = 0;
            When<FormPrintPreview>(form =>
            {
                // A refresh before subscribing lets the initial drawing finish, so the counter
                // only sees the redraw after the line-up choice.
                form.PreviewControl.Refresh();
                form.PreviewControl.Document.BeginPrint += delegate { drawn++; };
                form.MenuCenter.PerformClick();
                form.PreviewControl.Refresh();
                form.Close();
            });
            ShowPrintPreview(null, Data(1));

            Assert.Equal(EnvelopeSettings.LineUpMode.ModeUpCenter, EnvelopeSettings.GetInstance().lineUpMode);
            // Exactly one BeginPrint after subscribing means the second Refresh printed the
            // document once.
            Assert.Equal(1, drawn);
        }

        [Fact]
        public void Form119ButtonTurnsToTwoPagesPerAddresseeAndBack()
        {
            Settings();
            int rows = 0;
            PaperSize paper = null, back = null;
            When<FormPrintPreview>(form =>
            {
                // The button toggles: the first click switches to the two-row layout on the form
                // 119 paper size, and the second click switches back.
                Click(form, form.EnvelopeOrF119Button);
                rows = form.PreviewControl.Rows;
                paper = form.PreviewControl.Document.DefaultPageSettings.PaperSize;
                Click(form, form.EnvelopeOrF119Button);
                back = form.PreviewControl.Document.DefaultPageSettings.PaperSize;
                form.Close();
            });
            ShowPrintPreview(null, Data(2));

            Assert.Equal(2, rows);
            Assert.Equal(Form119Size.Height, paper.Height);
            // PaperSize measures in hundredths of an inch, so 433 means 4.33 inches wide.
            Assert.Equal(433, back.Width); // DL
        }

        [Fact]
        public void FramesAndDigitsButtonsAreSaved()
        {
            EnvelopeSettings settings = Settings();
            When<FormPrintPreview>(form =>
            {
                // Each toolbar button is unpushed before its click, and both saved flags are
                // expected to be false afterwards, so the saved value follows the Pushed state.
                form.ShowFramesButton.Pushed = false;
                Click(form, form.ShowFramesButton);
                form.ShowBigDigitsButton.Pushed = false;
                Click(form, form.ShowBigDigitsButton);
                form.Close();
            });
            ShowPrintPreview(null, Data(1));

            settings.LoadSettings();
            Assert.False(settings.drawFrames);
            Assert.False(settings.drawBigDigits);
        }

        [Fact]
        public void PrintWritesPdfThroughTheDefaultPrinter()
        {
            Settings();
            // The start time is passed to WaitForPdf, which returns the path of the PDF read
            // below.
            DateTime start = DateTime.UtcNow;
            When<FormPrintPreview>(form =>
            {
                form.PreviewControl.Refresh();
                Click(form, form.PrintNowButton);
                form.Close();
            });
            ShowPrintPreview(null, Data(2));

            // In PDF syntax /Count in the page tree gives the number of pages, so two items must
            // print two pages.
            Assert.Contains("/Count 2", File.ReadAllText(WaitForPdf(start)));
        }

        [Fact]
        public void PrintDialogPrintsToTheChosenPrinter()
        {
            Settings();
            DateTime start = DateTime.UtcNow;
            // The print dialog is recognised by its caption; its printer list is the first combo
            // box inside a group box, and accepting the dialog sends the job to the printer named
            // PDF2.
            When(dialog => dialog.Text == "Print", dialog =>
            {
                ComboBox printers = dialog.Controls.OfType<GroupBox>().SelectMany(g => g.Controls.OfType<ComboBox>()).First();
                printers.SelectedItem = "PDF2";
                ((Button)dialog.AcceptButton).PerformClick();
            });
            When<FormPrintPreview>(form =>
            {
                Click(form, form.PrintDialogButton);
                form.Close();
            });
            ShowPrintPreview(null, Data(1));

            WaitForPdf(start);
            // lpstat from CUPS lists the completed jobs of PDF2, and CUPS job ids start with the
            // printer name, so a match proves a job finished on that queue.
            Process lpstat = Process.Start(new ProcessStartInfo("lpstat", "-W completed -o PDF2") { RedirectStandardOutput = true, UseShellExecute = false });
            Assert.Contains("PDF2-", lpstat.StandardOutput.ReadToEnd());
        }

        [Fact]
        public void PrintNotificationOpensInForm119Mode()
        {
            Settings();
            // PrintNotification is a static switch; it is reset straight after the call, so later
            // tests open the preview in its normal mode.
            PrintEnvelope.PrintEnvelope.PrintNotification = true;
            bool canLeave = true;
            int pages = 0;
            When<FormPrintPreview>(form =>
            {
                // In notification mode the envelope/form 119 toggle must be disabled, so the
                // window cannot leave that mode.
                canLeave = form.EnvelopeOrF119Button.Enabled;
                pages = Render(form.PreviewControl.Document).Length;
                form.Close();
            });
            ShowPrintPreview(null, Data(2));
            PrintEnvelope.PrintEnvelope.PrintNotification = false;

            Assert.False(canLeave);
            // Two addressees must render as four pages, two per addressee, as in the form 119
            // layout.
            Assert.Equal(4, pages);
        }

        [Fact]
        public void BannerCallShowsTheBannerOnTheEnvelope()
        {
            Settings();
            // A solid red image makes the banner easy to find in the rendered page.
            Bitmap banner = new Bitmap(200, 50);
            using (Graphics g = Graphics.FromImage(banner)) g.Clear(Color.Red);
            int red = 0;
            When<FormPrintPreview>(form =>
            {
                // Counts strongly red pixels on the first rendered page; more than 100 of them
                // shows that the banner was drawn.
                red = Count(Render(form.PreviewControl.Document)[0], c => c.R > 200 && c.G < 80);
                form.Close();
            });
            ShowPrintPreviewWithBanner(null, Data(1), banner, 10f, 10f, 0);

            Assert.True(red > 100);
        }

        [Fact]
        public void RitTextCallKeepsTheFreeVersionNotice()
        {
            Settings();
            int grey = 0;
            When<FormPrintPreview>(form =>
            {
                // The count returned by Notice for the first page is kept as grey and must exceed
                // 20 for the notice to count as still drawn.
                grey = Notice(Render(form.PreviewControl.Document)[0]);
                form.Close();
            });
            ShowPrintPreviewWithRITtext(null, Data(1));

            Assert.True(grey > 20);
        }
    }
}
