/*
 * Keeps grid layout settings in an XML tree where a grid's item element holds one child item per
 * column, keyed by a name attribute. BaseItemSettings finds or creates its element and reads or
 * writes attributes through SafeProperty, while GridSettings wraps child elements in
 * ColumnSettings and filters and orders them with the index comparers. Doc and Node must be set,
 * by the notSave constructor branch or LoadFromXml, before other members are used.
 */
using System;
using System.Xml;
using System.Collections;
using Xceed.Grid;


namespace GALRIRIX.Common.USettings
{
	public class BaseItemSettings
	{

		public BaseItemSettings()
		{
		}

		public string Name=String.Empty;


		public bool Loading=false;
		public XmlNode Node=null;
		public XmlDocument Doc=null;
		public XmlNode WriteToXml(XmlNode root)
		{
			Node=Doc.CreateNode(XmlNodeType.Element,"","item","");
			XmlAttribute Name_attr=Doc.CreateAttribute("name");
			Name_attr.Value=Name;
			Node.Attributes.Append(Name_attr);
			root.AppendChild(Node);
			return Node;
		}


		internal void LoadFromXml(XmlNode root,string name)
		{	
			if(Doc==null)
				Doc=new XmlDocument();
			// Finds the child item whose name attribute matches; if none exists a new one is
			// appended, otherwise Loading records that stored values were found.
			Node=root.SelectSingleNode("item[@name=\""+name+"\"]");
			if(Node==null)
				WriteToXml(root);
			else 
				Loading=true;
		}
		/// <summary>
		/// Acts as both getter and setter: a missing attribute is first created with defvalue, then
		/// overwritten with value only when gets is false, so reading Width with default "100" on a
		/// bare node adds Width="100" and returns "100".
		/// </summary>
		internal string SafeProperty(string name,string defvalue,string value,bool gets)
		{
			XmlNode _attr=Node.SelectSingleNode("@"+name);
			if(_attr==null)
			{
				_attr=Doc.CreateAttribute(name);
				Node.Attributes.Append((_attr as XmlAttribute));
				_attr.Value=defvalue;
			}
			if(!gets)
				_attr.Value=value;
			return _attr.Value;
		}
	}

	public class GridSettings:BaseItemSettings
	{
		public GridSettings(string name,bool notSave)
		{
			Name=name;
			// Builds a standalone document holding only this grid's item element, so the settings
			// stay in memory.
			if(notSave)
			{
				Doc=new XmlDocument();
				Node=Doc.CreateElement("item");
				XmlAttribute Name_attr=Doc.CreateAttribute("name");
				Name_attr.Value=Name;
				Node.Attributes.Append(Name_attr);
				Doc.AppendChild(Node);
			}
		}

		public ColumnSettings GetColumnSettings(string name,bool append)
		{
			// With append true a fresh wrapper sharing Doc binds to the matching child, creating
			// it if absent; with false the existing columns are scanned by Name and null is
			// returned when none matches.
			if(append)
			{
				ColumnSettings cs=new ColumnSettings(name,this,false);
				cs.Doc=Doc;
				cs.LoadFromXml(Node,name);
				return cs;
			}
			else
			{
				ArrayList list=GetColumns();
				foreach(ColumnSettings cs in list)
				{
					if(cs.Name==name)
						return cs;
				}
				return null;
			}
		}

		public ArrayList GetColumns()
		{
			ArrayList list=new ArrayList();
			foreach(XmlNode node in Node.SelectNodes("item"))
			{
				list.Add(GetColumnSettings(node.SelectSingleNode("@name").Value,true));
			}

			list.Sort(new SortVisibleIndex());
			return list;
		}

