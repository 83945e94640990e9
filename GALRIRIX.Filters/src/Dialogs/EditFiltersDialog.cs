/*
 * Hosts a modal editor that places a filter list, a description pane and a conditions editor side
 * by side, fed by an EditFiltersDialogArguments bundle. The constructor builds the controls, then
 * DataLoad wires their events together and raises LoadDialogEvent, which the list control answers
 * by loading the standard and user filters. While a filter is being edited, the Apply and Cancel
 * buttons are hidden, and they return when the conditions editor closes. Apply copies the list's
 * current filter and returns OK. On close, the view is finalized and the user filters are
 * serialized.
 */
#region Using directives

using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

using GALRIRIX.Filters.UserDefined;
using GALRIRIX.Filters.Interface;
using GALRIRIX.Filters.Controls;

#endregion

namespace GALRIRIX.Filters.Dialogs
{
	public class EditFiltersDialog : System.Windows.Forms.Form
	{

		/// <summary>
		/// Carries the standard filters and the user filter state to the list control, which
		/// subscribes through its theEditFilterDialog setter.
		/// </summary>
		public delegate void EditFiltersDialogLoadEventHandler(object sender, EditFiltersDialogLoadEventArgs ea);
		public event EditFiltersDialogLoadEventHandler LoadDialogEvent;

		public event System.EventHandler FinalizeViewEvent;

		#region attributes declaration

		private GALRIRIX.Filters.Controls.FilterListControl m_FilterListControl;
		private GALRIRIX.Filters.Controls.FilterDescriptionControl m_FilterDescriptionControl;
		private GALRIRIX.Filters.Controls.FilterConditionsControl m_FilterConditionsControl;
		private System.Windows.Forms.Button buttonApply;
		private System.Windows.Forms.Button buttonCancel;

		/// <summary>
		/// Set only by Apply; the public CurrentFilter hands out a new NamedCustomDBFilter built
		/// from it, so callers get their own object.
		/// </summary>
		private GALRIRIX.Filters.Interface.NamedCustomDBFilter m_CurrentFilter;
		public GALRIRIX.Filters.Interface.NamedCustomDBFilter CurrentFilter
		{
			get
			{
				return new NamedCustomDBFilter(this.m_CurrentFilter);
			}
		}

		#endregion

		#region Data loading and saving
		public void DataLoad()
		{
			this.Text = "Редактор пользовательских фильтров";
			this.m_FilterDescriptionControl.theFilterListControl = this.m_FilterListControl;
			this.m_FilterDescriptionControl.Enabled = true;
			this.m_FilterListControl.theFilterConditionsControl = m_FilterConditionsControl;
			// The list control subscribes to LoadDialogEvent and FinalizeViewEvent here, and this
			// must happen before LoadDialogEvent is raised below, since both events are invoked
			// without a null check.
			this.m_FilterListControl.theEditFilterDialog = this;
			this.m_FilterListControl.FilterListEditEvent += new GALRIRIX.Filters.Controls.FilterListControl.FilterListEditEventHandler(this.OnEditFilter);
			// The conditions editor and the description pane share the location (190, 0), so the
			// editor starts hidden and the description shows.
			this.m_FilterConditionsControl.Visible = false;
			this.m_FilterConditionsControl.theFilterListControl = this.m_FilterListControl;
			this.m_FilterConditionsControl.Home = Arguments.Home;
			this.m_FilterConditionsControl.CloseEvent +=new GALRIRIX.Filters.Controls.FilterConditionsControl.CloseEventHandler(OnFilterConditionsClose);
			
			// Sized to hold the list and the conditions editor side by side: with the designer
			// sizes, 190 + 500 by 400 gives a 690 by 400 client area.
			this.ClientSize = new Size(m_FilterListControl.Size.Width + m_FilterConditionsControl.Size.Width, m_FilterListControl.Size.Height);
			
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			// Raised from inside the constructor, so only the subscriptions made above receive it;
			// the list control loads its filters here.
			this.LoadDialogEvent(this, new EditFiltersDialogLoadEventArgs(this.Filters, this.UserFilterState));
		}
		#endregion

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
		#endregion

		#region Windows Forms Designer generated code
		private System.ComponentModel.Container components = null;

		#endregion

		#region Properties

		private ICollection Filters
		{
			get
			{
				return this.Arguments.Filters;
			}
		}

		private int StandartFilterCount
		{
			get
			{
				return this.Arguments.StandartFilterCount;
			}
		}

		private IUserFilterState UserFilterState
		{
			get
			{
				return this.Arguments.UserFilterState;
			}
		}

		/// <summary>
		/// Set in the constructor before DataLoad, which reads it through the properties above.
		/// </summary>
		private EditFiltersDialogArguments Arguments;


		private UserFilter UserFilter
		{
			get
			{
				return this.UserFilterState.UserFilterInstance;
			}
		}

		#endregion
		#region Constructors & destructor
		public EditFiltersDialog(EditFiltersDialogArguments args)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			this.Arguments = args;
			this.DataLoad();
		}
		#endregion

