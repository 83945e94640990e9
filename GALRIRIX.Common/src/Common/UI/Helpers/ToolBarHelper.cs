/*
 * Builds a SmartUI toolbar from an array of Action descriptors and keeps the items' Enabled and
 * Checked states in step with the view's controller. SetUpToolBar stores the view in the toolbar's
 * Tag, makes one item per action and subscribes to the view state's StateChanged event. Each item
 * keeps its Action in Tag. ToolClick reads that Tag and the toolbar's view to run the command.
 * When the state raises "CurrentItemChanged_ToolBar", the ChangeEnabledAndChecket overloads walk
 * the item tree and ask the controller about each command.
 */
using System;
using Xceed.SmartUI;
using Xceed.SmartUI.Controls.MenuBar;
using Xceed.SmartUI.Controls.ToolBar;
using GALRIRIX.Common.UI.Base;
using Action = GALRIRIX.Common.UI.Base.Action;

namespace GALRIRIX.Common.UI.Helpers
{
    public class ToolBarHelper
    {
        /// <summary>
        /// Every member is static, so the private constructor keeps instances from being made.
        /// </summary>
        private ToolBarHelper()
        { 
        }
        /// <summary>
        /// Инициализация тулбара
        /// </summary>
        /// <param name="toolBar"></param>
        /// <param name="actions"></param>
        /// <param name="view"></param>
        /// <param name="imageResurces"></param>
        public static void SetUpToolBar(SmartToolBar toolBar, Action[] actions, IView view, Type imageResurces)
        {
            // ToolClick finds the controller through this Tag, so a toolbar whose Tag is not an
            // IView ignores clicks.
            toolBar.Tag = view;
            // The cast requires view.State to be a BaseState. The subscription is what later
            // refreshes the item states.
            ((BaseState)view.State).StateChanged += state_StateChanged;
            
            foreach (Action action in actions)
            {
                // An action type with no case below leaves item null, and that action is skipped.
                SmartItem item = null;
                switch (action.ActionType)
                {
                    case ActionTypes.Empty:
                        item = new SeparatorTool();
                        // Separators also carry their Action in Tag, so the refresh pass sets
                        // their Enabled from the action's Command as well.
                        item.Tag = action;
                        break;
                    case ActionTypes.Default:
                        item = new Tool();
                        item.Tag = action;
                        // Key holds the command string. Tag holds the whole Action, so ToolClick
                        // and the refresh pass can read Command and ActionType.
                        item.Key = action.Command;
                        item.ToolTipText = action.Title;
                        item.Image = ImageHelper.LoadImageFromResurce(imageResurces, action.ImageName);
                        item.Click += ToolClick;
                        break;
                    case ActionTypes.Checked:

                        item = new CheckTool();
                        item.Tag = action;
                        item.Key = action.Command;
                        item.ToolTipText = action.Title;
                        item.Image = ImageHelper.LoadImageFromResurce(imageResurces, action.ImageName);
                        item.Click += ToolClick;
                        break;
                    case ActionTypes.Menu:
                        item = new MenuTool();
                        item.Tag = action;
                        item.Key = action.Command;
                        item.ToolTipText = action.Title;
                        item.Image = ImageHelper.LoadImageFromResurce(imageResurces, action.ImageName);
                        item.Click += ToolClick;
                        // The sub-actions become the menu's entries, nested to any depth through
                        // SetUpMenu's recursion.
                        SetUpMenu(item, action.PrSubAction, imageResurces);
                        break;
                    case ActionTypes.TextBox:
                        item = new TextBoxTool();
                        item.Tag = action;
                        item.Key = action.Command;
                        item.Text = action.Title;
                        item.Image = ImageHelper.LoadImageFromResurce(imageResurces, action.ImageName);
                        item.Click += ToolClick;
                        break;
                    case ActionTypes.ComboBox:
                        item = new ComboBoxTool();
                        item.Tag = action;
                        item.Key = action.Command;
                        item.Text = action.Title;
                        item.Image = ImageHelper.LoadImageFromResurce(imageResurces, action.ImageName);
                        item.FitWidthToLayout = true;
                        item.FitHeightToLayout = true;
                        item.Click += ToolClick;
                        // Only sub-actions of type Default become combo entries.
                        SetUpComboBox(item, action.PrSubAction);
                        break;
                }
                if (item != null)
                {
                    toolBar.Items.Add(item);
                }
            }
        }
        /// <summary>
        /// Нажатие на кнопку
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        static void ToolClick(object sender, SmartItemClickEventArgs e)
        {
            // Nested menu and combo entries use this same handler, so it relies on
            // ParentSmartControl leading back to the toolbar set up above.
            IView view = e.Item.ParentSmartControl.Tag as IView;
            if (view == null)
            {
                return;
            }
            // The cast assumes every clickable item was built here with an Action in Tag.
            view.Controller.DoCommand(((Action)e.Item.Tag).Command);
        }
        /// <summary>
        /// Изменилось состояние приложения
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        static void state_StateChanged(object sender, StateChangedEventArgs e)
        {
            // The same event carries other keys. Only this key triggers a refresh, and its Args
            // must be the toolbar.
            if (e.Key != "CurrentItemChanged_ToolBar")
            {
                return;
            }
            IState state = sender as IState;
            SmartToolBar toolbar = e.Args as SmartToolBar;

            // The view comes from the state that raised the event, not from the toolbar's Tag.
            ChangeEnabledAndChecket(toolbar, state.View);
        }
        /// <summary>
        /// Обновление состояний Cheked и Enabled для ToolBar 
        /// </summary>
        public static void ChangeEnabledAndChecket(SmartToolBar toolBar, IView view)
        {
            // Nested entries are set by the item overload.
            foreach (SmartItem titem in toolBar.Items)
            {
                if (titem.Tag is Action)
                {
                    titem.Enabled = view.Controller.EnabledCommand((titem.Tag as Action).Command);
                    // SetUpToolBar builds top-level Checked actions as CheckTool.
                    if ((titem.Tag as Action).ActionType == ActionTypes.Checked)
                    {
                        ((titem as CheckTool)).Checked = view.Controller.CheckedCommand((titem.Tag as Action).Command);
                    }
                }
                if (titem.Items.Count > 0)
                {
                    ChangeEnabledAndChecket(titem, view);
                }

            }
        }
        /// <summary>
        /// Обновление состояний Cheked и Enabled для Item
        /// </summary>
        public static void ChangeEnabledAndChecket(SmartItem item, IView view)
        {
            foreach (SmartItem titem in item.Items)
            {
                if (titem.Tag is Action)
                {
                    titem.Enabled = view.Controller.EnabledCommand((titem.Tag as Action).Command);
                    // SetUpMenu always builds nested Checked actions as CheckMenuItem, which is
                    // what makes this cast hold.
                    if ((titem.Tag as Action).ActionType == ActionTypes.Checked)
                    {
                        ((titem as CheckMenuItem)).Checked = view.Controller.CheckedCommand((titem.Tag as Action).Command);
                    }
                }
                if (titem.Items.Count > 0)
                {
                    // Recursion reaches any depth. For example, in toolbar → MenuTool →
                    // PopupMenuItem → CheckMenuItem, each entry gets Enabled from EnabledCommand,
                    // and the last one also gets Checked.
                    ChangeEnabledAndChecket(titem, view);
                }

            }
        }
        #region SetUp Menu

