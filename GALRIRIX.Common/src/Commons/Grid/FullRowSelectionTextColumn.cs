/*
 * Text column style for a DataGrid that lets handlers decide, per cell, how the cell is painted,
 * whether it may be edited and what value is stored. Each override finds its own column index in
 * the table style, builds an event argument object for the row, raises the matching event, and
 * passes the possibly changed values on to the base DataGridTextBoxColumn. Painting highlights the
 * row at the CurrencyManager's current position with fixed selection brushes and may draw the text
 * itself instead of calling base painting. Commit and SetColumnValueAtRow let handlers rewrite the
 * typed text and the value written to the source.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace GALRIRIX.Commons.Grid
{
    public class FullRowSelectionTextColumn : System.Windows.Forms.DataGridTextBoxColumn
    {
        /// <summary>
        /// Each event has a private backing delegate with explicit add and remove accessors, so the
        /// overrides can test it for null and invoke it directly.
        /// </summary>
        private event FormatCellEventHandler m_SetCellFormat;
        public event FormatCellEventHandler SetCellFormat { add { m_SetCellFormat += value; } remove { m_SetCellFormat -= value; } }
        private event CellEditStateEventHandler m_SetCellEditState;
        public event CellEditStateEventHandler SetCellEditState { add { m_SetCellEditState += value; } remove { m_SetCellEditState -= value; } }
        private event CellValueCommitEventHandler m_CellValueCommit;
        public event CellValueCommitEventHandler CellValueCommit { add { m_CellValueCommit += value; } remove { m_CellValueCommit -= value; } }
        private event CellValueChangingEventHandler m_CellValueChanging;
        public event CellValueChangingEventHandler CellValueChanging { add { m_CellValueChanging += value; } remove { m_CellValueChanging -= value; } }
        private event CellValueChangedEventHandler m_CellValueChanged;
        public event CellValueChangedEventHandler CellValueChanged { add { m_CellValueChanged += value; } remove { m_CellValueChanged -= value; } }
        protected override void Edit(CurrencyManager source, int rowNum, Rectangle bounds, bool readOnly, string instantText, bool cellIsVisible)
        {
            // The column's position in its table style is looked up on each call, so it follows
            // any reordering of the column styles.
            int colIdx = this.DataGridTableStyle.GridColumnStyles.IndexOf(this);
            DataGridCellEditStateEventArgs e = new DataGridCellEditStateEventArgs(rowNum, colIdx, GetColumnValueAtRow(source, rowNum), source);
            if (m_SetCellEditState != null)
            {
                m_SetCellEditState(this, e);
            }

            // A handler can veto editing by setting ReadOnly; Abort then drops the edit for this
            // row and the base editor is never opened.
            if (e.ReadOnly)
            {
                //Cancel the editing, if the cell should be read-only
                this.Abort(rowNum);
            }
            else
            {
                base.Edit(source, rowNum, bounds, readOnly, instantText, cellIsVisible);
            }
        }

        protected override void Paint(System.Drawing.Graphics g, System.Drawing.Rectangle bounds, System.Windows.Forms.CurrencyManager source, int rowNum, System.Drawing.Brush backBrush, System.Drawing.Brush foreBrush, bool alignToRight)
        {

            // raise the SetCellFormat event
            int colIdx = this.DataGridTableStyle.GridColumnStyles.IndexOf(this);
            DataGridFormatCellEventArgs e = new DataGridFormatCellEventArgs(rowNum, colIdx, GetColumnValueAtRow(source, rowNum), source);
            if (m_SetCellFormat != null)
            {
                m_SetCellFormat(this, e);
            }

            try
            {
                bool useBaseClassDrawing = true;

                // set the new back / fore brush
                if (source.Position == rowNum)
                {
                    // The current row always gets the selection back brush, and any BackBrush from
                    // a handler is ignored; only a handler's ForeBrush can replace the selection
                    // text color.
                    backBrush = DataGridColors.SELECTED_ROW_BACK_BRUSH;
                    foreBrush = (e.ForeBrush != null)
                        ? e.ForeBrush
                        : DataGridColors.SELECTED_ROW_FORE_BRUSH;
                }
                else
                {
                    // Other rows keep the brushes the grid passed in unless a handler supplied
                    // replacements.
                    if (e.BackBrush != null)
                    {
                        backBrush = e.BackBrush;
                    }
                    if (e.ForeBrush != null)
                    {
                        foreBrush = e.ForeBrush;
                    }
                }
                // set the new font and text to display

                if (e.TextFont != null || e.Text != string.Empty)
                {
                    // Custom drawing runs when a handler set a font or replacement text. The
                    // background is filled here because base painting is skipped afterwards.
                    g.FillRectangle(backBrush, bounds);
                    try
                    {
                        System.Drawing.Font font = (e.TextFont == null)
                            ? this.DataGridTableStyle.DataGrid.Font
                            : e.TextFont;
                        // The rounded-up width of one "c" in the chosen font serves as the
                        // character width for estimating how many characters fit. For example, a
                        // 100-pixel cell with a 7-pixel estimate shows at most 14 characters.
                        int character_width = (int)Math.Ceiling(g.MeasureString("c", font, 20, StringFormat.GenericTypographic).Width);
                        // Handler text wins; otherwise the raw value is shown, formatted with the
                        // column's Format when one is set, e.g. Format "n" builds the pattern
                        // "{0:n}".
                        string text_to_display = (e.Text == string.Empty)
                            ? (base.Format != string.Empty)
                                ? string.Format("{0:" + base.Format + "}", GetColumnValueAtRow(source, rowNum))
                                : GetColumnValueAtRow(source, rowNum).ToString()
                            : e.Text;

                        // The text is cut to the estimated fit rather than wrapped.
                        int char_to_show = Math.Min(text_to_display.Length, bounds.Width / character_width);
                        // draw the text
                        try
                        {

                            // Left-aligned text is drawn at a point two pixels below the cell top.
                            // Center and right alignments use a no-wrap StringFormat laid out in
                            // the full cell rectangle.
                            if (this.DataGridTableStyle.GridColumnStyles[colIdx].Alignment == HorizontalAlignment.Left)
                            {
                                g.DrawString(text_to_display.Substring(0, char_to_show), font, foreBrush, bounds.X, bounds.Y + 2);
                            }
                            else
                            {
                                StringFormat CellStringFormat = new StringFormat(StringFormatFlags.NoWrap);
                                switch (this.DataGridTableStyle.GridColumnStyles[colIdx].Alignment)
                                {
                                    case HorizontalAlignment.Center:
                                        CellStringFormat.Alignment = StringAlignment.Center;
                                        break;
                                    case HorizontalAlignment.Right:
                                        CellStringFormat.Alignment = StringAlignment.Far;
                                        break;
                                }
                                g.DrawString(text_to_display.Substring(0, char_to_show), font, foreBrush, bounds, CellStringFormat);
                                CellStringFormat.Dispose();
                            }
                        }
                        catch (Exception ex)
                        {
                            // A drawing error is written to the console, and painting goes on
                            // without rethrowing.
                            Console.WriteLine(ex.Message.ToString());
                        }
                    }
                    catch { }
                    // set base.Paint to false
                    useBaseClassDrawing = false;
                }

                // A handler can also switch off base painting on its own through
                // UseBaseClassDrawing, even when it supplied no font or text.
                if (!e.UseBaseClassDrawing)
                {
                    // set base.Paint to false
                    useBaseClassDrawing = false;
                }
                if (useBaseClassDrawing)
                {
                    base.Paint(g, bounds, source, rowNum, backBrush, foreBrush, alignToRight);
                }
            }
            finally
            {
                // The finally block disposes the brushes and font that a handler flagged for
                // disposal, even if drawing threw; objects that are not flagged are left
                // untouched.
                if (e != null)
                {
                    if (e.BackBrushDispose)
                    {
                        e.BackBrush.Dispose();
                    }
                    if (e.ForeBrushDispose)
                    {
                        e.ForeBrush.Dispose();
                    }
                    if (e.TextFontDispose)
                    {
                        e.TextFont.Dispose();
                    }
                }
            }
        
        }

        /// <summary>
        /// CellValueChanging handlers may replace e.Value before it is written to the source, and
        /// CellValueChanged is raised only after the write.
        /// </summary>
        protected override void SetColumnValueAtRow(CurrencyManager source, int rowNum, object value)
        {
            int colIdx = this.DataGridTableStyle.GridColumnStyles.IndexOf(this);
            DataGridCellValueChangingEventArgs e = new DataGridCellValueChangingEventArgs(rowNum, colIdx, source, value);

            if (m_CellValueChanging != null)
                m_CellValueChanging(this, e);

            base.SetColumnValueAtRow(source, rowNum, e.Value);
            DataGridCellEventArgs e2 = new DataGridCellEventArgs(rowNum, colIdx, source);
            if (m_CellValueChanged != null)
                m_CellValueChanged(this, e2);
        }

        /// <summary>
        /// When an edit text box exists, CellValueCommit handlers can rewrite its text before the
        /// base commit reads it.
        /// </summary>
        protected override bool Commit(CurrencyManager dataSource, int rowNum)
        {
            if (this.TextBox != null)
            {
                int colIdx = this.DataGridTableStyle.GridColumnStyles.IndexOf(this);
                DataGridCellValueCommitEventArgs e = new DataGridCellValueCommitEventArgs(rowNum, colIdx, dataSource, this.TextBox.Text);
                if (m_CellValueCommit != null)
                    m_CellValueCommit(this, e);

                this.TextBox.Text = e.Value;
            }
            return base.Commit(dataSource, rowNum);
        }
    }
}
