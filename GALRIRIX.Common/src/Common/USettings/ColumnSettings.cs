/*
 * Saves one grid column's caption, visibility, order, sort, grouping, format, alignment, read-only
 * flag and width as named text values on a settings item. Every property goes through
 * SafeProperty. The getter passes a key, a default text and true, then parses the returned string
 * back to bool, int or an enum. The setter passes the same key and default, the value's ToString()
 * and false. The constructor links the column to its GridSettings and, only when notSave is true,
 * appends an "item" element with a name attribute under the grid's node.
 */
using System;
using System.Xml;
using Xceed.Grid;

namespace GALRIRIX.Common.USettings
{
	public class ColumnSettings : BaseItemSettings
	{
		public string Title 
		{
			get {return this.SafeProperty("Title","0","0",true);}
			set {SafeProperty("Title","0",value,false);}
		}

		public bool Visible
		{
			get {return Boolean.Parse(this.SafeProperty("Visible","false","0",true));}
			set {SafeProperty("Visible","false",value.ToString(),false);}
		}

		public int VisibleIndex	
		{
			get {return int.Parse(this.SafeProperty("VisibleIndex","-1","0",true));}
			set {SafeProperty("VisibleIndex","-1",value.ToString(),false);}
		}

		public int SortIndex	
		{
			get {return int.Parse(this.SafeProperty("SortIndex","-1","0",true));}
			set {SafeProperty("SortIndex","-1",value.ToString(),false);}
		}

		public SortDirection SortDirection	
		{
			// Enum.Parse needs the stored text to be a SortDirection member name or number; the
			// default passed here is None's name, which parses back to None.
			get {return (SortDirection)Enum.Parse(typeof(SortDirection),this.SafeProperty("SortDirection",SortDirection.None.ToString(),"0",true));}
			set {SafeProperty("SortDirection",SortDirection.None.ToString(),value.ToString(),false);}
		}

		public int GroupIndex	
		{
			get {return int.Parse(this.SafeProperty("GroupIndex","-1","0",true));}
			set {SafeProperty("GroupIndex","-1",value.ToString(),false);}
		}

		public string FormatSpecifer	
		{
			get {return this.SafeProperty("FormatSpecifer","","",true);}
			set {SafeProperty("FormatSpecifer","",value,false);}
		}

		public HorizontalAlignment Aligment	
		{
			get {return (HorizontalAlignment)Enum.Parse(typeof(HorizontalAlignment),this.SafeProperty("Aligment",HorizontalAlignment.Default.ToString(),"0",true));}
			set {SafeProperty("Aligment",HorizontalAlignment.Default.ToString(),value.ToString(),false);}
		}

		public bool ReadOnly
		{
			get {return Boolean.Parse(this.SafeProperty("ReadOnly","true","0",true));}
			set {SafeProperty("ReadOnly","true",value.ToString(),false);}
		}

		public int Width	
		{
			get {return int.Parse(this.SafeProperty("Width","200","0",true));}
			set {SafeProperty("Width","200",value.ToString(),false);}
		}

		private GridSettings m_GridSettings = null;
		public GridSettings GridSettings
		{
			get { return m_GridSettings; }
		}
		/// <summary>
		/// When notSave is false the constructor returns after setting Name and the grid link, so
		/// Doc and Node are not assigned here.
		/// </summary>
		public ColumnSettings(string Name, GridSettings gridSettings, bool notSave)
		{
			this.Name = Name;
			m_GridSettings = gridSettings;
			if (!notSave) return;
			// Doc is taken from the grid so the new element belongs to the same XmlDocument as
			// gridSettings.Node; AppendChild throws for a node created by a different document.
			Doc = gridSettings.Doc;
			this.Node = this.Doc.CreateElement("item");
			XmlAttribute a = Doc.CreateAttribute("name");
			a.Value = Name;
			this.Node.Attributes.Append(a);
			gridSettings.Node.AppendChild(this.Node);
		}
	}
}
