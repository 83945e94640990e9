/*
 * Static helpers that attach read-only styles to a Windows Forms DataGrid. AddStyle creates a
 * table style bound to the grid, and AddBoolColumn and AddTextColumn add column styles to that
 * table style, so AddStyle is called first and its result is passed on. Every style and column is
 * set read-only, and null values show as empty text.
 */
using System.Windows.Forms;

namespace GALRIRIX.Commons.Grid
{
    public sealed class DG
    {
        public enum Types {STRING, DATE, DOUBLE, INT, LONG}

        /// <summary>
        /// The private constructor means the class is not instantiated; it only offers static
        /// methods.
        /// </summary>
        private DG()
        {
        }

        public static DataGridTableStyle AddStyle(DataGrid ctlGrid, string mappingName)
        {
            DataGridTableStyle style = new DataGridTableStyle();
            style.MappingName = mappingName;
            style.DataGrid = ctlGrid;
            style.ReadOnly = true;
            ctlGrid.TableStyles.Add(style);

            return style;
        }

        public static FullRowSelectionBoolColumn AddBoolColumn(DataGridTableStyle style, string name, string mappingName, int width, object trueValue, object falseValue)
        {
            FullRowSelectionBoolColumn col = new FullRowSelectionBoolColumn();

            col.TrueValue = trueValue;
            col.FalseValue = falseValue;
            col.HeaderText = name;
            col.MappingName = mappingName;
            col.NullText = "";
            col.Width = width;
            col.ReadOnly = true;

            style.GridColumnStyles.Add(col);

            return col;
        }

        public static FullRowSelectionTextColumn AddTextColumn(DataGridTableStyle style, string name, string mappingName, int width, DG.Types type)
        {
            FullRowSelectionTextColumn col = new FullRowSelectionTextColumn();

            string format = string.Empty;
            HorizontalAlignment align = HorizontalAlignment.Left;
            // Format and alignment are chosen only for columns with positive width. A zero or
            // negative width keeps an empty format and left alignment, and so do STRING and any
            // type not listed in the switch.
            if (width > 0)
            {
                switch(type)
                {
                    case Types.DATE:
                        format = "d";
                        align = HorizontalAlignment.Center;
                        break;
                    case Types.DOUBLE:
                        format = "n";
                        align = HorizontalAlignment.Right;
                        break;
                    // LONG uses the numeric "d" specifier while DATE uses "d" as the short date
                    // pattern, so the same letter means different things depending on the value's
                    // type.
                    case Types.LONG:
                        format = "d";
                        align = HorizontalAlignment.Right;
                        break;
                    case Types.INT:
                        format = "g";
                        align = HorizontalAlignment.Right;
                        break;
                }
            }

            col.Format = format;
            col.FormatInfo = null;

            col.Alignment = align;

            col.HeaderText = name;
            col.MappingName = mappingName;
            col.NullText = "";
            col.Width = width;
            col.ReadOnly = true;
            style.GridColumnStyles.Add(col);

            return col;

        }
    }
}
