/*
 * Builds and opens a context menu from a tree of Action objects. It asks the IController for each
 * command's checked and enabled state and sends clicks back to it. ShowPopupMenu fills a root
 * PopupMenuItem recursively through _PopulateMenuItem, hosts it on a new SmartMenuBar placed
 * relative to a point, and opens its drop-down. Leaf items get either the handler given by the
 * caller or menuItem_Click, which runs the item's command under a wait cursor. Icons are loaded
 * from the resource type passed in; with the handler constructor no icons are loaded.
 */
using System;
using System.Collections.Generic;
using Xceed.SmartUI.Controls.MenuBar;
using GALRIRIX.Common.UI.Base;
using Action = GALRIRIX.Common.UI.Base.Action;

namespace GALRIRIX.Common.UI.Helpers
{
    public class PopupMenuHelper
    {
        private Action[] actions;

        private IController controller;

        private Type imageResurce;

        private Xceed.SmartUI.SmartItemClickEventHandler handler = null;

        public PopupMenuHelper(Action[] actions, IController controller, Type imageResurce)
        {
            this.controller = controller;
            this.actions = actions;
            this.imageResurce = imageResurce;
        }

        public PopupMenuHelper(Action[] actions, IController controller, Xceed.SmartUI.SmartItemClickEventHandler handler)
        {
            this.handler = handler;
            this.controller = controller;
            this.actions = actions;
        }

        private void _PopulateMenuItem(MenuItem dropDownMenu, System.Collections.IEnumerable actions)
        {
            foreach (Action action in actions)
            {
                MenuItem smartItem = null;

                // Separators get no tag, click handler or image.
                if (action.ActionType == ActionTypes.Empty)
                {
                    smartItem = new SeparatorMenuItem();
                }
                else
                {
                    // Leaves become clickable items. Actions with sub-actions become nested popups
                    // filled by recursion; these get no Tag or click handler, and their enabled
                    // state is not queried.
                    if (action.SubActions.Count == 0)
                    {
                        // The checked state is read once, when the menu is built, and is not kept
                        // in sync afterwards.
                        if (this.controller.CheckedCommand(action.Command))
                        {
                            smartItem = new CheckMenuItem(action.Title);
                            (smartItem as CheckMenuItem).Checked = true;
                        }
                        else
                            smartItem = new MenuItem(action.Title);
                        // Tag holds the Action so that menuItem_Click can get its Command back.
                        smartItem.Tag = action;
                        smartItem.Enabled = this.controller.EnabledCommand(action.Command);
                        // A supplied handler replaces menuItem_Click completely, so this class
                        // then never calls DoCommand itself.
                        smartItem.Click += (this.handler != null) ? this.handler : new Xceed.SmartUI.SmartItemClickEventHandler(menuItem_Click);
                    }
                    else
                    {
                        smartItem = new PopupMenuItem(action.Title);
                        _PopulateMenuItem(smartItem, action.SubActions);
                    }

                    // An image is looked up for submenus and leaves alike. A null result, or no
                    // resource type, leaves the item without an icon.
                    System.Drawing.Image image = this.imageResurce == null ? null : ImageHelper.LoadImageFromResurce(this.imageResurce, action.ImageName);

                    if (image != null)
                    {
                        smartItem.Image = image;
                    }
                }
                dropDownMenu.Items.Add(smartItem);
            }
        }

        public void ShowPopupMenu(System.Drawing.Point point)
        {
            // Without actions, no menu is built or shown.
            if (this.actions == null)
            {
                return;
            }

            PopupMenuItem dropDownMenu = new PopupMenuItem();

            _PopulateMenuItem(dropDownMenu, actions);

            Xceed.SmartUI.Controls.MenuBar.SmartMenuBar menubar = new Xceed.SmartUI.Controls.MenuBar.SmartMenuBar();
            menubar.UIStyle = Xceed.SmartUI.UIStyle.UIStyle.Office2007;
            menubar.Items.Add(dropDownMenu);

            // The bar is undocked so that the Location set below takes effect instead of being
            // overridden by docking.
            menubar.Dock = System.Windows.Forms.DockStyle.None;

            // Moves the point up and left by the root item's size, the bar's item margin and 3
            // pixels. For example, a 40×20 item with margins of 2 at point (500,300) places the
            // bar at (455,275).
            point.Offset(-dropDownMenu.Bounds.Width - menubar.Items.Margins.Left - 3, -dropDownMenu.Bounds.Height - menubar.Items.Margins.Top - 3);
            
            menubar.Location = point;

            if (dropDownMenu.HasDropDown)
                dropDownMenu.OpenDropDown();
        }

        public void ShowPopupMenu()
        {
            // Opens the menu at the current screen position of the mouse cursor.
            ShowPopupMenu(System.Windows.Forms.Cursor.Position);
        }

        private void menuItem_Click(object sender, Xceed.SmartUI.SmartItemClickEventArgs e)
        {
            // The wait cursor is restored in finally even if DoCommand throws.
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

            try
            {
                MenuItem smartItem = sender as MenuItem;

                // Senders that are not a MenuItem are ignored. The Tag is cast to the Action
                // stored by _PopulateMenuItem.
                if (smartItem != null)
                    this.controller.DoCommand(((Action)smartItem.Tag).Command);
            }
            finally
            {
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
            }
        }        
    }
}
