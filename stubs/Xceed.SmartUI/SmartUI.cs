/*
 * Stand-in for Xceed SmartUI (toolbar and menu bar), which is not served: built on Windows Forms
 * tool strips, with only the members that GALRIRIX.Common calls. Each item wraps a ToolStripItem
 * and raises its own Click, with itself as the sender, when that strip item is clicked; a combo
 * box entry does so when it is chosen. A popup menu opens in a borderless window of its own.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Xceed.SmartUI
{
	public delegate void SmartItemClickEventHandler(object sender, SmartItemClickEventArgs e);

	public class SmartItemClickEventArgs : EventArgs
	{
		public SmartItemClickEventArgs(SmartItem item) { Item = item; }
		public SmartItem Item { get; private set; }
	}

	public class SmartItem
	{
		internal readonly ToolStripItem strip;
		internal SmartItem parent;
		internal ToolStrip owner;

		protected SmartItem(ToolStripItem strip)
		{
			this.strip = strip;
			strip.Tag = this;
			strip.Click += delegate { OnClick(); };
			Items = new SmartItemCollection(this, null);
		}

		public SmartItemCollection Items { get; private set; }
		public object Tag { get; set; }
		public string Key { get; set; }
		public bool FitWidthToLayout { get; set; }
		public bool FitHeightToLayout { get; set; }
		public string Text { get { return strip.Text; } set { strip.Text = value; } }
		public string ToolTipText { get { return strip.ToolTipText; } set { strip.ToolTipText = value; } }
		public Image Image { get { return strip.Image; } set { strip.Image = value; } }
		public bool Enabled { get { return strip.Enabled; } set { strip.Enabled = value; } }
		public Rectangle Bounds { get { return strip.Bounds; } }

		/// <summary>The toolbar or menu bar that holds this item, through its parent items.</summary>
		public ToolStrip ParentSmartControl { get { return parent != null ? parent.ParentSmartControl : owner; } }

		public event SmartItemClickEventHandler Click;

		internal void OnClick()
		{
			if (Click != null) Click(this, new SmartItemClickEventArgs(this));
		}

		internal virtual void AddChild(SmartItem item)
		{
			ToolStripDropDownItem dropDown = strip as ToolStripDropDownItem;
			if (dropDown != null) dropDown.DropDownItems.Add(item.strip);
		}

		public override string ToString() { return Text; }
	}

	public class SmartItemCollection : IEnumerable
	{
		private readonly List<SmartItem> items = new List<SmartItem>();
		private readonly SmartItem ownerItem;
		private readonly ToolStrip ownerControl;

		internal SmartItemCollection(SmartItem ownerItem, ToolStrip ownerControl)
		{
			this.ownerItem = ownerItem;
			this.ownerControl = ownerControl;
		}

		public Padding Margins { get; set; }
		public int Count { get { return items.Count; } }
		public SmartItem this[int index] { get { return items[index]; } }

		public void Add(SmartItem item)
		{
			items.Add(item);
			item.parent = ownerItem;
			item.owner = ownerControl;
			if (ownerControl != null) ownerControl.Items.Add(item.strip);
			else ownerItem.AddChild(item);
		}

		public IEnumerator GetEnumerator() { return items.GetEnumerator(); }
	}
}

namespace Xceed.SmartUI.UIStyle
{
	public enum UIStyle { Office2007 }
}

namespace Xceed.SmartUI.Controls.ToolBar
{
	public class SmartToolBar : ToolStrip
	{
		public SmartToolBar() { Items = new SmartItemCollection(null, this); }
		public new SmartItemCollection Items { get; private set; }
	}

	public class Tool : SmartItem
	{
		public Tool() : base(new ToolStripButton()) {}
	}

	public class CheckTool : SmartItem
	{
		public CheckTool() : base(new ToolStripButton { CheckOnClick = true }) {}
		public bool Checked
		{
			get { return ((ToolStripButton)strip).Checked; }
			set { ((ToolStripButton)strip).Checked = value; }
		}
	}

	public class MenuTool : SmartItem
	{
		public MenuTool() : base(new ToolStripDropDownButton()) {}
	}

	public class TextBoxTool : SmartItem
	{
		public TextBoxTool() : base(new ToolStripTextBox()) {}
	}

	public class SeparatorTool : SmartItem
	{
		public SeparatorTool() : base(new ToolStripSeparator()) {}
	}

	public class ComboBoxTool : SmartItem
	{
		public ComboBoxTool() : base(new ToolStripComboBox())
		{
			ToolStripComboBox combo = (ToolStripComboBox)strip;
			combo.DropDownStyle = ComboBoxStyle.DropDownList;
			combo.SelectedIndexChanged += delegate
			{
				SmartItem entry = combo.SelectedItem as SmartItem;
				if (entry != null) entry.OnClick();
			};
		}

		internal override void AddChild(SmartItem item) { ((ToolStripComboBox)strip).Items.Add(item); }
	}

	public class ComboBoxItem : SmartItem
	{
		public ComboBoxItem(string text) : base(new ToolStripMenuItem(text)) {}
	}
}

namespace Xceed.SmartUI.Controls.MenuBar
{
	public class SmartMenuBar : MenuStrip
	{
		public SmartMenuBar() { Items = new SmartItemCollection(null, this); }
		public new SmartItemCollection Items { get; private set; }
		/// <summary>
		/// UIStyle is stored but never read, so the bar keeps the default ToolStrip look. In
		/// SmartUI it selects the visual style of the bar.
		/// </summary>
		public global::Xceed.SmartUI.UIStyle.UIStyle UIStyle { get; set; }
	}

	public class MenuItem : SmartItem
	{
		public MenuItem(string text) : base(new ToolStripMenuItem(text)) {}
		internal MenuItem(ToolStripItem strip) : base(strip) {}
	}

	public class CheckMenuItem : MenuItem
	{
		public CheckMenuItem(string text) : base(new ToolStripMenuItem(text) { CheckOnClick = true }) {}
		public bool Checked
		{
			get { return ((ToolStripMenuItem)strip).Checked; }
			set { ((ToolStripMenuItem)strip).Checked = value; }
		}
	}

	public class SeparatorMenuItem : MenuItem
	{
		public SeparatorMenuItem() : base(new ToolStripSeparator()) {}
	}

	public class PopupMenuItem : MenuItem
	{
		public PopupMenuItem() : this(string.Empty) {}
		public PopupMenuItem(string text) : base(text) {}

		public bool HasDropDown { get { return Items.Count > 0; } }

		/// <summary>
		/// Shows the entries in a borderless window below the item (the bar's Location counts as a
		/// screen point when the bar has no parent); a click on an entry or leaving the window closes it.
		/// </summary>
		public void OpenDropDown()
		{
			Form popup = new Form();
			popup.FormBorderStyle = FormBorderStyle.None;
			popup.ShowInTaskbar = false;
			popup.StartPosition = FormStartPosition.Manual;
			popup.AutoSize = true;
			popup.AutoSizeMode = AutoSizeMode.GrowAndShrink;
			ToolStrip entries = new ToolStrip();
			entries.LayoutStyle = ToolStripLayoutStyle.VerticalStackWithOverflow;
			entries.GripStyle = ToolStripGripStyle.Hidden;
			entries.Dock = DockStyle.Fill;
			ToolStripItem[] strips = new ToolStripItem[((ToolStripMenuItem)strip).DropDownItems.Count];
			((ToolStripMenuItem)strip).DropDownItems.CopyTo(strips, 0);
			entries.Items.AddRange(strips);
			entries.ItemClicked += delegate { popup.BeginInvoke(new MethodInvoker(popup.Close)); };
			popup.Deactivate += delegate { popup.Close(); };
			popup.Controls.Add(entries);
			ToolStrip bar = ParentSmartControl;
			Point below = new Point(Bounds.Left, Bounds.Bottom);
			if (bar == null) popup.Location = Cursor.Position;
			else if (bar.Parent == null) popup.Location = new Point(bar.Left + below.X, bar.Top + below.Y);
			else popup.Location = bar.PointToScreen(below);
			popup.Show();
		}
	}
}
