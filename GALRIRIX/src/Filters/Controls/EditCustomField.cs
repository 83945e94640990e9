/*
 * Edits a custom-field string filter with a field picker, a compare-variant list and a value box.
 * The spec must be set before the filter item, because the item setter loads the field list from
 * the spec's lookup. The item setter pushes the item's state, its field included, into the controls. The item getter
 * writes the controls back into the same item and returns it. Any edit raises FilterChanged with
 * true.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

using GALRIRIX.Filters.Interface;
using GALRIRIX.Filters.Common;

using GALRIRIX.Common.DataMap;

namespace GALRIRIX.Filters.Controls
{
	/// <summary>
	/// Summary description for EditCustomField.
	/// </summary>
	public class EditCustomField : System.Windows.Forms.UserControl, IFieldValueEditor, GALRIRIX.Common.IValidateable
	{

		private CustomFieldSpec _metainfo;
		object home;

		public event OnModify FilterChanged;

		internal System.Windows.Forms.TextBox txtValue;
		private System.Windows.Forms.ComboBox comboBoxCompareVariants;
		private System.Windows.Forms.ComboBox comboBoxName;
		private GALRIRIX.Filters.Interface.ICustomFieldFilter item;

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public EditCustomField(object home)
		{
			this.home = home;
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			// Names are added in the enum's value order. The FilterItem getter casts SelectedIndex
			// straight back to the enum, so the enum values must run 0, 1, 2 and so on with no
			// gaps.
			foreach (CompareStringVariants cv in Enum.GetValues(typeof(CompareStringVariants)))
			{
				comboBoxCompareVariants.Items.Add(CompareVariant.GetName(cv));
			}
			comboBoxCompareVariants.TabStop = false;
			comboBoxCompareVariants.SelectedIndex = 0;			

			comboBoxName.TabStop = false;

		}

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
		private void InitializeComponent()
		{
			this.txtValue = new System.Windows.Forms.TextBox();
			this.comboBoxCompareVariants = new System.Windows.Forms.ComboBox();
			this.comboBoxName = new System.Windows.Forms.ComboBox();
			this.SuspendLayout();
			// 
			// txtValue
			// 
			this.txtValue.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.txtValue.Location = new System.Drawing.Point(214, 40);
			this.txtValue.MaxLength = 255;
			this.txtValue.Name = "txtValue";
			this.txtValue.Size = new System.Drawing.Size(244, 21);
			this.txtValue.TabIndex = 4;
			this.txtValue.Text = "";
			this.txtValue.TextChanged += new System.EventHandler(this.txtValue_TextChanged);
			// 
			// comboBoxCompareVariants
			// 
			this.comboBoxCompareVariants.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left)));
			this.comboBoxCompareVariants.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxCompareVariants.Location = new System.Drawing.Point(10, 40);
			this.comboBoxCompareVariants.Name = "comboBoxCompareVariants";
			this.comboBoxCompareVariants.Size = new System.Drawing.Size(202, 21);
			this.comboBoxCompareVariants.TabIndex = 9;
			this.comboBoxCompareVariants.SelectedIndexChanged += new System.EventHandler(this.listCompareVariants_SelectedValueChanged);
			// 
			// comboBoxName
			// 
			this.comboBoxName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.comboBoxName.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxName.Location = new System.Drawing.Point(10, 10);
			this.comboBoxName.Name = "comboBoxName";
			this.comboBoxName.Size = new System.Drawing.Size(448, 21);
			this.comboBoxName.TabIndex = 10;
			this.comboBoxName.SelectedIndexChanged += new System.EventHandler(this.comboBoxName_SelectedValueChanged);
			// 
			// EditCustomField
			// 
			this.Controls.Add(this.comboBoxName);
			this.Controls.Add(this.comboBoxCompareVariants);
			this.Controls.Add(this.txtValue);
			this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(204)));
			this.Name = "EditCustomField";
			this.Size = new System.Drawing.Size(470, 72);
			this.ResumeLayout(false);

		}
		#endregion

		private void comboBoxName_SelectedValueChanged(object sender, System.EventArgs e)
		{
			if (FilterChanged != null) 
				FilterChanged(true);
		}

		private void listCompareVariants_SelectedValueChanged(object sender, System.EventArgs e)
		{
			if (FilterChanged != null) 
				FilterChanged(true);
		}

		private void txtValue_TextChanged(object sender, System.EventArgs e)
		{
			if (FilterChanged != null) 
				FilterChanged(true);
		}

		#region IFieldValueEditor Members

		/// <summary>
		/// A combo entry that pairs a lookup object with its display text. ToString makes the combo
		/// show the text.
		/// </summary>
		internal class LookupItem
		{
			internal object Id;
			internal string Text;

			public LookupItem(object id, string text)
			{
				Id = id;
				Text = text;
			}

			public override string ToString()
			{
				return this.Text;
			}
		}

		public IFilterItem FilterItem
		{
			get
			{
				// Reading this property changes the held item on every read. With no item set, it
				// returns null.
				if (item != null)
				{
					item.CompareStringVariant = (CompareStringVariants)comboBoxCompareVariants.SelectedIndex;
					item.ValueToCompareWith = txtValue.Text;

					LookupItem li = (LookupItem)comboBoxName.SelectedItem;

					// The first entry has a null Id and means no field, so both the id and the
					// title are cleared.
					if (li == null || li.Id == null)
					{
						this.item.CustomFieldId = null;
						this.item.Title = null;
					}
					else
					{
						object v = _metainfo.LookupSpec.GetMemberToSelect(li.Id);
						// Only a Guid result sets CustomFieldId. Any other type leaves the
						// previous id in place, while the title still changes.
						if (typeof(Guid).IsAssignableFrom(v.GetType()))
						{
							this.item.CustomFieldId = new CloneableGuid((Guid)v);
						}
						this.item.Title = li.Text;
					}
				}
				return (IFilterItem)item;
			}
			set
			{
				item = (ICustomFieldFilter)value;
				if (item != null)
				{
					// Setting these controls fires their change handlers, so loading an item also
					// raises FilterChanged.
					comboBoxCompareVariants.SelectedIndex = (int)item.CompareStringVariant;
					txtValue.Text = item.ValueToCompareWith;

					IList lst = this._metainfo.LookupSpec.PrepareListForCombo(home);

					// This null-Id entry is added first and selected, so the picker starts on no
					// field, unless an entry holds the item's own CustomFieldId.
					LookupItem li = new LookupItem(null, "(любое)");
					comboBoxName.Items.Clear();
					comboBoxName.Items.Add(li);
					comboBoxName.SelectedItem = li;
					
					foreach (object o in lst)
					{
						object ts = this._metainfo.LookupSpec.GetMemberToShowInList(o);
						li = new LookupItem(o, ts.ToString());
						comboBoxName.Items.Add(li);
						if (item.CustomFieldId != null && item.CustomFieldId.PrepareSQLData().Equals(this._metainfo.LookupSpec.GetMemberToSelect(o)))
							comboBoxName.SelectedItem = li;
					}
				}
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
				_metainfo = (CustomFieldSpec)value;
			}
		}

		public int ControlHeight
		{
			get
			{
				return 100;
			}
		}

		public void InitializeValidation(EventHandler handler) 
		{
		}

		public void ValidateControls(GALRIRIX.Common.ValidationContext context) 
		{
		}

		#endregion
	}
}
