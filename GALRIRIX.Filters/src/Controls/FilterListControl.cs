/*
 * Shows the standard filters, marked with a leading "*", together with the user filters of the
 * current type in one sorted list, and starts add, clone, change and delete actions on them.
 * DataLoad, raised by the dialog, stores the standard filters and the state, then calls
 * RefreshData, which rebuilds a parallel m_Filters array and selects an entry. Because the list
 * box is sorted, entries are mapped back to m_Filters by name, not by position. Edit actions
 * disable the control and raise FilterListEditEvent; when the conditions editor closes, the list
 * is reloaded with the edited filter selected.
 */
#region Using directives

using System;
using System.ComponentModel;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;

using GALRIRIX.Common;
using GALRIRIX.Filters.UserDefined;
using GALRIRIX.Filters.Interface;
using GALRIRIX.Filters.Controls;

#endregion

namespace GALRIRIX.Filters.Controls
{
	#region ConditionControl
	public class FilterListControl : System.Windows.Forms.UserControl
	{
		#region attributes declaration
		private static string m_NewFilterDefaultName = "Новый фильтр";
		/// <summary>
		/// AddFilterButton_Click refuses a new user filter once the stored count equals this value.
		/// </summary>
		public static int MaxUserFilterCount = 20;

		private System.Windows.Forms.Button AddFilterButton;
		private System.Windows.Forms.Button ChangeFilterButton;
		private System.Windows.Forms.Button CloneFilterButton;
		private System.Windows.Forms.Button DeleteFilterButton;
		private System.Windows.Forms.ListBox listBoxFilters;

		/// <summary>
		/// Holds the standard filters first, then the user filters, in load order; it does not
		/// follow the sorted list box order.
		/// </summary>
		private NamedCustomDBFilter[] m_Filters = null;
		private ArrayList m_StandartFilters = new ArrayList();

		/// <summary>
		/// Set by DataLoad; every property below and RefreshData read it, so nothing may touch the
		/// store before DataLoad runs.
		/// </summary>
		private IUserFilterState UserFilterState;

		// события редактирования, выбора итемов и закрытия окна
		public delegate void FilterListEditEventHandler(object sender, FilterListEditEventArgs ea);
		public event FilterListEditEventHandler FilterListEditEvent;

		public delegate void FilterListSelectEventHandler(object sender, FilterListSelectEventArgs ea);
		public event FilterListSelectEventHandler FilterListSelectEvent;

		public event System.EventHandler LoadFiltersEvent;
		public event System.EventHandler FinalizeViewEvent;

		private System.ComponentModel.Container components = null;

		#endregion

		#region Properties

		private UserFilter UserFilter
		{
			get
			{
				return this.UserFilterState.UserFilterInstance;
			}
		}

		private string UserFilterType
		{
			get
			{
				return this.UserFilterState.UserFilterType;
			}
		}

		private FilterItemsSpecs FilterSpecifications
		{
			get
			{
				return this.UserFilterState.FilterSpecifications;
			}
		}

		/// <summary>
		/// An index into listBoxFilters.Items, not into m_Filters; IsStandartFilter reads it, so
		/// the selection handler updates it first.
		/// </summary>
		internal int CurrentItem
		{
			get
			{
				return this.m_CurrentItem;
			}
			set
			{
				m_CurrentItem = value;
			}
		}
		internal bool IsStandartFilter
		{
			get
			{
				return this.FindInStandartFilters(listBoxFilters.Items[this.CurrentItem].ToString());
			}
		}
		/// <summary>
		/// Strips the "*" marker, which Replace removes from the whole name, then compares the name
		/// with each standard filter; an empty name is never standard.
		/// </summary>
		internal bool FindInStandartFilters(string name)
		{
			if (name != String.Empty)
			{
				if (name[0] == '*')
				{
					name = name.Replace("*", "");
				}
				foreach (NamedCustomDBFilter filter in this.m_StandartFilters)
				{
					if (filter.Name == name)
						return true;
				}
			}
			return false;
		}
		/// <summary>
		/// Write-only hook: each assignment adds another CloseEvent subscription, so it is meant to
		/// be set once.
		/// </summary>
		internal FilterConditionsControl theFilterConditionsControl
		{
			set
			{
				value.CloseEvent += new FilterConditionsControl.CloseEventHandler(this.OnFilterConditionsControlClose);
			}
		}
		/// <summary>
		/// The same write-only pattern for the dialog's load and finalize events; it has to be
		/// assigned before the dialog raises LoadDialogEvent.
		/// </summary>
		internal GALRIRIX.Filters.Dialogs.EditFiltersDialog theEditFilterDialog
		{
			set
			{
				value.LoadDialogEvent += new GALRIRIX.Filters.Dialogs.EditFiltersDialog.EditFiltersDialogLoadEventHandler(this.DataLoad);
				value.FinalizeViewEvent += new EventHandler(OnFinalizeView);
			}
		}

