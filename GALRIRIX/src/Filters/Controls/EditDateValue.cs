/*
 * Edits one date condition for a filter: a drop-down picks the comparison kind, one or two text
 * boxes hold dates, and each date can be marked as the current date instead of a typed value. The
 * FilterItem property turns the controls into a new DateTimeFieldFilter built from the spec held
 * in FilterItemSpec. It also writes a filter's state back into them, so FilterItemSpec has to hold
 * a DFISpec before either direction is used. Almost every edit raises FilterChanged(true), and the
 * validation hooks check that both text boxes hold dates.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using GALRIRIX.Common;
using GALRIRIX.Filters.Interface;
using GALRIRIX.Filters.Common;
using GALRIRIX.Common.DataMap;
using GALRIRIX.Common.DataMap.SqlServer;
using GALRIRIX.Common.Controls;

namespace GALRIRIX.Filters.Controls
{
	public class EditDateValue : System.Windows.Forms.UserControl, IFieldValueEditor, IValidateable
	{
        private System.ComponentModel.IContainer components = null;

		FilterItemSpec _metainfo;
		[System.Diagnostics.DebuggerStepThrough]
		private void InitializeComponent()
        {
            this.comboBoxCompareVariants = new System.Windows.Forms.ComboBox();
            this.pkrDate1 = new GALRIRIX.Common.Controls.DatePicker();
            this.txtDate1 = new System.Windows.Forms.TextBox();
            this.pkrDate2 = new GALRIRIX.Common.Controls.DatePicker();
            this.txtDate2 = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.checkBoxDate1Current = new System.Windows.Forms.CheckBox();
            this.checkBoxDate2Current = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // comboBoxCompareVariants
            // 
            this.comboBoxCompareVariants.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxCompareVariants.Location = new System.Drawing.Point(10, 10);
            this.comboBoxCompareVariants.Name = "comboBoxCompareVariants";
            this.comboBoxCompareVariants.Size = new System.Drawing.Size(226, 21);
            this.comboBoxCompareVariants.TabIndex = 3;
            this.comboBoxCompareVariants.SelectedIndexChanged += new System.EventHandler(this.comboBoxCompareVariants_TabIndexChanged);
            this.comboBoxCompareVariants.SelectedIndexChanged += new System.EventHandler(this.comboBoxCompareVariants_SelectedIndexChanged);
            // 
            // pkrDate1
            // 
            this.pkrDate1.Location = new System.Drawing.Point(344, 12);
            this.pkrDate1.Name = "pkrDate1";
            this.pkrDate1.Size = new System.Drawing.Size(16, 16);
            this.pkrDate1.TabIndex = 9;
            this.pkrDate1.TabStop = false;
            // 
            // txtDate1
            // 
            this.txtDate1.Location = new System.Drawing.Point(256, 10);
            this.txtDate1.MaxLength = 15;
            this.txtDate1.Name = "txtDate1";
            this.txtDate1.Size = new System.Drawing.Size(84, 21);
            this.txtDate1.TabIndex = 1;
            this.txtDate1.Text = "";
            this.txtDate1.TextChanged += new System.EventHandler(this.txtDate1_TextChanged);
            // 
            // pkrDate2
            // 
            this.pkrDate2.Location = new System.Drawing.Point(344, 38);
            this.pkrDate2.Name = "pkrDate2";
            this.pkrDate2.Size = new System.Drawing.Size(16, 16);
            this.pkrDate2.TabIndex = 11;
            this.pkrDate2.TabStop = false;
            // 
            // txtDate2
            // 
            this.txtDate2.Location = new System.Drawing.Point(256, 36);
            this.txtDate2.MaxLength = 15;
            this.txtDate2.Name = "txtDate2";
            this.txtDate2.Size = new System.Drawing.Size(84, 21);
            this.txtDate2.TabIndex = 2;
            this.txtDate2.Text = "";
            this.txtDate2.TextChanged += new System.EventHandler(this.txtDate2_TextChanged);
            // 
            // label1
            // 
            this.label1.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(204)));
            this.label1.Location = new System.Drawing.Point(244, 12);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(16, 23);
            this.label1.TabIndex = 12;
            this.label1.Text = "с";			
            // 
            // label2
            // 
            this.label2.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(204)));
            this.label2.Location = new System.Drawing.Point(236, 38);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(28, 21);
            this.label2.TabIndex = 13;
            this.label2.Text = "по";
            // 
            // checkBoxDate1Current
            // 
            this.checkBoxDate1Current.Location = new System.Drawing.Point(368, 11);
            this.checkBoxDate1Current.Name = "checkBoxDate1Current";
            this.checkBoxDate1Current.Size = new System.Drawing.Size(80, 21);
            this.checkBoxDate1Current.TabIndex = 14;
            this.checkBoxDate1Current.Text = "текущая";
            this.checkBoxDate1Current.CheckedChanged += new System.EventHandler(this.checkBoxDate1Current_CheckedChanged);
            // 
            // checkBoxDate2Current
            // 
            this.checkBoxDate2Current.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(204)));
            this.checkBoxDate2Current.Location = new System.Drawing.Point(368, 37);
            this.checkBoxDate2Current.Name = "checkBoxDate2Current";
            this.checkBoxDate2Current.Size = new System.Drawing.Size(80, 20);
            this.checkBoxDate2Current.TabIndex = 15;
            this.checkBoxDate2Current.Text = "текущая";
            this.checkBoxDate2Current.CheckedChanged += new System.EventHandler(this.checkBoxDate2Current_CheckedChanged);
            // 
            // EditDateValue
            // 
            this.Controls.Add(this.checkBoxDate2Current);
            this.Controls.Add(this.checkBoxDate1Current);
            this.Controls.Add(this.pkrDate2);
            this.Controls.Add(this.txtDate2);
            this.Controls.Add(this.pkrDate1);
            this.Controls.Add(this.txtDate1);			
            this.Controls.Add(this.comboBoxCompareVariants);			
            this.Controls.Add(this.label1);
            this.Controls.Add(this.label2);
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(204)));
            this.Name = "EditDateValue";
            this.Size = new System.Drawing.Size(480, 68);
            this.ResumeLayout(false);

        }
        public EditDateValue()
		{			
			InitializeComponent();

			comboBoxCompareVariants.Items.Clear();
			// One name is added per CompareDateVariants value, in enum order. FilterItem converts
			// between SelectedIndex and the enum by plain casts, so the list order must match the
			// enum values.
			foreach (CompareDateVariants value in Enum.GetValues(typeof(CompareDateVariants)))
			{			
				comboBoxCompareVariants.Items.Add(CompareVariant.GetName(value));
			}
			comboBoxCompareVariants.TabStop = false;
			comboBoxCompareVariants.SelectedIndex = 0;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
        
       
        private void comboBoxCompareVariants_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Only the Interval entry shows the second date row: the second text box, its picker, its
			// current-date check box and both labels.
			bool IsVisible = comboBoxCompareVariants.SelectedIndex == (int)CompareDateVariants.Interval;
			pkrDate2.Visible = IsVisible;
			txtDate2.Visible = IsVisible;
			label1.Visible = IsVisible;
			label2.Visible = IsVisible;
			checkBoxDate2Current.Visible = IsVisible;
        }

		internal GALRIRIX.Common.Controls.DatePicker pkrDate1;
		internal System.Windows.Forms.TextBox txtDate1;
		internal GALRIRIX.Common.Controls.DatePicker pkrDate2;
		internal System.Windows.Forms.TextBox txtDate2;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.CheckBox checkBoxDate1Current;
		private System.Windows.Forms.CheckBox checkBoxDate2Current;
		private System.Windows.Forms.ComboBox comboBoxCompareVariants;		
		public event OnModify FilterChanged;
  
        private void comboBoxCompareVariants_TabIndexChanged(object sender, System.EventArgs e)
        {
            if (FilterChanged == null) {
				return;
			}
			FilterChanged(true);
        }

		private void txtDate1_TextChanged(object sender, System.EventArgs e)
		{
			if (FilterChanged == null) {
				return;
			}
			FilterChanged(true);
		}

		private void txtDate2_TextChanged(object sender, System.EventArgs e)
		{
			if (FilterChanged == null) {
				return;
			}
			FilterChanged(true);
		}

        public IFilterItem FilterItem
		{
			get
			{				
				// The getter builds a fresh filter on every read, so changes made to the returned
				// object never reach the controls. The cast fails if FilterItemSpec holds a spec
				// of another type.
				DateTimeFieldFilter filter = new DateTimeFieldFilter((DFISpec)_metainfo, true);
				filter.CompareDateVariant = (CompareDateVariants)comboBoxCompareVariants.SelectedIndex;
			    filter.Date1 = StringUtil.ParseDate(txtDate1.Text, true);
				filter.Date2 = StringUtil.ParseDate(txtDate2.Text, true);
				filter.Date1IsCurrent = checkBoxDate1Current.Checked;
				filter.Date2IsCurrent = checkBoxDate2Current.Checked;
				return filter;
			}
			set
			{
                // A null value resets the controls from a default filter for the current spec; any
                // other value must be a DateTimeFieldFilter or the cast throws. Setting the texts
                // below raises TextChanged, and so FilterChanged, for each box.
                DateTimeFieldFilter filter = value == null ? new DateTimeFieldFilter((DFISpec)_metainfo, true) : (DateTimeFieldFilter) value;
 				comboBoxCompareVariants.SelectedIndex = (int)filter.CompareDateVariant;
                // DateTime.MinValue is shown as an empty box rather than a formatted date; for
                // example, a filter whose Date2 is MinValue leaves txtDate2 blank.
                txtDate1.Text = filter.Date1 == DateTime.MinValue ? string.Empty : StringUtil.FormatDate(filter.Date1);
				txtDate2.Text = filter.Date2 == DateTime.MinValue ? string.Empty : StringUtil.FormatDate(filter.Date2);
				bool IsVisible = filter.CompareDateVariant == CompareDateVariants.Interval;
				txtDate2.Visible = IsVisible;
				pkrDate2.Visible = IsVisible;
				checkBoxDate2Current.Visible = IsVisible;
				checkBoxDate1Current.CheckState = filter.Date1IsCurrent ? CheckState.Checked : CheckState.Unchecked;
				checkBoxDate2Current.CheckState = filter.Date2IsCurrent ? CheckState.Checked : CheckState.Unchecked;
			}
		}

		public FilterItemSpec FilterItemSpec
		{
			get { return _metainfo; }
			set { _metainfo = value; }
		}

		public int ControlHeight
		{
			// Fixed height reported to the host, larger than the control's own design height of
			// 68.
			get { return 90; }
		}

		#region IValidatable Members

		public void InitializeValidation(EventHandler handler)
		{
            // The caller's handler runs on every text change of either date box.
            txtDate1.TextChanged += handler;
            txtDate2.TextChanged += handler;
		}

		public void ValidateControls(ValidationContext context)
		{
            context.ValidateRequired(txtDate1);
			context.ValidateDate(txtDate1);
            // The flag reads context.Validated straight after the checks on txtDate1; when it is
            // set, txtDate1 is put first in tab order.
            bool date1HaveError = !context.Validated;
            if( date1HaveError ) {
                SetTabControl(true);
            }
            context.ValidateRequired(txtDate2);
            context.ValidateDate(txtDate2);
            // txtDate2 moves ahead in tab order only when txtDate1 passed and txtDate2 failed, so
            // the box with the first error gets tab index 1.
            if (!context.Validated && !date1HaveError) {
                SetTabControl(false);
            }
		}

        /// <summary>
        /// true gives txtDate1 index 1 and txtDate2 index 2; false swaps them.
        /// </summary>
        private void SetTabControl(bool order) {
            txtDate1.TabIndex = (order ? 1 : 2);
            txtDate2.TabIndex = (order ? 2 : 1);
            
        }
		
		#endregion

		private void checkBoxDate1Current_CheckedChanged(object sender, System.EventArgs e)
		{
			// A checked current-date box disables the matching text box, but its typed text stays
			// in place and FilterItem still reads it.
			txtDate1.Enabled = !checkBoxDate1Current.Checked;
			if (FilterChanged == null) {
				return;
			}
			FilterChanged(true);
		}

		private void checkBoxDate2Current_CheckedChanged(object sender, System.EventArgs e)
		{
			txtDate2.Enabled = !checkBoxDate2Current.Checked;
			if (FilterChanged == null) {
				return;
			}
			FilterChanged(true);
		}
	}
}
