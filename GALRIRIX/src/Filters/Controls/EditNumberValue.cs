/*
 * Edits one numeric filter condition through a drop-down of comparison variants and one or two
 * value text boxes. The drop-down is filled from the CompareNumberVariants enum in declaration
 * order, so the selected index and the enum value are the same number. The FilterItem property
 * turns the controls into a NumberFieldFilter and back, using the sub-format of the NFISpec
 * assigned through FilterItemSpec to choose parsing and formatting. ValidateControls applies the
 * same sub-format and reorders the tab stops, and every change of variant or text raises
 * FilterChanged.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using GALRIRIX.Filters.Common;

using GALRIRIX.Filters.Interface;
using GALRIRIX.Common;


namespace GALRIRIX.Filters.Controls
{
	/// <summary>
	/// Summary description for EditNumberValue.
	/// </summary>
	public class EditNumberValue : System.Windows.Forms.UserControl, IFieldValueEditor, IValidateable
	{
		/// <summary>
		/// Spec assigned through FilterItemSpec; GetSubFormat and FilterItem cast it to NFISpec, so
		/// it must be set, and be an NFISpec, before either of them runs.
		/// </summary>
		private FilterItemSpec _metainfo = null;
		
		/// <summary>
		/// включаем/выключаем интервал
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void comboBoxCompareVariants_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// The items were added in enum order, so comparing the index with the enum value picks
			// the Interval entry.
			bool bShowInterval = comboBoxCompareVariants.SelectedIndex == (int)CompareNumberVariants.Interval;
			txtValue2.Visible = bShowInterval;
			label1.Visible = bShowInterval;
			label2.Visible = bShowInterval;

			// Raised with true on every variant change, after visibility is updated; the check is
			// needed because the event is null while nobody has subscribed.
			if (FilterChanged != null)
				FilterChanged( true );
		}

        private void txtValue_TextChanged(object sender, System.EventArgs e)
		{
			if (FilterChanged != null)
				FilterChanged( true );
		}

		private void txtValue2_TextChanged(object sender, System.EventArgs e)
		{
			if (FilterChanged != null)
				FilterChanged( true );
		}

		public event OnModify FilterChanged;

		internal System.Windows.Forms.TextBox txtValue;
		internal System.Windows.Forms.TextBox txtValue2;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.ComboBox comboBoxCompareVariants;

		public EditNumberValue()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			// One display name is added per enum value in declaration order, which keeps item
			// index equal to enum value for the casts in FilterItem and in the selection handler.
			foreach(CompareNumberVariants var in System.Enum.GetValues(typeof(CompareNumberVariants)))
			{
				comboBoxCompareVariants.Items.Add( GALRIRIX.Common.DataMap.CompareVariant.GetName(var) );
			}

			comboBoxCompareVariants.TabStop = false;

			// Setting the index fires SelectedIndexChanged, which sets the visibility of the
			// second box and labels for the first variant; FilterChanged has no subscribers yet at
			// this point.
			comboBoxCompareVariants.SelectedIndex = 0;
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( components != null )
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		[System.Diagnostics.DebuggerStepThrough]
		private void InitializeComponent()
		{
			this.comboBoxCompareVariants = new System.Windows.Forms.ComboBox();
			this.txtValue = new System.Windows.Forms.TextBox();
			this.txtValue2 = new System.Windows.Forms.TextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// comboBoxCompareVariants
			// 
			this.comboBoxCompareVariants.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxCompareVariants.Location = new System.Drawing.Point(10, 10);
			this.comboBoxCompareVariants.Name = "comboBoxCompareVariants";
			this.comboBoxCompareVariants.Size = new System.Drawing.Size(190, 21);
			this.comboBoxCompareVariants.TabIndex = 3;
			this.comboBoxCompareVariants.SelectedIndexChanged += new System.EventHandler(this.comboBoxCompareVariants_SelectedIndexChanged);
			// 
			// txtValue
			// 
			this.txtValue.Location = new System.Drawing.Point(220, 10);
			this.txtValue.MaxLength = 30;
			this.txtValue.Name = "txtValue";
			this.txtValue.Size = new System.Drawing.Size(90, 21);
			this.txtValue.TabIndex = 1;
			this.txtValue.Text = "";
			this.txtValue.TextChanged += new System.EventHandler(this.txtValue_TextChanged);
			// 
			// txtValue2
			// 
			this.txtValue2.Location = new System.Drawing.Point(340, 10);
			this.txtValue2.MaxLength = 30;
			this.txtValue2.Name = "txtValue2";
			this.txtValue2.Size = new System.Drawing.Size(90, 21);
			this.txtValue2.TabIndex = 2;
			this.txtValue2.Text = "";
			this.txtValue2.TextChanged += new System.EventHandler(this.txtValue2_TextChanged);
			// 
			// label1
			// 
			this.label1.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(204)));
			this.label1.Location = new System.Drawing.Point(204, 9);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(20, 21);
			this.label1.TabIndex = 0;
			this.label1.Text = "с";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// label2
			// 
			this.label2.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(204)));
			this.label2.Location = new System.Drawing.Point(320, 9);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(20, 21);
			this.label2.TabIndex = 10;
			this.label2.Text = "по";
			this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// EditNumberValue
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.txtValue2,
																		  this.txtValue,
																		  this.comboBoxCompareVariants,
																		  this.label1,
																		  this.label2});
			this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(204)));
			this.Name = "EditNumberValue";
			this.Size = new System.Drawing.Size(470, 40);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Throws InvalidCastException if the spec is not an NFISpec, and NullReferenceException if
		/// no spec was set.
		/// </summary>
		private NFISpec.NFISubFormat GetSubFormat()
		{
			return ((NFISpec)(_metainfo)).SubFormat;
		}

		#region IFieldValueEditor Members

		/// <summary>
		/// Each read builds a new NumberFieldFilter from the current controls. Both boxes are
		/// parsed whatever the variant, so both must hold valid text, as ValidateControls demands;
		/// decimal.Parse throws FormatException on empty or malformed input.
		/// </summary>
		public IFilterItem FilterItem
		{
			get
			{
				NumberFieldFilter filter = new NumberFieldFilter(((NFISpec)_metainfo), true);
				filter.CompareNumberVariant = (CompareNumberVariants)comboBoxCompareVariants.SelectedIndex;

				switch(GetSubFormat())
				{
					case NFISpec.NFISubFormat.Integer:
						filter.ValueToCompareWith = StringUtil.ParseInt(txtValue.Text);
						filter.Value2ToCompareWith = StringUtil.ParseInt(txtValue2.Text.Trim());
						break;
					case NFISpec.NFISubFormat.Decimal:
						filter.ValueToCompareWith = decimal.Parse(txtValue.Text);
						filter.Value2ToCompareWith = decimal.Parse(txtValue2.Text.Trim());
						break;
					case NFISpec.NFISubFormat.Currency:
						filter.ValueToCompareWith = StringUtil.ParseCurrency(txtValue.Text);
						filter.Value2ToCompareWith = StringUtil.ParseCurrency(txtValue2.Text.Trim());
						break;
					default:
						break;
				}
				
				return filter;
			}
			// A null value resets the controls from a fresh filter, which holds variant Equal and
			// both values 0. Setting SelectedIndex and Text fires the change handlers, so
			// FilterChanged is raised and the interval controls follow the variant.
			set
			{
				NumberFieldFilter filter;
				if (value!= null)
					filter = (NumberFieldFilter)value;
				else
					filter = new NumberFieldFilter(((NFISpec)_metainfo), true);

				comboBoxCompareVariants.SelectedIndex = (int)filter.CompareNumberVariant;

				switch(GetSubFormat())
				{
					case NFISpec.NFISubFormat.Integer:
						txtValue.Text = filter.ValueToCompareWith.ToString();
						txtValue2.Text = filter.Value2ToCompareWith.ToString();
						break;
					case NFISpec.NFISubFormat.Decimal:
						txtValue.Text = filter.ValueToCompareWith.ToString();
						txtValue2.Text = filter.Value2ToCompareWith.ToString();
						break;
					case NFISpec.NFISubFormat.Currency:
						txtValue.Text = StringUtil.FormatCurrency(filter.ValueToCompareWith);
						txtValue2.Text = StringUtil.FormatCurrency(filter.Value2ToCompareWith);
						break;
					default:
						break;
				}

				value = filter;

			}
		}

		public FilterItemSpec FilterItemSpec
		{
			get
			{
				return _metainfo;
			}
			set
			{
				_metainfo = value;
			}
		}

		#endregion

		#region IUserInputControl Members

		/// <summary>
		/// Fixed height reported to the host, independent of the 40-pixel Size set in the designer
		/// code.
		/// </summary>
		public int ControlHeight
		{
			get
			{
				return 70;
			}
		}

		#endregion

		#region IValidateable Members

		/// <summary>
		/// The handler runs on every edit of either value box.
		/// </summary>
		public void InitializeValidation(EventHandler handler)
		{
			txtValue.TextChanged += handler;
			txtValue2.TextChanged += handler;
		}

		/// <summary>
		/// Both boxes are checked as required whatever the variant. After the first box is checked,
		/// a false context.Validated gives txtValue the first tab stop. If Validated becomes false
		/// only after the second box, txtValue2 gets the first tab stop. When both pass, the tab
		/// order stays as an earlier call left it.
		/// </summary>
		public void ValidateControls(ValidationContext context)
		{
			context.ValidateRequired(txtValue);
			context.ValidateRequired(txtValue2);

			bool bChange;

			switch(GetSubFormat())
			{
				case NFISpec.NFISubFormat.Integer:
					context.ValidateInteger(txtValue);

					bChange = !context.Validated;
					if (bChange)
						SetTabControl(true);
					context.ValidateInteger(txtValue2);
					if (!context.Validated && !bChange)
					{
						SetTabControl(false);
						return;
					}

					break;
				case NFISpec.NFISubFormat.Decimal:
					context.ValidateDecimal(txtValue);
					
					bChange = !context.Validated;
					if (bChange)
						SetTabControl(true);
					context.ValidateDecimal(txtValue2);
					if (!context.Validated && !bChange)
					{
						SetTabControl(false);
						return;
					}

					break;
				case NFISpec.NFISubFormat.Currency:
					context.ValidateCurrency(txtValue);

					bChange = !context.Validated;
					if (bChange)
						SetTabControl(true);
					context.ValidateCurrency(txtValue2);
					if (!context.Validated && !bChange)
						SetTabControl(false);

					break;
				default:
					return;
			}
		}

		private void SetTabControl(bool order)
		{
			// true gives txtValue tab index 1 and txtValue2 index 2; false swaps them.
			txtValue.TabIndex = order ? 1 : 2;
			txtValue2.TabIndex = order ? 2 : 1;
		}

		#endregion
	}
}
