using System;
using System.Windows.Forms;
using System.Drawing;

namespace GALRIRIX.Commons.Grid
{
    public class EnhancedDataGrid : System.Windows.Forms.DataGrid
    {
        public bool MultiRowSelect = true;

        protected override void OnMouseMove(MouseEventArgs e)
        {
            DataGrid.HitTestInfo hti = this.HitTest(new Point(e.X, e.Y));
            if (hti.Type == DataGrid.HitTestType.RowResize) return;

            base.OnMouseMove(e);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            DataGrid.HitTestInfo hti = this.HitTest(new Point(e.X, e.Y));
            if (hti.Type == DataGrid.HitTestType.RowResize) return;

            if ((e.Button == MouseButtons.Left) && (e.Clicks == 1) && (hti.Column >= 0) && (hti.Row >= 0) && MultiRowSelect)
            {
                ClickRowHeader(hti.Row);
            }
            else 
            {
                base.OnMouseDown(e);
            }
        }

        private void ClickRowHeader(int row)
        {
            // If someone clicked on a valid row header...
            if (row >= 0)
            {
                // Create a long value from the left and top coordinates of the cell
                Rectangle r = base.GetCellBounds(row, 0);
                int xy = GALRIRIX.Common.WinAPI.MakeLong(r.Left - 2, r.Top + 2);

                // Initialize the flags with the No-Modifier bitmask value.
                int flags = 0x1;

                // Is control or shift pressed?
                if ((Form.ModifierKeys & Keys.Control) != 0)
                    flags = flags + 0x8;
                if ((Form.ModifierKeys & Keys.Shift) != 0)
                    flags = flags + 0x4;

                // Simulate a down mouse click, followed by an up-click, at the coord
                // of the row header.
                GALRIRIX.Common.WinAPI.SendMessage(this.Handle, 0x201, flags, xy);
                GALRIRIX.Common.WinAPI.SendMessage(this.Handle, 0x202, flags, xy);
            }
        }

    }
}