        /// <summary>
        /// Works like SetUpToolBar for menu entries, with the same Tag and Click wiring. It passes
        /// the title to the item constructor, sets no Key, and skips TextBox and ComboBox actions.
        /// </summary>
        static void SetUpMenu(SmartItem item,  Action[] actions, Type imageResurces)
        {
            foreach (Action action in actions)
            {
                SmartItem titem = null;
                switch (action.ActionType)
                {
                    case ActionTypes.Empty:
                        titem = new SeparatorMenuItem();
                        titem.Tag = action;
                        break;
                    case ActionTypes.Default:
                        titem = new MenuItem(action.Title);
                        titem.Tag = action;
                        titem.ToolTipText = action.Title;
                        titem.Image = ImageHelper.LoadImageFromResurce(imageResurces, action.ImageName);
                        titem.Click += ToolClick;
                        break;
                    case ActionTypes.Checked:

                        titem = new CheckMenuItem(action.Title);
                        titem.Tag = action;
                        titem.ToolTipText = action.Title;
                        titem.Image = ImageHelper.LoadImageFromResurce(imageResurces, action.ImageName);
                        titem.Click += ToolClick;
                        break;
                    case ActionTypes.Menu:
                        titem = new PopupMenuItem(action.Title);
                        titem.Tag = action;
                        titem.ToolTipText = action.Title;
                        titem.Image = ImageHelper.LoadImageFromResurce(imageResurces, action.ImageName);
                        titem.Click += ToolClick;
                        SetUpMenu(titem, action.PrSubAction, imageResurces);
                        break;
                }
                if (titem != null)
                {
                    item.Items.Add(titem);
                }
            }
        }
        /// <summary>
        /// Builds combo entries from Default actions only. Images are not loaded for them.
        /// </summary>
        static void SetUpComboBox(SmartItem item, Action[] actions)
        {
            foreach (Action action in actions)
            {
                SmartItem titem = null;
                switch (action.ActionType)
                {
                    case ActionTypes.Default:
                        titem = new ComboBoxItem(action.Title);
                        titem.Tag = action;
                        titem.Key = action.Command;
                        titem.ToolTipText = action.Title;
                        titem.Click += ToolClick;
                        break;
                }
                if (titem != null)
                {
                    item.Items.Add(titem);
                }
            }
        }
        #endregion
    }
}