		private int m_CurrentItem = -1;

		/// <summary>
		/// Returns the stored m_Filters entry for the selected list text rather than a copy, or
		/// null when no filters are loaded.
		/// </summary>
		public NamedCustomDBFilter CurrentFilter
		{
			get
			{
				if ((this.m_Filters == null) || (this.m_Filters.Length == 0))
				{
					return null;
				}
				int index = this.FindFilterIndex(this.listBoxFilters.Items[listBoxFilters.SelectedIndex].ToString());
				return this.m_Filters[index];
			}
		}
		#endregion

		public FilterListControl()
		{
			InitializeComponent();
		}

		/// <summary>
		/// When ea.Filters is null, the previously held standard filters are kept; the user filter
		/// state is always replaced.
		/// </summary>
		public void DataLoad(object sender, GALRIRIX.Filters.Dialogs.EditFiltersDialogLoadEventArgs ea)
		{
			if (ea.Filters != null)
			{
				this.m_StandartFilters = new ArrayList();
				foreach (NamedCustomDBFilter f in ea.Filters)
				{
					this.m_StandartFilters.Add(f);
				}
				this.CurrentItem = 0;
			}
			this.UserFilterState = ea.UserFilterState;

			this.RefreshData(String.Empty);
		}
		internal void LoadFilterList(string filtername)
		{
			this.RefreshData(filtername);
			// LoadFiltersEvent is invoked without a null check, so it needs a subscriber before
			// any reload.
			LoadFiltersEvent(this, new EventArgs());
		}
		#region Dispose
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		protected void OnFinalizeView(object sender, System.EventArgs ea)
		{
			if (this.FinalizeViewEvent != null)
				this.FinalizeViewEvent(this, new EventArgs());
		}
		#endregion

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.listBoxFilters = new System.Windows.Forms.ListBox();
			this.AddFilterButton = new System.Windows.Forms.Button();
			this.ChangeFilterButton = new System.Windows.Forms.Button();
			this.DeleteFilterButton = new System.Windows.Forms.Button();
			this.CloneFilterButton = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// listBoxFilters
			// 
			this.listBoxFilters.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
				| System.Windows.Forms.AnchorStyles.Left)
				| System.Windows.Forms.AnchorStyles.Right)));
			this.listBoxFilters.HorizontalScrollbar = true;
			this.listBoxFilters.Location = new System.Drawing.Point(10, 10);
			this.listBoxFilters.Name = "listBoxFilters";
			this.listBoxFilters.Size = new System.Drawing.Size(175, 264);
			this.listBoxFilters.TabIndex = 0;
			this.listBoxFilters.DoubleClick += new System.EventHandler(this.listBoxFilters_DoubleClick);
			this.listBoxFilters.SelectedIndexChanged += new System.EventHandler(this.listBoxFilters_SelectedIndexChanged);
			this.listBoxFilters.KeyDown += new System.Windows.Forms.KeyEventHandler(this.listBoxFilters_KeyDown);
			// 
			// AddFilterButton
			// 
			this.AddFilterButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.AddFilterButton.Location = new System.Drawing.Point(10, 280);
			this.AddFilterButton.Name = "AddFilterButton";
			this.AddFilterButton.Size = new System.Drawing.Size(175, 23);
			this.AddFilterButton.TabIndex = 2;
			this.AddFilterButton.Text = "Добавить";
			this.AddFilterButton.Click += new System.EventHandler(this.AddFilterButton_Click);
			// 
			// ChangeFilterButton
			// 
			this.ChangeFilterButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.ChangeFilterButton.Location = new System.Drawing.Point(10, 335);
			this.ChangeFilterButton.Name = "ChangeFilterButton";
			this.ChangeFilterButton.Size = new System.Drawing.Size(175, 24);
			this.ChangeFilterButton.TabIndex = 3;
			this.ChangeFilterButton.Text = "Изменить";
			this.ChangeFilterButton.Click += new System.EventHandler(this.ChangeFilterButton_Click);
			// 
			// DeleteFilterButton
			// 
			this.DeleteFilterButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.DeleteFilterButton.Location = new System.Drawing.Point(10, 363);
			this.DeleteFilterButton.Name = "DeleteFilterButton";
			this.DeleteFilterButton.Size = new System.Drawing.Size(175, 23);
			this.DeleteFilterButton.TabIndex = 4;
			this.DeleteFilterButton.Text = "Удалить";
			this.DeleteFilterButton.Click += new System.EventHandler(this.DeleteFilterButton_Click);
			// 
			// CloneFilterButton
			// 
			this.CloneFilterButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.CloneFilterButton.Location = new System.Drawing.Point(10, 307);
			this.CloneFilterButton.Name = "CloneFilterButton";
			this.CloneFilterButton.Size = new System.Drawing.Size(175, 23);
			this.CloneFilterButton.TabIndex = 5;
			this.CloneFilterButton.Text = "Клонировать";
			this.CloneFilterButton.Click += new System.EventHandler(this.CloneFilterButton_Click);
			// 
			// FilterListControl
			// 
			this.Controls.Add(this.CloneFilterButton);
			this.Controls.Add(this.DeleteFilterButton);
			this.Controls.Add(this.ChangeFilterButton);
			this.Controls.Add(this.AddFilterButton);
			this.Controls.Add(this.listBoxFilters);
			this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(204)));
			this.Name = "FilterListControl";
			this.Size = new System.Drawing.Size(190, 400);
			this.ResumeLayout(false);

		}
		#endregion

		#region Service methods

		// обнови список фильтров 
		private void RefreshData(string filtername)
		{
			// Rebuilds the list from the store for UserFilterType on every call, so removals and
			// edits made in the store show up.
			this.listBoxFilters.Items.Clear();
			ArrayList alUserFilters = this.UserFilter.GetNamedCustomDBFilters(this.UserFilterType);
			if (alUserFilters != null && this.m_StandartFilters != null && alUserFilters.Count + this.m_StandartFilters.Count > 0)
			{
				// Standard names get a "*" prefix in the list, but m_Filters holds the plain
				// names; FindFilterIndex and FindInStandartFilters strip the prefix again.
				this.m_Filters = new NamedCustomDBFilter[alUserFilters.Count + this.m_StandartFilters.Count];
				int counter = 0;
				for (counter = 0; counter < this.m_StandartFilters.Count; counter++)
				{
					this.m_Filters[counter] = (NamedCustomDBFilter)m_StandartFilters[counter];
					this.listBoxFilters.Items.Add("*" + this.m_Filters[counter].Name);
				}
				foreach (NamedCustomDBFilter fltr in alUserFilters)
				{
					this.m_Filters[counter++] = fltr;
					this.listBoxFilters.Items.Add(fltr.Name);
				}
				// Sorting reorders the items after they are added, which is why list positions
				// cannot index m_Filters.
				listBoxFilters.Sorted = true;
				int index = this.listBoxFilters.Items.IndexOf(filtername);
				// When the index changes, setting SelectedIndex fires SelectedIndexChanged, which
				// raises FilterListSelectEvent itself; the event below is raised again in any
				// case.
				this.listBoxFilters.SelectedIndex = (index == -1) ? 0 : index;
				int filterIndex = this.FindFilterIndex(filtername);
				// Example: after a delete the name is empty, so IndexOf and FindFilterIndex both
				// give -1 and the filter shown in list item 0 is reported; for an edited user
				// filter's name, both lookups succeed.
				if ((index == -1) && (filterIndex == -1)) filterIndex = this.FindFilterIndex(this.listBoxFilters.Items[0].ToString());
				FilterListSelectEvent(this, new FilterListSelectEventArgs(new NamedCustomDBFilter(this.m_Filters[filterIndex]), this.IsStandartFilter));
			}
			else
			{
				// Reached when there are no filters, or the store returns no list for the type; with
				// nothing to act on, change and delete are disabled and a null filter is reported.
				this.ChangeFilterButton.Enabled = false;
				this.DeleteFilterButton.Enabled = false;
				FilterListSelectEvent(this, new FilterListSelectEventArgs(null, false));
			}

		}
		/// <summary>
		/// Null until RefreshData has built m_Filters; the names are the plain ones, without the
		/// "*" marker.
		/// </summary>
		private string[] FilterNames
		{
			get
			{
				string[] names = null;
				if (this.m_Filters != null)
				{
					names = new string[this.m_Filters.Length];
					for (int i = 0; i < this.m_Filters.Length; i++)
					{
						names[i] = this.m_Filters[i].Name;
					}
				}
				return names;
			}
		}
		// генерим имя
		internal string GenerateNewFilterName()
		{
			// Tries m_NewFilterDefaultName followed by " 1", " 2" and so on, restarting the scan
			// from the first name after each clash; with " 1" and " 2" taken, the result ends in "
			// 3".
			string[] names = this.FilterNames;
			int counter = 1;
			string newname = FilterListControl.m_NewFilterDefaultName + " " + counter.ToString();
			if (names != null)
			{
				bool found;
				do 
				{
					found = false;
					for (int i = 0; i < names.Length; i++)
					{
						if (newname.CompareTo(names[i]) == 0)
						{
							counter++;
							newname = FilterListControl.m_NewFilterDefaultName + " " + counter.ToString();
							found = true;
							break;
						}
					}
				} while (found);
			}
			return newname;
		}
		#endregion

		#region Event handlers
		// по клику на кнопку изменить, запускаем режим редактирования фильтра
		private void ChangeFilterButton_Click(object sender, System.EventArgs e)
		{
			NamedCustomDBFilter ff = null;
			// Works on a copy, so the stored filter is untouched while editing; the control stays
			// disabled until OnFilterConditionsControlClose re-enables it.
			ff = new NamedCustomDBFilter(this.CurrentFilter);
			this.Enabled = false;
			FilterListEditEvent(this, new FilterListEditEventArgs(ff, FilterAction.ChangeFilter, UserFilterState));
		}

		// двойной клик по названию фильтра
		private void listBoxFilters_DoubleClick(object sender, System.EventArgs e)
		{
			// Standard filters cannot be changed, so double-clicking one starts a clone instead.
			if( IsStandartFilter )
			{
				CloneFilterButton_Click(sender, e);
			} else
			{
				ChangeFilterButton_Click(sender, e);
			}
		}
		// по клику на кнопку добавить, создаем новый фильтр
		private void AddFilterButton_Click(object sender, System.EventArgs e)
		{
			// Checked against the store's count for this type, so standard filters don't count
			// towards the limit; the list is reloaded after the warning.
			if (this.UserFilter.FilterCount(this.UserFilterType) >= MaxUserFilterCount)
			{
				Alert.Warning(this, "Пользовательских фильтров может быть не больше " +  MaxUserFilterCount
					+ "." + Environment.NewLine + "Удалите несколько из них.");
				this.LoadFilterList(String.Empty);
				return;
			}
			NamedCustomDBFilter ff = null;
			ff = new NamedCustomDBFilter(this.FilterSpecifications, this.GenerateNewFilterName());
			this.Enabled = false;
			FilterListEditEvent(this, new FilterListEditEventArgs(ff, FilterAction.NewFilter, UserFilterState));
		}
		private void DeleteFilterButton_Click(object sender, System.EventArgs e)
		{
			RemoveFilter();
		}
		// реакция на изменение выделения
		private void listBoxFilters_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Must come before IsStandartFilter, which reads CurrentItem.
			CurrentItem = this.listBoxFilters.SelectedIndex;
			if( IsStandartFilter )
			{
				this.DeleteFilterButton.Enabled = false;
				this.ChangeFilterButton.Enabled = false;
			}
			else
			{
				this.DeleteFilterButton.Enabled = true;
				this.ChangeFilterButton.Enabled = true;
			}
			// Unlike RefreshData, this passes the stored instance from m_Filters rather than a new
			// one.
			FilterListSelectEvent(this, new FilterListSelectEventArgs(CurrentFilter, IsStandartFilter));
		}
		/// <summary>
		/// Returns the position in m_Filters, or -1 for an empty or unknown name; m_Filters must be
		/// built before a non-empty name is passed.
		/// </summary>
		private int FindFilterIndex(string name)
		{
			int index = 0;
			if (name != String.Empty)
			{
				if (name[0] == '*')
				{
					name = name.Replace("*", "");
				}
				foreach (NamedCustomDBFilter fltr in this.m_Filters)
				{
					if (fltr.Name == name)
						return index;
					index++;
				}
			}
			return -1;
		}
		private void listBoxFilters_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// Only user filters can be deleted from the keyboard, in line with the Delete button
			// being disabled for standard ones.
			if (e.KeyCode == Keys.Delete)
				if( !IsStandartFilter )
				{
					RemoveFilter();
				}
		}

		private void RemoveFilter()
		{
			if (!Alert.YesNo(this, "Вы действительно хотите удалить " + CurrentFilter.Name))
			{
				return;
			}
			// Removes the filter by name from the store for the current type; the store is
			// serialized only when the dialog closes.
			this.UserFilter.RemoveFilter(UserFilterType, CurrentFilter.Name);
			// After a deletion the first list entry is selected, since RefreshData gets an empty
			// name.
			this.CurrentItem = 0;
			this.RefreshData(String.Empty);
		}
		public void OnFilterConditionsControlClose(object sender, CloseFilterConditionEventArgs ea)
		{
			this.Enabled = true;
			// Reselects the filter named by the conditions editor, such as the one just saved.
			this.LoadFilterList(ea.FilterName); 
		}

		private void CloneFilterButton_Click(object sender, System.EventArgs e)
		{
			NamedCustomDBFilter ff = null;
			ff = new NamedCustomDBFilter(this.FilterSpecifications, this.GenerateNewFilterName());
			// The field filter elements are copied too, as for a change, since the value editors
			// write into the elements they are given; this gives an editable copy of a standard
			// filter as well.
			ff.FieldFilters = new NamedCustomDBFilter(this.CurrentFilter).FieldFilters;
			this.Enabled = false;
			FilterListEditEvent(this, new FilterListEditEventArgs(ff, FilterAction.CloneFilter, UserFilterState));
		}
		#endregion
	}
	#endregion

	#region Event args classes

	/// <summary>
	/// Filter is null when no filter list could be built; IsStandart tells the receiver whether the
	/// selection is a standard filter.
	/// </summary>
	public class FilterListSelectEventArgs : System.EventArgs
	{
		public NamedCustomDBFilter Filter;
		public bool IsStandart;
		public FilterListSelectEventArgs(NamedCustomDBFilter filter, bool isstandart)
		{
			this.Filter = filter;
			this.IsStandart = isstandart;
		}
	}

	/// <summary>
	/// Carries the working copy, the action that produced it and the user filter state.
	/// </summary>
	public class FilterListEditEventArgs : System.EventArgs
	{
		public NamedCustomDBFilter Filter;
		public FilterAction Action;
		public IUserFilterState UserFilterState;
		public FilterListEditEventArgs(NamedCustomDBFilter filter, FilterAction action, IUserFilterState state)
		{
			this.Filter = filter;
			this.Action = action;
			this.UserFilterState = state;
		}
	}
	#endregion
}
