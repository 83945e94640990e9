/*
 * Draws envelopes onto a PrintDocument by handling its print events. The constructor stores the
 * records, the banner options and the document, then subscribes to BeginPrint, PrintPage and
 * EndPrint. OnBeginPrint creates the pens and brush that the drawing helpers share and resets the
 * page counter. OnEndPrint disposes the shared pens, brush and fonts. ApplyPageTransform moves the
 * page origin so that envelope coordinates land where the envelope sits in the printer, and the
 * static layout and font tables are read by envelope size row.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Printing;
using System.Drawing.Text;
using System.Windows.Forms;
using Microsoft.Win32;


namespace Dialogs
{
    internal partial class EnvelopePrinter
    {
        private const string DefaultFontName = "Times";
        private System.Drawing.Image bannerImage;
        private int bannerPosition;
        private bool galririxText;
        private float bannerX;
        private float bannerY;

        /// <summary>
        /// The document keeps the event delegates, so this object stays alive after the caller
        /// drops its reference, and the handlers run on every print or preview pass of the
        /// document.
        /// </summary>
        public EnvelopePrinter(System.Drawing.Printing.PrintDocument printDoc, PrintEnvelope.PrintEnvelope.PrintEnvelopeData[] dataarr, System.Drawing.Image BannerImg, float Banner_X, float Banner_Y, int Banner_Pos, bool textGALRIRIX)
        {
            System.Diagnostics.Debug.Assert(dataarr.GetLength(0) >= 0);

            bannerImage = BannerImg;
            bannerPosition = Banner_Pos;
            bannerX = Banner_X;
            bannerY = Banner_Y;
            galririxText = textGALRIRIX;
            printDocument = printDoc;
            dataArray = dataarr;

            printDocument.BeginPrint += new System.Drawing.Printing.PrintEventHandler(this.OnBeginPrint);
            printDocument.PrintPage += new System.Drawing.Printing.PrintPageEventHandler(this.OnPrintPage);
            printDocument.EndPrint += new System.Drawing.Printing.PrintEventHandler(this.OnEndPrint);
        }
        /// <summary>
        /// Moves the origin of args.Graphics for envelope row sizeIndex. When the printer lists a
        /// paper size matching the envelope, the envelope fills that sheet and only printOffset is
        /// applied. Otherwise the envelope lies on a forced sheet of 297 x 210, or 420 x 297 for C4
        /// and B4, pushed to the right edge, and lineUpMode picks the top, the middle or the
        /// bottom. Example for row 0 (162 x 114): X = 297 - 162 = 135 plus printOffset.X, and Y is
        /// 0, 48 or 96 plus printOffset.Y.
        /// </summary>
        private void ApplyPageTransform(int sizeIndex, System.Drawing.Printing.PrintPageEventArgs args)
        {
            System.Drawing.Graphics graphics = args.Graphics;

            // Column 0 of the layout tables holds the envelope's height and width, and rows follow
            // EnvelopeSize order, so row 0 is 114 x 162 like the C6 paper size.
            float envelopeHeight = layoutY[sizeIndex, 0];
            float envelopeWidth = layoutX[sizeIndex, 0];

            // Получить реальный размер текущего листа бумаги
            float paperHeight = args.PageSettings.PaperSize.Height;
            float paperWidth = args.PageSettings.PaperSize.Width;

            // Найти формат принтера для заданного размера конверта
            PaperSize envelopePaper = PrintEnvelope.PrintEnvelope.PaperSizes[sizeIndex];
            PaperSize printerPaper = PrinterCapabilities.FindMatchingPaperSize(envelopePaper, printDocument.PrinterSettings.PaperSizes);

            if (printerPaper == null)
            {
                if (sizeIndex == (int)PrintEnvelope.PrintEnvelope.EnvelopeSize.EnvelopeC4 || sizeIndex == (int)PrintEnvelope.PrintEnvelope.EnvelopeSize.EnvelopeB4) // Для конвертов больше стандартного А4 - принудительный размер листа на печать
                {
                    paperHeight = 297.0F;
                    paperWidth = 420.0F;
                }
                else
                {
                    paperHeight = 210.0F;
                    paperWidth = 297.0F;
                }

                // Only the three LineUpMode values move the origin; any other value leaves the
                // transform unchanged.
                switch (EnvelopeSettings.GetInstance().lineUpMode)
                {
                    case EnvelopeSettings.LineUpMode.ModeUpLeft:
                        graphics.TranslateTransform(paperWidth - envelopeWidth + printOffset.X, printOffset.Y);
                        break;

                    case EnvelopeSettings.LineUpMode.ModeUpCenter:
                        graphics.TranslateTransform(paperWidth - envelopeWidth + printOffset.X, System.Convert.ToSingle(0.5 * (paperHeight - envelopeHeight) + printOffset.Y));
                        break;

                    case EnvelopeSettings.LineUpMode.ModeUpRight:
                        graphics.TranslateTransform(paperWidth - envelopeWidth + printOffset.X, paperHeight - envelopeHeight + printOffset.Y);
                        break;
                }
            }
            else
            {
                graphics.TranslateTransform(printOffset.X, printOffset.Y);
            }
        }
        /// <summary>
        /// Runs at the start of each print or preview pass. Lines and text are dark blue when
        /// frames are enabled and gray otherwise, while the index digit pen is always black, 1 unit
        /// wide and round-capped. Resetting currentPage makes every pass count pages from zero.
        /// </summary>
        private void OnBeginPrint(object sender, System.Drawing.Printing.PrintEventArgs e)
        {
            System.Drawing.Color lineColor = System.Drawing.Color.DarkBlue;
            if (!EnvelopeSettings.GetInstance().drawFrames) lineColor = System.Drawing.Color.Gray;

            thinPen = new System.Drawing.Pen(lineColor, 0.1F);
            framePen = new System.Drawing.Pen(lineColor, 0.15F);
            framePen.StartCap = System.Drawing.Drawing2D.LineCap.Round;
            framePen.EndCap = System.Drawing.Drawing2D.LineCap.Round;
            mediumPen = new System.Drawing.Pen(lineColor, 0.3F);
            textBrush = new System.Drawing.SolidBrush(lineColor);

            this.digitPen = new System.Drawing.Pen(System.Drawing.Color.Black, 1.0F);
            this.digitPen.StartCap = System.Drawing.Drawing2D.LineCap.Round;
            this.digitPen.EndCap = System.Drawing.Drawing2D.LineCap.Round;

            thickPen = new System.Drawing.Pen(lineColor, 0.8F);

            currentPage = 0;
        }
        /// <summary>
        /// Releases the shared pens, brush and fonts after each pass and nulls the fields; any
        /// exception thrown while disposing is ignored.
        /// </summary>
        private void OnEndPrint(object sender, System.Drawing.Printing.PrintEventArgs e)
        {
            try
            {
                this.headerFont.Dispose(); this.headerFont = null;
                this.subHeaderFont.Dispose(); this.subHeaderFont = null;
                this.addressFont.Dispose(); this.addressFont = null;
                this.smallFont.Dispose(); this.smallFont = null;
                this.indexFont.Dispose(); this.indexFont = null;
                this.thinPen.Dispose(); this.thinPen = null;
                this.framePen.Dispose(); this.framePen = null;
                this.mediumPen.Dispose(); this.mediumPen = null;
                this.digitPen.Dispose(); this.digitPen = null;
                this.thickPen.Dispose(); this.thickPen = null;
                this.textBrush.Dispose(); this.textBrush = null;
            }
            catch
            {
            }
        }
        private System.Drawing.Printing.PrintDocument printDocument;
        private PrintEnvelope.PrintEnvelope.PrintEnvelopeData[] dataArray;
        private PrintEnvelope.PrintEnvelope.PrintEnvelopeData currentData;
        private bool printing;
        private bool form119Page;

        private System.Drawing.Pen thinPen = null;
        private System.Drawing.Brush textBrush = null;
        private System.Drawing.Pen framePen = null;
        private System.Drawing.Pen mediumPen = null;
        private System.Drawing.Pen digitPen = null;
        private System.Drawing.Pen thickPen = null;
        private System.Drawing.Font headerFont = null;
        private System.Drawing.Font subHeaderFont = null;
        private System.Drawing.Font addressFont = null;
        private System.Drawing.Font smallFont = null;
        private System.Drawing.Font indexFont = null;

        /// <summary>
        /// Extra shift added to the page origin in both branches of ApplyPageTransform.
        /// </summary>
        private System.Drawing.PointF printOffset;
        private int currentPage;

        /// <summary>
        /// Vertical layout values, one row per EnvelopeSize value 0 to 6; column 0 is the envelope
        /// height read by ApplyPageTransform.
        /// </summary>
        private static float[,] layoutY = new
            float[,] {{114F, 75F, 58.5F, 52F, 8F, 6.5F, 3F, 19.5F, 32.5F, 1.5F},
                      {110F, 75F, 60.5F, 54F, 8F, 6.5F, 2F, 13F, 26F, 1.5F},
                      {162F, 120F, 90F, 82F, 8F, 8F, 3F, 19.5F, 34F, 1.5F},
                      {229F, 180F, 145F, 135F, 10F, 10F, 3F, 19.5F, 36F, 2F},
                      {250F, 200F, 165F, 155F, 10F, 10F, 3F, 19.5F, 36F, 2F},
                      {104F, 75F, 35.5F, 29F, 6.5F, 6.5F, 3F, 19.5F, 32.5F, 1.5F},
                      {104f, 75f, 58.5f, 52f, 6.5F, 6.5f, 3f, 19.5f, 32.5F, 1.5F}};
        /// <summary>
        /// Horizontal counterpart of layoutY with the same row order; column 0 is the envelope
        /// width.
        /// </summary>
        private static float[,] layoutX = new float[,]{{162, 147, 5, 66, 70, 66, 5, 35, 30, 1.5F},
                                                      {220, 205, 5, 95, 95, 80, 20, 35, 30, 2F},
                                                      {229, 204, 0, 100, 100, 85, 15, 40, 35, 2F},
                                                      {324, 290, 0, 170, 120, 120, 15, 50, 50, 2F},
                                                      {353, 320, 0, 190, 120, 120, 15, 50, 50, 2F},
                                                      {148, 134, 6, 65, 66, 66, 4, 28.5F, 30, 1.5F},
                                                      {148, 134, 6, 65, 66, 66, 4, 28.5F, 30, 1.5F}};

        /// <summary>
        /// Three font sizes per envelope row in the same row order as the layout tables; rows 2 to
        /// 4 (C5, C4, B4) share the larger set.
        /// </summary>
        private static float[,] fontSizes = new float[,]{{8.25f, 6.0f, 11.0f},
                                                      {8.25f, 6.0f, 11.0f},
                                                      {11.0f, 7.5f, 13.0f},
                                                      {11.0f, 7.5f, 13.0f},
                                                      {11.0f, 7.5f, 13.0f},
                                                      {8.25f, 6.0f, 10.0f},
                                                      {8.25f, 6.0f, 10.0f}};

        // Коды отрисовки цифр индекса
        private static short[,] digitStrokes = new short[,] {{0, 0, 0, 2, 1, 2, 1, 0, 0, 0, -1, -1, -1, -1},
                                                   {0, 1, 1, 0, 1, 2, 1, 2, -1, -1, -1, -1, -1, -1},
                                                   {0, 0, 1, 0, 1, 1, 0, 2, 1, 2, -1, -1, -1, -1},
                                                   {0, 0, 1, 0, 0, 1, 1, 1, 0, 2, -1, -1, -1, -1},
                                                   {0, 0, 0, 1, 1, 1, 1, 0, 1, 2, -1, -1, -1, -1},
                                                   {1, 0, 0, 0, 0, 1, 1, 1, 1, 2, 0, 2, -1, -1},
                                                   {1, 0, 0, 1, 0, 2, 1, 2, 1, 1, 0, 1, -1, -1},
                                                   {0, 0, 1, 0, 0, 1, 0, 2, -1, -1, -1, -1, -1, -1},
                                                   {0, 0, 0, 2, 1, 2, 1, 0, 0, 0, 0, 1, 1, 1},
                                                   {0, 2, 1, 1, 1, 0, 0, 0, 0, 1, 1, 1, -1, -1},
                                                   {0, 2, 1, 1, 1, 0, 0, 0, 0, 1, 1, 1, -1, -1}};

        /// <summary>
        /// Draws up to the first six characters of the trimmed index as stroked digits starting at
        /// (x, y). A digit's row in digitStrokes is a list of (column, row) grid pairs, with
        /// columns 0 to 1 and rows 0 to 2, scaled by 5, so the pair (1, 2) lands at (x + 5, y +
        /// 10). Consecutive points are joined with digitPen, and a -1 ends the list. Every position
        /// advances x by 9, so a non-digit leaves a blank gap instead of shifting the digits after
        /// it.
        /// </summary>
        private void DrawIndexDigits(System.Drawing.Graphics graphics, float x, float y, string index)
        {
            index = index.Trim();

            int digitCount = 6;
            if (index.Length < digitCount) digitCount = index.Length;

            char[] chars = index.ToCharArray();

            for (int position = 0; position <= digitCount - 1; position++)
            {
                // Subtracting '0' maps '0' to '9' onto 0 to 9; any other character falls outside
                // that range and is skipped.
                int digit = chars[position] - '0';
                if ((digit >= 0) && (digit <= 9))
                {
                    PointF previousPoint = PointF.Empty;

                    for (int stroke = 0; stroke <= digitStrokes.GetLength(1) - 1; stroke += 2)
                    {
                        if (digitStrokes[digit, stroke] == -1)
                        {
                            break;
                        }

                        PointF point = new PointF(x + digitStrokes[digit, stroke] * 5.0F, y + digitStrokes[digit, stroke + 1] * 5.0F);
                        // The first point only starts the polyline; lines are drawn from the
                        // second point on.
                        if (stroke > 0) graphics.DrawLine(digitPen, previousPoint, point);
                        previousPoint = point;
                    }
                }
                x += 9;
            }
        }

        /// <summary>
        /// Strokes a 25 x 25 square frame centred on (x, y) with the round-capped framePen.
        /// </summary>
        private void DrawStampSquare(System.Drawing.Graphics graphics, float x, float y)
        {
            graphics.DrawLine(framePen, x - 12.5F, y - 12.5F, x + 12.5F, y - 12.5F);
            graphics.DrawLine(framePen, x - 12.5F, y + 12.5F, x + 12.5F, y + 12.5F);
            graphics.DrawLine(framePen, x - 12.5F, y - 12.5F, x + 12.5F, y - 12.5F);
            graphics.DrawLine(framePen, x - 12.5F, y - 12.5F, x - 12.5F, y + 12.5F);
            graphics.DrawLine(framePen, x + 12.5F, y - 12.5F, x + 12.5F, y + 12.5F);
        }
        /// <summary>
        /// Converts the image from pixels by dividing by its resolution over 27.5, so 300 px at 96
        /// dpi becomes 300 / (96 / 27.5), about 85.9 units. It then clamps the width to areaRight -
        /// areaLeft + marginX and the height to areaBottom - areaTop - 5. The image is centred
        /// across that width, shifted by 10 - marginX, and centred in a band of that height that
        /// ends 30 units above baseY.
        /// </summary>
        private void DrawBanner(System.Drawing.Graphics graphics, System.Drawing.Image image, float left, float top, float width, float baseY, int position, float areaBottom, float areaTop, float marginX, float areaRight, float areaLeft)
        {
            float imageLeft = left;
            float imageTop = top;

            float imageWidth, imageHeight;
            float maxWidth = areaRight - areaLeft + marginX;
            float maxHeight = areaBottom - areaTop - 5F;

            if ((image != null))
            {
                imageWidth = image.Width / (image.HorizontalResolution / 27.5F);
                imageHeight = image.Height / (image.VerticalResolution / 27.5F);
            }
            else
            {
                // Without an image, a 100 x 20 box is still laid out, but nothing is drawn.
                imageWidth = 100F;
                imageHeight = 20F;
            }

            if (imageWidth > maxWidth) imageWidth = maxWidth;
            if (imageHeight > maxHeight) imageHeight = maxHeight;

            imageLeft = (maxWidth - imageWidth) / 2F + 10F - marginX; // центруем
            imageTop = baseY + (maxHeight - imageHeight) / 2F - 30F - maxHeight; // центруем

            if ((image != null)) graphics.DrawImage(image, imageLeft, imageTop, imageWidth, imageHeight);
        }
        /// <summary>
        /// Returns the widest measured line in the given font, or 0 for an empty array.
        /// </summary>
        private float GetMaxLineWidth(string[] lines, System.Drawing.Font font, System.Drawing.Graphics graphics)
        {
            float maxWidth = 0f;
            foreach (string line in lines)
            {
                float lineWidth = graphics.MeasureString(line, font).Width;
                if (lineWidth > maxWidth) maxWidth = lineWidth;
            }
            return maxWidth;
        }

        /// <summary>
        /// Get the index where the column has to be cut so that it fits to paper.
        /// </summary>
        private int FindBreakIndex(System.Drawing.Graphics graphics, System.Drawing.Font font, float maxWidth, string text)
        {
            // Returns the number of leading characters to keep on the line, and 0 for an empty
            // string.
            if (text == String.Empty)
                return 0;

            float width = 0;
            int breakIndex = 0;

            float previousWidth = 0;
            int previousIndex = 0;
            int lastIndex = text.Length - 1;
            char[] chars = text.ToCharArray();
            // Each pass moves breakIndex to the next break candidate: a character in the closing
            // punctuation set, a character followed by an opening bracket, '<' or a space, or a
            // character followed by CR or LF. The text before that candidate is then measured. A
            // first segment that is already too wide is kept whole; otherwise the last segment
            // that fit wins. For "ab cd", the first candidate is 1, measuring "a"; the next pass
            // reaches 4, measuring "ab c", and the result is 2 if that is too wide, else 5.
            while (width <= maxWidth)
            {
                previousIndex = breakIndex;
                previousWidth = width;
                // Scanning starts after the previous candidate, so index 0 itself is never a break
                // candidate.
                for (int position = breakIndex + 1; position <= lastIndex; position++)
                {
                    breakIndex = position;
                    if ("_-/\\.,;:|?!])}>".IndexOf(chars[position]) >= 0)
                    {
                        break;
                    }
                    if (((position < lastIndex) && ("[({< ".IndexOf(chars[position + 1]) >= 0)))
                    {
                        break;
                    }
                    if (((position < lastIndex) && ("\r\n".IndexOf(chars[position + 1]) >= 0)))
                    {
                        break;
                    }
                }

                width = graphics.MeasureString(text.Substring(0, breakIndex), font).Width;

                if (previousIndex == 0 && width > maxWidth)
                {
                    return breakIndex + 1;
                }

                // A segment that fits and is followed by a line break ends the line there, even if
                // more text would fit.
                if (breakIndex < lastIndex && width <= maxWidth && "\r\n".IndexOf(chars[breakIndex + 1]) >= 0)
                {
                    return breakIndex + 1;
                }

                if (width > maxWidth)
                {
                    return previousIndex + 1;
                }
                if (breakIndex == lastIndex)
                {
                    return breakIndex + 1;
                }
            }

            return breakIndex + 1;
        }

        // размер шрифта текста для каждого формата
        private static float[] noticeFontSizes = new
            float[] {4.2F, 5.2F, 5.4F, 7.5F, 7.5F, 6F, 6F};

        /// <summary>
        /// Draws a gray two-row notice near the lower left, except for the FormJaF7p and Form119
        /// sizes, where nothing is drawn. Strings 0 to 3 sit side by side on the upper row, each
        /// starting where the previous one's measured width ended, with strings 1 and 3 in bold.
        /// String 4 sits alone on the lower row at noticeX. Far line alignment makes each y the
        /// bottom of its text, so the upper row sits one smallFont line height above noticeY, and
        /// smallFont must already exist.
        /// </summary>
        private void DrawFreeVersionNotice(System.Drawing.Graphics graphics, int sizeIndex, float baseX, float baseY, float areaBottom, float areaTop, float marginX, float areaRight, float areaLeft)
        {
            string[] lines = new string[] {"Конверт напечатан в ", "бесплатной", "версии программы", "«Печать конвертов!»", "www.envelopes-vendor.example — информация о продукте, купить"};
            // Sizes from noticeFontSizes are multiplied by 25.4 / 72 for World units, so row 0's
            // 4.2 becomes about 1.48.
            System.Drawing.Font regularFont = new System.Drawing.Font("Verdana", noticeFontSizes[sizeIndex] * 25.4F / 72F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
            System.Drawing.Font boldFont = new System.Drawing.Font("Verdana", noticeFontSizes[sizeIndex] * 25.4F / 72F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.World);

            System.Drawing.StringFormat format = new System.Drawing.StringFormat(System.Drawing.StringFormatFlags.NoWrap);
            format.LineAlignment = System.Drawing.StringAlignment.Far;

            float lineHeight = graphics.MeasureString("Конверт напечатан", smallFont).Height;

            float noticeX = 10F - marginX;
            float noticeY = baseY - 30f;
            switch (sizeIndex)
            {
                case (int)PrintEnvelope.PrintEnvelope.EnvelopeSize.FormJaF7p:
                case (int)PrintEnvelope.PrintEnvelope.EnvelopeSize.Form119:
                    break;
                default:
                    float textX = noticeX;
                    for (int lineIndex = 0; lineIndex < lines.Length; lineIndex++)
                    {
                        if (lineIndex == 1 || lineIndex == 3)
                        {
                            graphics.DrawString(lines[lineIndex], boldFont, System.Drawing.Brushes.Gray, textX, noticeY - lineHeight, format);
                            textX += graphics.MeasureString(lines[lineIndex], boldFont).Width;
                        }
                        else
                            if (lineIndex == 4)
                            {
                                graphics.DrawString(lines[lineIndex], regularFont, System.Drawing.Brushes.Gray, noticeX, noticeY, format);
                            }
                            else
                            {
                                graphics.DrawString(lines[lineIndex], regularFont, System.Drawing.Brushes.Gray, textX, noticeY - lineHeight, format);
                                textX += graphics.MeasureString(lines[lineIndex], regularFont).Width;
                            }
                    }
                    break;
            }
        }
        /// <summary>
        /// Draws an empty 2.5-unit box whose bottom edge is at y, then the label in smallFont 4
        /// units right of the box's left edge, vertically centred on the box's middle.
        /// </summary>
        private void DrawCheckLabel(System.Drawing.Graphics graphics, float x, float y, string label)
        {
            graphics.DrawRectangle(framePen, x, y - 2.5F, 2.5F, 2.5F);

            System.Drawing.StringFormat format = new System.Drawing.StringFormat(System.Drawing.StringFormatFlags.NoWrap);
            format.LineAlignment = System.Drawing.StringAlignment.Center;

            graphics.DrawString(label, smallFont, textBrush, x + 4, y - 2.5F / 2.0F, format);
            format.Dispose();
        }
    }
}
