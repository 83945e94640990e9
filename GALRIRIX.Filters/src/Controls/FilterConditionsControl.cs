/*
 * Edits the filter that FilterListControl hands over with its FilterListEditEvent: the filter's name
 * and its conditions, each added, changed or deleted through FilterConditionDialog. Save stores the
 * filter in the user filters (AddFilter for a new or cloned filter, ChangeFilter for a changed one)
 * under a name no other filter of the type holds; Save and Cancel hide the control and raise
 * CloseEvent with the name to select in the list.
 */
using System;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

using GALRIRIX.Common;
using GALRIRIX.Filters.Dialogs;
using GALRIRIX.Filters.Interface;
using GALRIRIX.Filters.UserDefined;

namespace GALRIRIX.Filters.Controls
{
	/// <summary>
	/// Редактор названия и условий фильтра
	/// </summary>
	public class FilterConditionsControl : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// CloseEvent is raised by CloseEditor after both Save and Cancel, carrying the name the
		/// list should select.
		/// </summary>
		public delegate void CloseEventHandler(object sender, CloseFilterConditionEventArgs ea);
		public event CloseEventHandler CloseEvent;

		private System.Windows.Forms.Label labelFilterName;
		private System.Windows.Forms.TextBox textFilterName;
		private System.Windows.Forms.Label labelConditions;
		private System.Windows.Forms.ListBox listBoxConditions;
		private System.Windows.Forms.Button buttonAddCondition;
		private System.Windows.Forms.Button buttonChangeCondition;
		private System.Windows.Forms.Button buttonDeleteCondition;
		private System.Windows.Forms.Button buttonSave;
		private System.Windows.Forms.Button buttonCancel;
		private System.ComponentModel.Container components = null;

		private FilterListControl m_FilterListControl;
		private NamedCustomDBFilter m_Filter;
		/// <summary>
		/// Chooses in buttonSave_Click between ChangeFilter, which replaces the entry stored under
		/// m_OldName, and AddFilter.
		/// </summary>
		private FilterAction m_Action;
		private IUserFilterState m_UserFilterState;
		// имя фильтра до редактирования
		private string m_OldName;
		private object m_Home;

		public FilterConditionsControl()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Передается в диалог условия и далее в редакторы значений
		/// </summary>
		public object Home
		{
			set { m_Home = value; }
		}

		internal FilterListControl theFilterListControl
		{
			set
			{
				m_FilterListControl = value;
				// From here on, each edit request from the list reaches OnFilterListEdit, which
				// loads the filter and shows this control.
				m_FilterListControl.FilterListEditEvent += new FilterListControl.FilterListEditEventHandler(OnFilterListEdit);
			}
		}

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

		// начало редактирования фильтра
		public void OnFilterListEdit(object sender, FilterListEditEventArgs ea)
		{
			m_Filter = ea.Filter;
			m_Action = ea.Action;
			m_UserFilterState = ea.UserFilterState;
			// The name from before editing lets Cancel reselect the filter and lets ChangeFilter
			// find the stored entry even after a rename.
			m_OldName = ea.Filter.Name;
			textFilterName.Text = m_Filter.Name;
			// Selects the first condition; with no conditions, Math.Min yields -1 and nothing is
			// selected.
			RefreshConditions(0);
			this.Visible = true;
		}

		// обнови список условий
		private void RefreshConditions(int selected)
		{
			listBoxConditions.Items.Clear();
			foreach (IFilterItem item in m_Filter.FieldFilters)
			{
				StringBuilder text = new StringBuilder(item.Title).Append(" ");
				item.PrepareDescription(text);
				listBoxConditions.Items.Add(text.ToString());
			}
			// Clamps the selection to the last item: with 3 conditions, deleting index 2 calls
			// RefreshConditions(2), which selects index 1. An empty list gives -1, which clears
			// the selection.
			listBoxConditions.SelectedIndex = Math.Min(selected, listBoxConditions.Items.Count - 1);
			// Change and Delete are enabled only while at least one condition exists.
			buttonChangeCondition.Enabled = buttonDeleteCondition.Enabled = listBoxConditions.Items.Count > 0;
		}

