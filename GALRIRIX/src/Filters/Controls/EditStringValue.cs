/*
 * A WinForms editor for a string filter condition: a drop-down picks the comparison variant and a
 * text box holds the value. The filter being edited is attached through FilterItem. Its setter
 * copies the filter's variant and text into the controls, and its getter writes the controls back
 * into the filter before returning it. Any change in either control raises FilterChanged with
 * true, so a host can react to each edit.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

using GALRIRIX.Common;
using GALRIRIX.Filters.Common;
using GALRIRIX.Filters.Interface;

namespace GALRIRIX.Filters.Controls
{
	/// <summary>
	/// Summary description for EditStringValue.
	/// </summary>
	public class EditStringValue : System.Windows.Forms.UserControl, IFieldValueEditor, IValidateable
	{
		private FilterItemSpec _metainfo;
		private System.ComponentModel.IContainer components = null;
		private OnModify filterChanged;
		private ComboBox comboBoxCompareVariants;
		internal System.Windows.Forms.TextBox txtValue;
		private IStringFilter item;

		/// <summary>
		/// The accessors are synchronized, so adding and removing handlers locks on this control
		/// instance.
		/// </summary>
		public event OnModify FilterChanged
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				filterChanged += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				filterChanged -= value;
			}
		}

		public EditStringValue()
		{
			InitializeComponent();

			// Items are added in the order Enum.GetValues lists them, and FilterItem casts
			// SelectedIndex straight to the enum. Index and value therefore line up only while the
			// enum's values run 0, 1, 2 in that order.
			foreach (CompareStringVariants variant in System.Enum.GetValues(typeof(CompareStringVariants)))
			{
				comboBoxCompareVariants.Items.Add(GALRIRIX.Common.DataMap.CompareVariant.GetName(variant));
			}
			comboBoxCompareVariants.TabStop = false;
			// No handler can be attached yet, so selecting the first entry here raises no
			// FilterChanged.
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

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		[System.Diagnostics.DebuggerStepThrough]
		private void InitializeComponent()
		{
			this.txtValue = new System.Windows.Forms.TextBox();
			this.comboBoxCompareVariants = new System.Windows.Forms.ComboBox();
			this.SuspendLayout();
			// 
			// txtValue
			// 
			this.txtValue.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.txtValue.Location = new System.Drawing.Point(168, 10);
			this.txtValue.MaxLength = 255;
			this.txtValue.Name = "txtValue";
			this.txtValue.Size = new System.Drawing.Size(292, 21);
			this.txtValue.TabIndex = 2;
			this.txtValue.Text = "";
			this.txtValue.TextChanged += new System.EventHandler(this.txtValue_TextChanged);
			// 
			// comboBoxCompareVariants
			// 
			this.comboBoxCompareVariants.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxCompareVariants.Location = new System.Drawing.Point(10, 10);
			this.comboBoxCompareVariants.Name = "comboBoxCompareVariants";
			this.comboBoxCompareVariants.Size = new System.Drawing.Size(150, 21);
			this.comboBoxCompareVariants.TabIndex = 5;
			this.comboBoxCompareVariants.SelectedIndexChanged += new System.EventHandler(this.lstCompareVariants_SelectedIndexChanged);
			// 
			// EditStringValue
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.comboBoxCompareVariants,
																		  this.txtValue});
			this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(204)));
			this.Name = "EditStringValue";
			this.Size = new System.Drawing.Size(470, 40);
			this.ResumeLayout(false);

		}
		#endregion

		private void lstCompareVariants_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (filterChanged != null) filterChanged(true);
		}

		private void txtValue_TextChanged(object sender, System.EventArgs e)
		{
			if (filterChanged != null) filterChanged(true);
		}

		public IFilterItem FilterItem
		{
			get
			{
				if (item != null)
				{
					item.CompareStringVariant = (CompareStringVariants)comboBoxCompareVariants.SelectedIndex;
					item.ValueToCompareWith = txtValue.Text;
				}
				return (IFilterItem)item;
			}
			set
			{
				// A value that is not an IStringFilter makes this cast throw. Assigning the
				// controls below fires their change events, so subscribers get FilterChanged(true)
				// just from loading a filter. A null value leaves the controls as they were.
				item = (IStringFilter)value;
				if (item != null)
				{
					comboBoxCompareVariants.SelectedIndex = (int)item.CompareStringVariant;
					txtValue.Text = item.ValueToCompareWith;
				}
			}
		}

		#region IFieldValueEditor Members

		public FilterItemSpec FilterItemSpec
		{
			get
			{
				return _metainfo;
			}
			set
			{
				this._metainfo = value;
			}
		}

		public int ControlHeight
		{
			get
			{
				return 70;
			}
		}

		#endregion

		#region IValidateable Members

		public void InitializeValidation(EventHandler handler)
		{
		}

		public void ValidateControls(ValidationContext context)
		{
		}

		#endregion

	}
}
