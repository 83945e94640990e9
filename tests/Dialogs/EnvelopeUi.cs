using System;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Drawing.Printing;
using System.Reflection;
using System.Windows.Forms;
using Dialogs;
using PrintEnvelope;
using static PrintEnvelope.PrintEnvelope;

namespace Tests.Dialogs
{
    // Helpers for the envelope program's tests: render pages, drive modal windows.
    static class EnvelopeUi
    {
        public static EnvelopeSettings Settings()
        {
            EnvelopeSettings settings = EnvelopeSettings.GetInstance();
            settings.AppRegistryKey = "SOFTWARE\\CorrespondenceTests\\PrintEnvelope\\";
            settings.drawFrames = true;
            settings.drawBigDigits = true;
            settings.lineUpMode = EnvelopeSettings.LineUpMode.ModeUpLeft;
            settings.envelopeSize = EnvelopeSize.EnvelopeE65;
            PrintEnvelope.PrintEnvelope.PrintNotification = false;
            return settings;
        }

        public static PrintEnvelopeData[] Data(int count)
        {
            PrintEnvelopeData[] data = new PrintEnvelopeData[count];
            for (int i = 0; i < count; i++)
            {
                data[i] = new PrintEnvelopeData();
                data[i].FillSampleData();
            }
            return data;
        }

        public static PrintDocument Document(PrintEnvelopeData[] data, EnvelopeSize size, Image banner = null, bool galririxText = false)
        {
            EnvelopeSettings.GetInstance().envelopeSize = size;
            PrintDocument document = new PrintDocument();
            PrintEnvelope.PrintEnvelope.ApplyPaperSize(document.DefaultPageSettings, size);
            new EnvelopePrinter(document, data, banner, 0f, 0f, 0, galririxText);
            return document;
        }

        public static Bitmap[] Render(PrintDocument document)
        {
            PreviewPrintController controller = new PreviewPrintController();
            document.PrintController = controller;
            document.Print();
            PreviewPageInfo[] pages = controller.GetPreviewPageInfo();
            Bitmap[] images = new Bitmap[pages.Length];
            for (int i = 0; i < pages.Length; i++) images[i] = (Bitmap)pages[i].Image;
            return images;
        }

        // Pixels of the page that match the colour test, in a part of it given in fractions of the page
        public static int Count(Bitmap page, Func<Color, bool> test, float left = 0f, float top = 0f, float right = 1f, float bottom = 1f)
        {
            int count = 0;
            for (int x = (int)(left * page.Width); x < (int)(right * page.Width); x++)
                for (int y = (int)(top * page.Height); y < (int)(bottom * page.Height); y++)
                    if (test(page.GetPixel(x, y))) count++;
            return count;
        }

        // Mono's preview keeps the sheet upright: the landscape envelope lies turned left
        public static Bitmap Upright(Bitmap page)
        {
            if (page.Height > page.Width) page.RotateFlip(RotateFlipType.Rotate90FlipNone);
            return page;
        }

        // Grey pixels where the free version notice stands on a DL envelope: left, above the index digits
        public static int Notice(Bitmap page) => Count(Upright(page), Grey, 0f, 0.55f, 0.4f, 0.66f);

        public static bool Ink(Color c) => c.R + c.G + c.B < 600;
        public static bool Black(Color c) => c.R < 60 && c.G < 60 && c.B < 60;
        public static bool Blue(Color c) => c.B > 80 && c.R < 60 && c.G < 60;
        public static bool Grey(Color c) => Math.Abs(c.R - c.B) < 16 && c.R > 90 && c.R < 220;

        // Where CUPS-PDF writes the PDF files of this user (its "Out" setting)
        public static string PdfFolder
        {
            get
            {
                string folder = "${HOME}/PDF";
                foreach (string line in File.ReadAllLines("/etc/cups/cups-pdf.conf"))
                    if (line.StartsWith("Out ")) folder = line.Substring(4).Trim();
                folder = folder.Replace("${HOME}", Environment.GetEnvironmentVariable("HOME"));
                Directory.CreateDirectory(folder);
                return folder;
            }
        }

        // The PDF that CUPS-PDF writes after the given time (it reuses the file name of the job title)
        public static string WaitForPdf(DateTime after)
        {
            for (int i = 0; i < 120; i++)
            {
                Thread.Sleep(500);
                foreach (string file in Directory.GetFiles(PdfFolder))
                    if (File.GetLastWriteTimeUtc(file) > after && File.ReadAllText(file).Contains("%%EOF")) return file;
            }
            throw new TimeoutException("no PDF in " + PdfFolder);
        }

        // Acts on the first visible form that matches, from inside the modal loop that shows it
        public static void When(Func<Form, bool> match, Action<Form> act)
        {
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
            timer.Interval = 200;
            timer.Tick += delegate
            {
                foreach (Form form in Application.OpenForms)
                    if (form.Visible && match(form))
                    {
                        timer.Dispose();
                        act(form);
                        return;
                    }
            };
            timer.Start();
        }

        public static void When<T>(Action<T> act) where T : Form => When(f => f is T, f => act((T)f));

        // A key released on the focused control, as the window system hands it on
        public static void Key(Control control, Keys key)
        {
            control.Focus();
            Message message = Message.Create(control.Handle, 0x0101, (IntPtr)key, IntPtr.Zero); // WM_KEYUP
            typeof(Control).GetMethod("ProcessKeyMessage", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(control, new object[] { message });
        }

        // A click on a toolbar button, as the toolbar reports it
        public static void Click(FormPrintPreview form, ToolBarButton button)
        {
            typeof(ToolBar).GetMethod("OnButtonClick", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(form.MainToolBar, new object[] { new ToolBarButtonClickEventArgs(button) });
        }
    }
}