		// добавление (index = -1) или изменение условия в диалоге
		private void EditCondition(int index)
		{
			FilterConditionDialog dialog = new FilterConditionDialog(m_Filter, index, m_Home, true);
			// A cancelled dialog, or one that returns no item, leaves the filter unchanged; the
			// dialog is disposed in both cases.
			if (dialog.ShowDialog(this) == DialogResult.OK && dialog.CurrentFilterItem != null)
			{
				// Add returns the new item's index, so the refreshed list selects the condition
				// just added.
				if (index < 0)
					index = m_Filter.FieldFilters.Add(dialog.CurrentFilterItem);
				else
					m_Filter.FieldFilters[index] = dialog.CurrentFilterItem;
				RefreshConditions(index);
			}
			dialog.Dispose();
		}

		private void buttonAddCondition_Click(object sender, System.EventArgs e)
		{
			EditCondition(-1);
		}

		private void buttonChangeCondition_Click(object sender, System.EventArgs e)
		{
			if (listBoxConditions.SelectedIndex >= 0)
				EditCondition(listBoxConditions.SelectedIndex);
		}

		private void buttonDeleteCondition_Click(object sender, System.EventArgs e)
		{
			int index = listBoxConditions.SelectedIndex;
			if (index < 0)
				return;
			m_Filter.FieldFilters.RemoveAt(index);
			RefreshConditions(index);
		}

		private void buttonSave_Click(object sender, System.EventArgs e)
		{
			UserFilter userFilter = m_UserFilterState.UserFilterInstance;
			string type = m_UserFilterState.UserFilterType;
			// Surrounding spaces are dropped before both the empty check and the name comparisons.
			string name = textFilterName.Text.Trim();
			if (name.Length == 0)
			{
				Alert.Warning(this, "Введите название фильтра.");
				return;
			}
			// название не должно совпадать с другим фильтром таблицы
			bool renamed = m_Action != FilterAction.ChangeFilter || name != m_OldName;
			// The standard-filter check always runs. The user-filter check is skipped only when an
			// existing filter keeps its own name, because that name would otherwise clash with
			// itself.
			if (m_FilterListControl.FindInStandartFilters(name) || (renamed && !userFilter.CheckFilterName(type, name)))
			{
				Alert.Warning(this, "Фильтр с названием \"" + name + "\" уже есть.");
				return;
			}
			// The name is assigned only after both checks pass, so a rejected save leaves the
			// filter's name as it was.
			m_Filter.Name = name;
			if (m_Action == FilterAction.ChangeFilter)
				userFilter.ChangeFilter(type, m_OldName, m_Filter);
			else
				userFilter.AddFilter(type, m_Filter);
			CloseEditor(name);
		}

		private void buttonCancel_Click(object sender, System.EventArgs e)
		{
			// Reports the name from before editing, so the list reselects the original entry.
			CloseEditor(m_OldName);
		}

		private void CloseEditor(string filtername)
		{
			// The control hides first, and CloseEvent is raised only if a handler is attached.
			this.Visible = false;
			if (CloseEvent != null)
				CloseEvent(this, new CloseFilterConditionEventArgs(filtername));
		}