		private void InitializeComponent()
		{
            this.m_FilterListControl = new GALRIRIX.Filters.Controls.FilterListControl();
            this.buttonApply = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.m_FilterConditionsControl = new GALRIRIX.Filters.Controls.FilterConditionsControl();
            this.m_FilterDescriptionControl = new GALRIRIX.Filters.Controls.FilterDescriptionControl();
            this.SuspendLayout();
            // 
            // m_FilterListControl
            // 
            this.m_FilterListControl.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.m_FilterListControl.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(204)));
            this.m_FilterListControl.Location = new System.Drawing.Point(0, 0);
            this.m_FilterListControl.Name = "m_FilterListControl";
            this.m_FilterListControl.Size = new System.Drawing.Size(190, 400);
            this.m_FilterListControl.TabIndex = 0;
            // 
            // buttonApply
            // 
            this.buttonApply.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.buttonApply.Location = new System.Drawing.Point(495, 330);
            this.buttonApply.Name = "buttonApply";
            this.buttonApply.Size = new System.Drawing.Size(184, 24);
            this.buttonApply.TabIndex = 7;
            this.buttonApply.Text = "Применить";
            this.buttonApply.Click += new System.EventHandler(this.buttonApply_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.buttonCancel.Location = new System.Drawing.Point(495, 362);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(184, 24);
            this.buttonCancel.TabIndex = 8;
            this.buttonCancel.Text = "Отменить";
            // 
            // m_FilterConditionsControl
            // 
            this.m_FilterConditionsControl.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(204)));
            this.m_FilterConditionsControl.Location = new System.Drawing.Point(190, 0);
            this.m_FilterConditionsControl.Name = "m_FilterConditionsControl";
            this.m_FilterConditionsControl.Size = new System.Drawing.Size(500, 400);
            this.m_FilterConditionsControl.TabIndex = 6;
            // 
            // m_FilterDescriptionControl
            // 
            this.m_FilterDescriptionControl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_FilterDescriptionControl.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(204)));
            this.m_FilterDescriptionControl.Location = new System.Drawing.Point(190, 0);
            this.m_FilterDescriptionControl.Name = "m_FilterDescriptionControl";
            this.m_FilterDescriptionControl.Size = new System.Drawing.Size(298, 400);
            this.m_FilterDescriptionControl.TabIndex = 3;
            // 
            // EditFiltersDialog
            // 
            this.AcceptButton = this.buttonApply;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(687, 399);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonApply);
            this.Controls.Add(this.m_FilterListControl);
            this.Controls.Add(this.m_FilterDescriptionControl);
            this.Controls.Add(this.m_FilterConditionsControl);
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(204)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "EditFiltersDialog";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Closed += new System.EventHandler(this.EditFiltersDialog_Closed);
            this.ResumeLayout(false);

		}

		#region event handlers
		private void EditFiltersDialog_Closed(object sender, System.EventArgs e)
		{
            // The list control relays this to its own FinalizeViewEvent, and the user filter store
            // is serialized afterwards, whichever button closed the dialog.
            FinalizeViewEvent(this, new System.EventArgs());
			this.UserFilter.Serialize();
		}
		private void OnEditFilter(object sender, FilterListEditEventArgs e)
		{
			// Editing runs in the conditions editor, so Apply and Cancel stay hidden until its
			// CloseEvent fires.
			this.buttonApply.Visible = false;
			this.buttonCancel.Visible = false;
		}
		private void OnFilterConditionsClose(object sender, CloseFilterConditionEventArgs ea)
		{
			this.buttonApply.Visible = true;
			this.buttonCancel.Visible = true;
		}

		private void buttonApply_Click(object sender, System.EventArgs e)
		{
			// Takes a copy of the list's selection; setting DialogResult closes the form when it
			// is shown modally.
			this.m_CurrentFilter = new NamedCustomDBFilter(this.m_FilterListControl.CurrentFilter);
			this.DialogResult = DialogResult.OK;
		}
		#endregion
	}
	public class EditFiltersDialogLoadEventArgs : System.EventArgs
	{
		public IUserFilterState UserFilterState;
		public ICollection Filters;
		public EditFiltersDialogLoadEventArgs(ICollection filters, IUserFilterState state)
		{
			Filters = filters;
			UserFilterState = state;
		}
	}

	/// <summary>
	/// Bundle passed to the constructor: standard filters, their count, the user filter state and a
	/// Home object handed to the conditions editor.
	/// </summary>
	public class EditFiltersDialogArguments
	{
		public IUserFilterState UserFilterState;
		public object Home;
		public ICollection Filters = null;
		public int StandartFilterCount = 0;
		public EditFiltersDialogArguments(ICollection filters, int count, IUserFilterState state, object home)
		{
			this.Filters = filters;
			this.StandartFilterCount = count;
			this.UserFilterState = state;
			Home = home;
		}
	}
}
