/*
 * Draws each printed or previewed page of envelopes and form 119 delivery notices. OnPrintPage
 * runs once per page. It picks the data record for the page, sets up millimetre coordinates for
 * printer or screen and creates the fonts on first use. It then draws either an envelope (sender,
 * recipient, stamp square, index stencil, banner, notice) or one side of a form 119 notice, and
 * advances currentPage. DrawField lays out one labelled field: it wraps text to the field width,
 * draws each row with its underline, and returns the last row's y so the caller can stack the next
 * field.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Printing;

namespace Dialogs
{
    // Вторая половина класса: отрисовка страниц - конвертов и уведомлений ф.119
    internal partial class EnvelopePrinter
    {
        private void OnPrintPage(object sender, System.Drawing.Printing.PrintPageEventArgs e)
        {
            System.Drawing.Graphics graphics = e.Graphics;

            // Уведомления ф.119 печатаются на своём бланке, по две страницы (лицевая и оборотная) на адресата
            PaperSize paper = e.PageSettings.PaperSize;
            // A page counts as a form 119 sheet whenever its paper size matches that form.
            form119Page = PrinterCapabilities.PaperSizesMatch(paper, PrintEnvelope.PrintEnvelope.Form119Size);
            int pagesPerData = form119Page ? 2 : 1;
            int sizeIndex = form119Page ? (int)PrintEnvelope.PrintEnvelope.EnvelopeSize.Form119 : (int)EnvelopeSettings.GetInstance().envelopeSize;
            // Integer division maps pages to records: on form 119, pages 0 and 1 belong to record
            // 0 and pages 2 and 3 to record 1. For envelopes each page is one record.
            currentData = dataArray[currentPage / pagesPerData];
            printing = !printDocument.PrintController.IsPreview;

            // Страница рисуется в миллиметрах через мировое преобразование, а единица страницы - родная
            // для поверхности (точки просмотра, пункты принтера): libgdiplus в Mono не переводит
            // координаты текста в единицы страницы. Шрифты поэтому заданы в мировых единицах (мм).
            graphics.PageUnit = printing ? System.Drawing.GraphicsUnit.Point : System.Drawing.GraphicsUnit.Pixel;
            System.Drawing.RectangleF surface = graphics.VisibleClipBounds;
            // Applies only when the page is landscape but the clip is taller than wide. Moving
            // down by the height and rotating -90 degrees maps portrait surface coordinates onto
            // the landscape sheet.
            if (e.PageSettings.Landscape && surface.Height > surface.Width)
            {
                // Просмотр Mono не поворачивает альбомный лист - поворачиваем сами
                graphics.TranslateTransform(0F, surface.Height);
                graphics.RotateTransform(-90F);
            }
            // After scaling, one world unit is one millimetre: 72/25.4, about 2.835 points per mm,
            // on a printer, and DpiX/25.4, about 3.78 pixels per mm at 96 dpi, on screen.
            if (printing)
                graphics.ScaleTransform(72F / 25.4F, 72F / 25.4F);
            else
                graphics.ScaleTransform(graphics.DpiX / 25.4F, graphics.DpiY / 25.4F);

            // На принтере начало координат смещено на непечатаемое поле
            printOffset = PointF.Empty;
            if (printing)
            {
                PointF offset = PrinterCapabilities.GetPhysicalOffset(graphics);
                // The offset is multiplied by 25.4 into millimetres and negated, shifting the
                // drawing back by the unprintable margin. In preview it stays zero.
                printOffset = new PointF(-offset.X * 25.4F, -offset.Y * 25.4F);
            }
            // Бланк ф.119 - сам лист; конверт ставится на лист по способу подачи
            if (form119Page)
                graphics.TranslateTransform(printOffset.X, printOffset.Y);
            else
                ApplyPageTransform(sizeIndex, e);

            // Fonts are created only while addressFont is still null, using that page's sizeIndex.
            // Later pages reuse them.
            if (addressFont == null)
            {
                // fontSizes holds points, and * 25.4 / 72 turns them into millimetres for world
                // units, so 12 pt becomes about 4.23 mm. Column 0 sets the address size, 1 the
                // small size, and 2 the header and index size.
                headerFont = new System.Drawing.Font(DefaultFontName, fontSizes[sizeIndex, 2] * 25.4F / 72F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.World);
                subHeaderFont = new System.Drawing.Font(DefaultFontName, fontSizes[sizeIndex, 0] * 25.4F / 72F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.World);
                addressFont = new System.Drawing.Font(DefaultFontName, fontSizes[sizeIndex, 0] * 25.4F / 72F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
                smallFont = new System.Drawing.Font(DefaultFontName, fontSizes[sizeIndex, 1] * 25.4F / 72F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
                indexFont = new System.Drawing.Font(DefaultFontName, fontSizes[sizeIndex, 2] * 25.4F / 72F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.World);
            }

            // Разметка (подписи, линии, рамка марки) печатается по выбору, в просмотре видна всегда
            bool drawFrames = EnvelopeSettings.GetInstance().drawFrames || !printing;
            float marginX = layoutX[sizeIndex, 2];
            float left = 10F - marginX;
            float rowHeight = layoutY[sizeIndex, 4];
            float senderRow = layoutY[sizeIndex, 5];
            // All labels use the widest of the six, so field text starts at the same x in every
            // row.
            float labelWidth = GetMaxLineWidth(new string[] {"От кого", "Откуда", "Кому", "Куда", "Индекс", "Подпись"}, smallFont, graphics);

            // Odd pages of a form 119 run are back sides, because each record takes two pages.
            if (form119Page && currentPage % 2 == 1)
            {
                // Оборотная сторона ф.119: отправление, кому вручено, подпись
                float width = layoutX[sizeIndex, 0] - 2F * left;
                if (drawFrames) graphics.DrawString("Почтовое отправление", subHeaderFont, textBrush, left, layoutY[sizeIndex, 6]);
                // Each DrawField returns its last row's y, so the next field starts one rowHeight
                // below it.
                float y = DrawField(graphics, sizeIndex, drawFrames, String.Empty, 0F, currentData.Message, addressFont, left, left + width, layoutY[sizeIndex, 7] - senderRow, senderRow, 2);
                y = DrawField(graphics, sizeIndex, drawFrames, "Кому", labelWidth, currentData.ToName, addressFont, left, left + width, y + rowHeight, rowHeight, 2);
                y = DrawField(graphics, sizeIndex, drawFrames, "Куда", labelWidth, currentData.ToAddr, addressFont, left, left + width, y + rowHeight, rowHeight, 2);
                y = DrawField(graphics, sizeIndex, drawFrames, "Индекс", labelWidth, currentData.ToIndex, indexFont, left, left + layoutX[sizeIndex, 8], y + rowHeight, rowHeight, 1);
                if (drawFrames)
                {
                    DrawCheckLabel(graphics, left, y + rowHeight, "адресату лично");
                    DrawCheckLabel(graphics, left + width / 2F, y + rowHeight, "по доверенности");
                }
                // The signature field has no text, so only its label and a single line appear, and
                // only when frames are drawn.
                DrawField(graphics, sizeIndex, drawFrames, "Подпись", labelWidth, String.Empty, addressFont, left, left + width, y + 2F * rowHeight, rowHeight, 1);
            }
            else
            {
                string toName = currentData.ToName, toAddr = currentData.ToAddr, toIndex = currentData.ToIndex;
                float senderBottom;
                if (form119Page)
                {
                    // Лицевая сторона ф.119: уведомление возвращается отправителю
                    toName = currentData.FromName; toAddr = currentData.FromAddr; toIndex = currentData.FromIndex;
                    string[] checks = new string[] {"простого", "заказного", "с объявленной ценностью", "письма", "бандероли", "посылки"};
                    if (drawFrames)
                    {
                        graphics.DrawString("УВЕДОМЛЕНИЕ о вручении", headerFont, textBrush, left, layoutY[sizeIndex, 6]);
                        // Six options form a 3 by 2 grid: check / 3 picks the column, half of
                        // layoutX column 5 apart, and check % 3 the row. Check 4 lands in column
                        // 1, row 1.
                        for (int check = 0; check < checks.Length; check++)
                            DrawCheckLabel(graphics, left + (check / 3) * layoutX[sizeIndex, 5] / 2F, layoutY[sizeIndex, 7] + (check % 3) * senderRow, checks[check]);
                    }
                    // No sender fields are drawn on this side, so the bottom of the checkbox
                    // block, three senderRow down, serves as senderBottom for the notice.
                    senderBottom = layoutY[sizeIndex, 7] + 3F * senderRow;
                }
                else
                {
                    // Отправитель - в левом верхнем углу
                    float senderRight = left + layoutX[sizeIndex, 5];
                    float y = DrawField(graphics, sizeIndex, drawFrames, "От кого", labelWidth, currentData.FromName, addressFont, left, senderRight, layoutY[sizeIndex, 7] - senderRow, senderRow, 2);
                    // The address starts at layoutY column 8 minus senderRow unless the name ran
                    // lower. With senderRow 6 and the name's last row at 40, it starts no higher
                    // than 46.
                    y = DrawField(graphics, sizeIndex, drawFrames, "Откуда", labelWidth, currentData.FromAddr, addressFont, left, senderRight, Math.Max(layoutY[sizeIndex, 8] - senderRow, y + senderRow), senderRow, 2);
                    senderBottom = DrawField(graphics, sizeIndex, drawFrames, "Индекс", labelWidth, currentData.FromIndex, indexFont, left, left + layoutX[sizeIndex, 7], y + senderRow, senderRow, 1);
                }

                // Получатель - в правом нижнем углу
                float toLeft = layoutX[sizeIndex, 3];
                float toRight = toLeft + layoutX[sizeIndex, 4];
                float toY = DrawField(graphics, sizeIndex, drawFrames, "Кому", labelWidth, toName, addressFont, toLeft, toRight, layoutY[sizeIndex, 2], rowHeight, 2);
                toY = DrawField(graphics, sizeIndex, drawFrames, "Куда", labelWidth, toAddr, addressFont, toLeft, toRight, toY + rowHeight, rowHeight, 2);
                DrawField(graphics, sizeIndex, drawFrames, "Индекс", labelWidth, toIndex, indexFont, toLeft, toLeft + layoutX[sizeIndex, 8], toY + rowHeight, rowHeight, 1);

                // Марка и трафарет цифр индекса
                float digitsX = layoutX[sizeIndex, 6];
                float digitsY = layoutY[sizeIndex, 1];
                if (drawFrames)
                {
                    if (!printing) graphics.DrawRectangle(thinPen, 0F, 0F, layoutX[sizeIndex, 0], layoutY[sizeIndex, 0]); // край конверта на листе
                    DrawStampSquare(graphics, layoutX[sizeIndex, 1], layoutY[sizeIndex, 6] + 12.5F);
                    // Six digit cells 9 mm apart, each a 5 by 10 mm box with a middle line and two
                    // diagonals, form the index stencil.
                    for (int position = 0; position < 6; position++)
                    {
                        float digitX = digitsX + position * 9F;
                        graphics.DrawRectangle(thinPen, digitX, digitsY, 5F, 10F);
                        graphics.DrawLine(thinPen, digitX, digitsY + 5F, digitX + 5F, digitsY + 5F);
                        graphics.DrawLine(thinPen, digitX + 5F, digitsY, digitX, digitsY + 5F);
                        graphics.DrawLine(thinPen, digitX + 5F, digitsY + 5F, digitX, digitsY + 10F);
                    }
                }
                // Digits follow toIndex, which on a form 119 front is the sender's index.
                if (EnvelopeSettings.GetInstance().drawBigDigits) DrawIndexDigits(graphics, digitsX, digitsY, toIndex);

                // Баннер - слева между обратным адресом и индексом, под ним уведомление о бесплатной версии
                float lineHeight = graphics.MeasureString("Конверт напечатан", smallFont).Height;
                float noticeBaseY = digitsY + 27F;
                // The banner ends above the notice. With digitsY 100 and lineHeight 3: noticeBaseY
                // is 127, and bannerBottom is 127 - 30 - 6 - 1 = 90.
                float bannerBottom = noticeBaseY - 30F - 2F * lineHeight - 1F;
                if (!form119Page) DrawBanner(graphics, bannerImage, bannerX, bannerY, 0F, bannerBottom + 30F, bannerPosition, bannerBottom + 5F, senderBottom + 2F, marginX, toLeft - 5F, 10F);
                DrawFreeVersionNotice(graphics, sizeIndex, left, noticeBaseY, bannerBottom + 5F, senderBottom + 2F, marginX, toLeft - 5F, 10F);
            }

            currentPage++;
            // Total pages equal records times pagesPerData, so 3 records on form 119 give 6 pages.
            e.HasMorePages = currentPage < dataArray.Length * pagesPerData;
        }

        /// <summary>
        /// Поле адреса: подпись, текст по строкам разметки (с переносом по ширине) и линии под ним.
        /// Возвращает положение линии последней строки.
        /// </summary>
        private float DrawField(System.Drawing.Graphics graphics, int sizeIndex, bool drawFrames, string label, float labelWidth, string text, System.Drawing.Font font, float left, float right, float y, float rowHeight, int minRows)
        {
            // With NoWrap and Far line alignment, each string ends at the given y and stands on
            // its line. Wrapping is done by hand below.
            System.Drawing.StringFormat format = new System.Drawing.StringFormat(System.Drawing.StringFormatFlags.NoWrap);
            format.LineAlignment = System.Drawing.StringAlignment.Far;

            // Text begins after the shared label width plus the gap in layoutX column 9, so the
            // fields of a block line up.
            float textLeft = left + labelWidth + layoutX[sizeIndex, 9];
            if (drawFrames) graphics.DrawString(label, smallFont, textBrush, left, y - layoutY[sizeIndex, 9], format);

            // Перенос строк по ширине поля
            ArrayList lines = new ArrayList();
            // Null becomes empty. Blank text yields no lines, but minRows underlines are still
            // drawn.
            text = (text == null ? String.Empty : text).Trim();
            while (text.Length > 0)
            {
                // The text is cut at the index FindBreakIndex gives for the field width, and the
                // remainder, trimmed, continues on the next row.
                int breakIndex = FindBreakIndex(graphics, font, right - textLeft, text);
                lines.Add(text.Substring(0, breakIndex).TrimEnd());
                text = text.Substring(breakIndex).TrimStart();
            }

            // At least minRows rows are laid out, so an empty field still shows blank lines to
            // fill in.
            int rows = Math.Max(minRows, lines.Count);
            for (int row = 0; row < rows; row++)
            {
                float rowY = y + row * rowHeight;
                if (drawFrames) graphics.DrawLine(thinPen, textLeft, rowY, right, rowY);
                if (row < lines.Count) graphics.DrawString((string)lines[row], font, System.Drawing.Brushes.Black, textLeft, rowY - layoutY[sizeIndex, 9], format);
            }
            format.Dispose();
            // With y 50, rowHeight 6 and three rows, this returns 62.
            return y + (rows - 1) * rowHeight;
        }
    }
}
