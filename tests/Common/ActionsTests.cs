/*
 * Builds toolbars and popup menus from Action trees and checks two things: that clicks reach a
 * controller, and that the UI follows the controller's answers. The nested Controller records the
 * commands it receives and answers enabled and checked queries from two fields. The nested State
 * raises the event that makes a toolbar ask those queries again. Popups are found among the open
 * forms and closed in finally blocks.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using GALRIRIX.Common.UI.Base;
using GALRIRIX.Common.UI.Grids.Icons;
using GALRIRIX.Common.UI.Helpers;
using Xceed.SmartUI.Controls.ToolBar;
using Xunit;
using Action = GALRIRIX.Common.UI.Base.Action;

namespace Tests.Common
{
	[Collection("WinForms")]
	public class ActionsTests
	{
		/// <summary>
		/// Done keeps commands in call order, so the tests compare whole sequences. A command
		/// counts as disabled only if it equals Disabled, and as checked only if it equals Checked.
		/// </summary>
		class Controller : BaseController
		{
			public ArrayList Done = new ArrayList();
			public string Disabled = "";
			public string Checked = "Bold";
			public Controller(IView view) : base(view) {}
			public override void DoCommand(string command) { Done.Add(command); }
			public override bool EnabledCommand(string command) { return command != Disabled; }
			public override bool CheckedCommand(string command) { return command == Checked; }
		}

		class State : BaseState
		{
			public State(IView view) : base(view) {}
			public void CurrentItemChanged(object toolBar) { RaiseStateChangedEvent("CurrentItemChanged_ToolBar", toolBar); }
		}

		static Action Menu(string command, string title, params Action[] subActions)
		{
			return new Action(command, title, "", ActionTypes.Menu, subActions);
		}

		static Action[] Actions()
		{
			// Positions matter: the first test expects a separator at index 1, the menu at index
			// 3, and the combo box, whose entries are themselves actions, at index 4.
			return new Action[]
			{
				new Action("Add", "Добавить", BaseIconList.StartsWith),
				new Action("", "", "", ActionTypes.Empty),
				new Action("Wrap", "Перенос", "", ActionTypes.Checked),
				Menu("More", "Еще", new Action("Print", "Печать"), new Action("Bold", "Жирный", "", ActionTypes.Checked), Menu("Sub", "Подменю", new Action("Deep", "Глубоко"))),
				new Action("Sort", "Сортировка", "", ActionTypes.ComboBox, new Action[] { new Action("ByDate", "По дате"), new Action("ByName", "По имени") }),
				new Action("Find", "Найти", "", ActionTypes.TextBox)
			};
		}

		[Fact]
		public void ToolBarRoutesClicksToTheControllerAndFollowsItsState()
		{
			BaseView view = new BaseView();
			State state = new State(view);
			Controller controller = new Controller(view);
			SmartToolBar toolBar = new SmartToolBar();
			ToolBarHelper.SetUpToolBar(toolBar, Actions(), view, typeof(BaseIconList));
			ToolStripItemCollection items = ((ToolStrip)toolBar).Items;
			Assert.Equal(6, items.Count);
			Assert.IsType<ToolStripSeparator>(items[1]);
			Assert.NotNull(items[0].Image);

			// Each nesting level is clicked in turn: a plain button, a drop-down entry, an entry
			// of the submenu at drop-down index 2, and combo index 1. Each must arrive as its
			// action's Command.
			items[0].PerformClick();
			ToolStripDropDownButton more = (ToolStripDropDownButton)items[3];
			more.DropDownItems[0].PerformClick();
			((ToolStripMenuItem)more.DropDownItems[2]).DropDownItems[0].PerformClick();
			((ToolStripComboBox)items[4]).SelectedIndex = 1;
			Assert.Equal(new object[] { "Add", "Print", "Deep", "ByName" }, controller.Done.ToArray());

			// This changes the controller's answers and then fires the state event. Afterwards Add
			// must be disabled, and Bold, which was checked when the toolbar was built, must be
			// unchecked.
			controller.Disabled = "Add";
			controller.Checked = "";
			state.CurrentItemChanged(toolBar);
			Assert.False(items[0].Enabled);
			Assert.True(items[2].Enabled);
			Assert.False(((ToolStripMenuItem)more.DropDownItems[1]).Checked);
		}

		static ToolStrip OpenPopup()
		{
			// The popup is recognised by its shape: the first visible open form holding exactly
			// one control, a ToolStrip. It returns null if no such form is open.
			foreach (Form form in Application.OpenForms)
				if (form.Visible && form.Controls.Count == 1 && form.Controls[0] is ToolStrip)
					return (ToolStrip)form.Controls[0];
			return null;
		}

		static ToolStripItem Entry(ToolStrip popup, string text)
		{
			foreach (ToolStripItem item in popup.Items)
				if (item.Text == text) return item;
			return null;
		}

		[Fact]
		public void PopupMenuShowsActionsAndRoutesClicks()
		{
			BaseView view = new BaseView();
			Controller controller = new Controller(view);
			// Bold is disabled yet still equals Checked, so the popup must show it checked and
			// greyed out at the same time.
			controller.Disabled = "Bold";
			Action[] actions = new Action[] { new Action("Print", "Печать", BaseIconList.EndsWith), new Action("", "", "", ActionTypes.Empty), new Action("Bold", "Жирный"), Menu("Sub", "Подменю", new Action("Deep", "Глубоко")) };

			new PopupMenuHelper(actions, controller, typeof(BaseIconList)).ShowPopupMenu(new Point(500, 300));
			ToolStrip popup = OpenPopup();
			try
			{
				Assert.Equal(4, popup.Items.Count);
				Assert.IsType<ToolStripSeparator>(popup.Items[1]);
				Assert.True(((ToolStripMenuItem)Entry(popup, "Жирный")).Checked);
				Assert.False(Entry(popup, "Жирный").Enabled);
				Assert.NotNull(Entry(popup, "Печать").Image);
				Entry(popup, "Печать").PerformClick();
				((ToolStripMenuItem)Entry(popup, "Подменю")).DropDownItems[0].PerformClick();
				Assert.Equal(new object[] { "Print", "Deep" }, controller.Done.ToArray());
			}
			finally
			{
				// Closing in finally keeps a failed assertion from leaving a popup open, which the
				// next OpenPopup would find instead of the new one.
				popup.FindForm().Close();
			}

			// свой обработчик щелчка вместо команды контроллера
			ArrayList clicked = new ArrayList();
			// The handler gets the Action back from the item's Tag. With a handler supplied,
			// clicks skip DoCommand, so Done keeps its two earlier entries.
			new PopupMenuHelper(actions, controller, (sender, e) => clicked.Add(((Action)e.Item.Tag).Command)).ShowPopupMenu(new Point(500, 300));
			popup = OpenPopup();
			try
			{
				Entry(popup, "Печать").PerformClick();
				Assert.Equal(new object[] { "Print" }, clicked.ToArray());
				Assert.Equal(2, controller.Done.Count);
			}
			finally
			{
				popup.FindForm().Close();
			}
		}
	}
}
