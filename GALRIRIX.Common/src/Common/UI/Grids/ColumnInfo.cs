/*
 * Describes one grid column: the bound field, its header text, its width, read-only and visibility
 * flags, and an optional sort direction with the column's place among the sorted columns. The
 * class only holds data. ToString returns the title, so a list or combo box bound to these objects
 * shows the column headers.
 */
using System;
using GALRIRIX.Common.UI;

namespace GALRIRIX.Common.UI.Grids
{
    /// <summary>
    /// Класс, описывающий колонку в грид
    /// </summary>
    public class ColumnInfo
    {
        public String FieldName;
        public String Title;
        public int Width;
        public bool ReadOnly = false;
        public bool Visible = false;
        public Xceed.Grid.SortDirection SortDir = Xceed.Grid.SortDirection.None;
        /// <summary>
        /// Defaults to -1 together with SortDir None. Only the seven-argument constructor sets
        /// either value.
        /// </summary>
        public int SortIndex = -1;

        public ColumnInfo(string fieldName, string title, int width, bool readOnly, bool visible)
        {
            FieldName = fieldName;
            Title = title;
            Width = width;
            Visible = visible;
            ReadOnly = readOnly;
        }

        public ColumnInfo(string fieldName, string title, int width, bool readOnly, bool visible,
            Xceed.Grid.SortDirection sortdir, int sortindex)
        {
            FieldName = fieldName;
            Title = title;
            Width = width;
            Visible = visible;
            ReadOnly = readOnly;
            SortDir = sortdir;
            SortIndex = sortindex;
        }

        public override string ToString()
        {
            return Title; 
        }
    }
}