		public ArrayList GetVisibleColumns()
		{
			ArrayList list=new ArrayList();
			foreach(XmlNode node in Node.SelectNodes("item"))
			{
				if(GetColumnSettings(node.SelectSingleNode("@name").Value,false).Visible)
				list.Add(GetColumnSettings(node.SelectSingleNode("@name").Value,false));
			}

			list.Sort(new SortVisibleIndex());
			return list;
		}
		public ArrayList GetGroupedColumns()
		{
			ArrayList list=new ArrayList();
			foreach(XmlNode node in Node.SelectNodes("item"))
			{
				// GroupIndex -1 marks an ungrouped column, as SortIndex -1 below marks an unsorted
				// one.
				if(GetColumnSettings(node.SelectSingleNode("@name").Value,false).GroupIndex!=-1)
					list.Add(GetColumnSettings(node.SelectSingleNode("@name").Value,false));
			}
			list.Sort(new SortGroupIndex());
			return list;
		}
		public ArrayList GetSortedColumns()
		{
			ArrayList list=new ArrayList();
			foreach(XmlNode node in Node.SelectNodes("item"))
			{
				if(GetColumnSettings(node.SelectSingleNode("@name").Value,false).SortIndex!=-1)
					list.Add(GetColumnSettings(node.SelectSingleNode("@name").Value,false));
			}
			list.Sort(new SortSortIndex());
			return list;
		}
		public ArrayList GetSortedNoGroupedColumns()
		{
			ArrayList list=new ArrayList();
			foreach(ColumnSettings st in GetColumns())
			{
				if(st.SortIndex>-1&&st.GroupIndex==-1)
					list.Add(st);
			}
			list.Sort(new SortSortIndex());
			return list;
		}
		public void ResetSortIndex()
		{
			// Grouped columns take sort positions equal to their group order, becoming Ascending
			// if unsorted, and the other sorted columns follow; with two grouped columns,
			// ungrouped SortIndex 0 and 3 become 2 and 3.
			foreach(ColumnSettings st in GetGroupedColumns())
			{
				st.SortIndex=st.GroupIndex;
				if(st.SortDirection==SortDirection.None)
					st.SortDirection=SortDirection.Ascending;
			}
			ArrayList list=GetSortedNoGroupedColumns();
			foreach(ColumnSettings st in list)
			{
				st.SortIndex=GetGroupedColumns().Count+list.IndexOf(st);
			}

		}

		public void Save(GridControl grid)
		{
			foreach(Column c in grid.Columns)
			{
				ColumnSettings st=GetColumnSettings(c.FieldName,false);
				if(st!=null)
				{
					st.Title=c.Title;
					st.Visible=c.Visible;
					st.VisibleIndex=c.VisibleIndex;
					st.SortDirection=c.SortDirection;
					st.SortIndex=c.SortIndex;
					st.ReadOnly=c.ReadOnly;
					st.Width=c.Width;
					st.Aligment=c.HorizontalAlignment;
					// Cleared first so a column no longer grouped loses its old GroupIndex; the
					// loop below reassigns it from the position in GroupTemplates.
					st.GroupIndex=-1;
				}
			}
			foreach(Group gr in grid.GroupTemplates)
			{
				ColumnSettings st=GetColumnSettings(gr.GroupBy,false);
				if(st!=null)
				{
					st.GroupIndex=grid.GroupTemplates.IndexOf(gr);
				}
			}

		}
	}



	public class SortVisibleIndex:IComparer 
	{ 
		/// <summary>
		/// Orders ascending by VisibleIndex; the two comparers below do the same by GroupIndex and
		/// SortIndex.
		/// </summary>
		int IComparer.Compare(object x, object y) 
		{ 
			if (((ColumnSettings)x).VisibleIndex == ((ColumnSettings)y).VisibleIndex) return 0; 
			if (((ColumnSettings)x).VisibleIndex <((ColumnSettings)y).VisibleIndex) return -1; 

			return 1; 
		} 
	} 
	public class SortGroupIndex:IComparer 
	{ 
		int IComparer.Compare(object x, object y) 
		{ 
			if (((ColumnSettings)x).GroupIndex == ((ColumnSettings)y).GroupIndex) return 0; 
			if (((ColumnSettings)x).GroupIndex <((ColumnSettings)y).GroupIndex) return -1; 
			return 1; 
		} 
	} 
	public class SortSortIndex:IComparer 
	{ 
		int IComparer.Compare(object x, object y) 
		{ 
			if (((ColumnSettings)x).SortIndex == ((ColumnSettings)y).SortIndex) return 0; 
			if (((ColumnSettings)x).SortIndex <((ColumnSettings)y).SortIndex) return -1; 
			return 1; 
		} 
	} 	


}
