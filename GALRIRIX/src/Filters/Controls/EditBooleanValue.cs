/*
 * Edits a yes/no filter value with two radio buttons. FilterItemSpec must be assigned first:
 * reading FilterItem creates a new BooleanFieldFilter from it and copies the Yes button's state
 * in, and setting FilterItem to null also builds a default filter from it to load the buttons. Any
 * change to either button raises FilterChanged.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using GALRIRIX.Common;
using GALRIRIX.Filters.Common;
using GALRIRIX.Filters.Interface;

namespace GALRIRIX.Filters.Controls
{
	/// <summary>
	/// Summary description for EditBooleanValue.
	/// </summary>
	public class EditBooleanValue : System.Windows.Forms.UserControl, IFieldValueEditor, IValidateable {
		public event OnModify FilterChanged;
		public EditBooleanValue() {
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}
		private Interface.FilterItemSpec _metainfo = null;
		public Interface.IFilterItem FilterItem {
			get {
				// Each read returns a new filter, so changes made to it afterwards are not seen by
				// the editor.
				Interface.BooleanFieldFilter res = (Interface.BooleanFieldFilter) this._metainfo.CreateField();
				res.ValueToCompareWith = this.rbtYes.Checked;
				return res;
			}
			set {
				// A non-null value must be a BooleanFieldFilter, or the cast throws.
				Interface.BooleanFieldFilter bff = (value != null) ? (Interface.BooleanFieldFilter) value : (Interface.BooleanFieldFilter)this._metainfo.CreateField();
			    this.rbtYes.Checked = bff.ValueToCompareWith;
				this.rbtNo.Checked = !this.rbtYes.Checked;
				value = bff;
			}
		}
		public Interface.FilterItemSpec FilterItemSpec {
			get {
				return this._metainfo;
			}
			set {
				this._metainfo = value;
			}
		}

		/// <summary>
		/// высота контрола (свойство реализовано для таблицы размеров объекта)
		/// </summary>
		public int ControlHeight {
			// This fixed value is reported to the size table whatever the control's actual Size
			// is.
			get {
				return 75;
			}
		}
		#region IValidateable members

		/// <summary>
		/// No validation is done; both methods are empty.
		/// </summary>
		public void InitializeValidation(EventHandler handler){}
		public void ValidateControls(ValidationContext context) {}

		#endregion

		internal System.Windows.Forms.RadioButton rbtYes;
		internal System.Windows.Forms.RadioButton rbtNo;
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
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

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		[System.Diagnostics.DebuggerStepThrough]
		private void InitializeComponent()
		{
			this.rbtYes = new System.Windows.Forms.RadioButton();
			this.rbtNo = new System.Windows.Forms.RadioButton();
			this.SuspendLayout();
			// 
			// rbtYes
			// 
			this.rbtYes.Checked = true;
			this.rbtYes.Dock = System.Windows.Forms.DockStyle.Top;
			this.rbtYes.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.rbtYes.Location = new System.Drawing.Point(0, 0);
			this.rbtYes.Name = "rbtYes";
			this.rbtYes.Size = new System.Drawing.Size(376, 24);
			this.rbtYes.TabIndex = 0;
			this.rbtYes.TabStop = true;
			this.rbtYes.Text = "Да";
			this.rbtYes.CheckedChanged += new System.EventHandler(this.rbtYes_CheckedChanged);
			// 
			// rbtNo
			// 
			this.rbtNo.Dock = System.Windows.Forms.DockStyle.Top;
			this.rbtNo.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.rbtNo.Location = new System.Drawing.Point(0, 24);
			this.rbtNo.Name = "rbtNo";
			this.rbtNo.Size = new System.Drawing.Size(376, 24);
			this.rbtNo.TabIndex = 1;
			this.rbtNo.Text = "Нет";
			this.rbtNo.CheckedChanged += new System.EventHandler(this.rbtNo_CheckedChanged);
			// 
			// EditBooleanValue
			// 
			this.Controls.Add(this.rbtNo);
			this.Controls.Add(this.rbtYes);
			this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(204)));
			this.Name = "EditBooleanValue";
			this.Size = new System.Drawing.Size(376, 88);
			this.ResumeLayout(false);

		}

		#endregion

		/// <summary>
		/// Changing the choice checks one button and unchecks the other, so a single change raises
		/// FilterChanged twice, once from each handler.
		/// </summary>
		private void rbtYes_CheckedChanged(object sender, System.EventArgs e) {
			if (FilterChanged != null)
				FilterChanged(true);
		}

		private void rbtNo_CheckedChanged(object sender, System.EventArgs e) {
			if (FilterChanged != null)
				FilterChanged(true);
		}
	}
}