		#region Component Designer generated code
		private void InitializeComponent()
		{
			this.labelFilterName = new System.Windows.Forms.Label();
			this.textFilterName = new System.Windows.Forms.TextBox();
			this.labelConditions = new System.Windows.Forms.Label();
			this.listBoxConditions = new System.Windows.Forms.ListBox();
			this.buttonAddCondition = new System.Windows.Forms.Button();
			this.buttonChangeCondition = new System.Windows.Forms.Button();
			this.buttonDeleteCondition = new System.Windows.Forms.Button();
			this.buttonSave = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// labelFilterName
			// 
			this.labelFilterName.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(204)));
			this.labelFilterName.Location = new System.Drawing.Point(10, 10);
			this.labelFilterName.Name = "labelFilterName";
			this.labelFilterName.Size = new System.Drawing.Size(150, 20);
			this.labelFilterName.Text = "Название фильтра:";
			// 
			// textFilterName
			// 
			this.textFilterName.Location = new System.Drawing.Point(10, 33);
			this.textFilterName.MaxLength = 255;
			this.textFilterName.Name = "textFilterName";
			this.textFilterName.Size = new System.Drawing.Size(480, 21);
			this.textFilterName.TabIndex = 0;
			// 
			// labelConditions
			// 
			this.labelConditions.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(204)));
			this.labelConditions.Location = new System.Drawing.Point(10, 63);
			this.labelConditions.Name = "labelConditions";
			this.labelConditions.Size = new System.Drawing.Size(150, 20);
			this.labelConditions.Text = "Условия фильтра:";
			// 
			// listBoxConditions
			// 
			this.listBoxConditions.HorizontalScrollbar = true;
			this.listBoxConditions.Location = new System.Drawing.Point(10, 86);
			this.listBoxConditions.Name = "listBoxConditions";
			this.listBoxConditions.Size = new System.Drawing.Size(480, 199);
			this.listBoxConditions.TabIndex = 1;
			// 
			// buttonAddCondition
			// 
			this.buttonAddCondition.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.buttonAddCondition.Location = new System.Drawing.Point(10, 296);
			this.buttonAddCondition.Name = "buttonAddCondition";
			this.buttonAddCondition.Size = new System.Drawing.Size(155, 24);
			this.buttonAddCondition.TabIndex = 2;
			this.buttonAddCondition.Text = "Добавить условие";
			this.buttonAddCondition.Click += new System.EventHandler(this.buttonAddCondition_Click);
			// 
			// buttonChangeCondition
			// 
			this.buttonChangeCondition.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.buttonChangeCondition.Location = new System.Drawing.Point(172, 296);
			this.buttonChangeCondition.Name = "buttonChangeCondition";
			this.buttonChangeCondition.Size = new System.Drawing.Size(155, 24);
			this.buttonChangeCondition.TabIndex = 3;
			this.buttonChangeCondition.Text = "Изменить условие";
			this.buttonChangeCondition.Click += new System.EventHandler(this.buttonChangeCondition_Click);
			// 
			// buttonDeleteCondition
			// 
			this.buttonDeleteCondition.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.buttonDeleteCondition.Location = new System.Drawing.Point(335, 296);
			this.buttonDeleteCondition.Name = "buttonDeleteCondition";
			this.buttonDeleteCondition.Size = new System.Drawing.Size(155, 24);
			this.buttonDeleteCondition.TabIndex = 4;
			this.buttonDeleteCondition.Text = "Удалить условие";
			this.buttonDeleteCondition.Click += new System.EventHandler(this.buttonDeleteCondition_Click);
			// 
			// buttonSave
			// 
			this.buttonSave.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.buttonSave.Location = new System.Drawing.Point(305, 330);
			this.buttonSave.Name = "buttonSave";
			this.buttonSave.Size = new System.Drawing.Size(184, 24);
			this.buttonSave.TabIndex = 5;
			this.buttonSave.Text = "Сохранить";
			this.buttonSave.Click += new System.EventHandler(this.buttonSave_Click);
			// 
			// buttonCancel
			// 
			this.buttonCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.buttonCancel.Location = new System.Drawing.Point(305, 362);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(184, 24);
			this.buttonCancel.TabIndex = 6;
			this.buttonCancel.Text = "Отменить";
			this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
			// 
			// FilterConditionsControl
			// 
			this.Controls.Add(this.labelFilterName);
			this.Controls.Add(this.textFilterName);
			this.Controls.Add(this.labelConditions);
			this.Controls.Add(this.listBoxConditions);
			this.Controls.Add(this.buttonAddCondition);
			this.Controls.Add(this.buttonChangeCondition);
			this.Controls.Add(this.buttonDeleteCondition);
			this.Controls.Add(this.buttonSave);
			this.Controls.Add(this.buttonCancel);
			this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(204)));
			this.Name = "FilterConditionsControl";
			this.Size = new System.Drawing.Size(500, 400);
			this.ResumeLayout(false);

		}
		#endregion
	}

	/// <summary>
	/// Действие, которым открыт редактор фильтра
	/// </summary>
	public enum FilterAction
	{
		/// <summary>
		/// NewFilter and CloneFilter both save through AddFilter. Only ChangeFilter replaces a
		/// stored filter and allows the filter to keep its old name.
		/// </summary>
		NewFilter,
		ChangeFilter,
		CloneFilter
	}

	/// <summary>
	/// Имя фильтра, который выделить в списке после закрытия редактора
	/// </summary>
	public class CloseFilterConditionEventArgs : System.EventArgs
	{
		public string FilterName;
		public CloseFilterConditionEventArgs(string filtername)
		{
			this.FilterName = filtername;
		}
	}
}
