#region Using directives

using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using GALRIRIX.Common;

#endregion

namespace GALRIRIX.Common.Controls
{
	public class AddressPicker : System.Windows.Forms.UserControl, IValidateable
	{
		private System.Windows.Forms.Label label9;
		private System.Windows.Forms.Label label11;
		private System.Windows.Forms.Label label12;
		public System.Windows.Forms.TextBox txtIndex;
		public System.Windows.Forms.TextBox txtAddr;
		private System.Windows.Forms.Label label1;
		public System.Windows.Forms.TextBox txtCity;
		public System.Windows.Forms.ComboBox cmbRegion;
		private System.Windows.Forms.TextBox textBoxRegion;

		/// <summary> 
		/// Обязательная переменная конструктора.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		private bool m_IsRequired = false;

		#region Construction
		public AddressPicker()
		{
			InitializeComponent();
		}
		#endregion

		#region Disposing, component designer generated code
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
			this.label9 = new System.Windows.Forms.Label();
			this.txtIndex = new System.Windows.Forms.TextBox();
			this.label11 = new System.Windows.Forms.Label();
			this.label12 = new System.Windows.Forms.Label();
			this.txtAddr = new System.Windows.Forms.TextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.txtCity = new System.Windows.Forms.TextBox();
			this.cmbRegion = new System.Windows.Forms.ComboBox();
			this.textBoxRegion = new System.Windows.Forms.TextBox();
			this.SuspendLayout();
			// 
			// label9
			// 
			this.label9.Location = new System.Drawing.Point(0, 56);
			this.label9.Name = "label9";
			this.label9.Size = new System.Drawing.Size(40, 21);
			this.label9.TabIndex = 10;
			this.label9.Text = "Адрес:";
			this.label9.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// txtIndex
			// 
			this.txtIndex.Location = new System.Drawing.Point(48, 0);
			this.txtIndex.MaxLength = 6;
			this.txtIndex.Name = "txtIndex";
			this.txtIndex.Size = new System.Drawing.Size(52, 21);
			this.txtIndex.TabIndex = 0;
			this.txtIndex.Tag = "Индекс";
			this.txtIndex.Text = "";
			// 
			// label11
			// 
			this.label11.Location = new System.Drawing.Point(0, 0);
			this.label11.Name = "label11";
			this.label11.Size = new System.Drawing.Size(46, 21);
			this.label11.TabIndex = 6;
			this.label11.Text = "Индекс:";
			this.label11.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// label12
			// 
			this.label12.Location = new System.Drawing.Point(112, 0);
			this.label12.Name = "label12";
			this.label12.Size = new System.Drawing.Size(44, 21);
			this.label12.TabIndex = 8;
			this.label12.Text = "Регион:";
			this.label12.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// txtAddr
			// 
			this.txtAddr.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right));
			this.txtAddr.Location = new System.Drawing.Point(48, 56);
			this.txtAddr.MaxLength = 250;
			this.txtAddr.Name = "txtAddr";
			this.txtAddr.Size = new System.Drawing.Size(392, 21);
			this.txtAddr.TabIndex = 3;
			this.txtAddr.Tag = "Адрес";
			this.txtAddr.Text = "";
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(0, 32);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(106, 16);
			this.label1.TabIndex = 12;
			this.label1.Text = "Населенный пункт:";
			// 
			// txtCity
			// 
			this.txtCity.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right));
			this.txtCity.Location = new System.Drawing.Point(108, 28);
			this.txtCity.MaxLength = 60;
			this.txtCity.Name = "txtCity";
			this.txtCity.Size = new System.Drawing.Size(332, 21);
			this.txtCity.TabIndex = 2;
			this.txtCity.Tag = "Населенный пункт";
			this.txtCity.Text = "";
			// 
			// cmbRegion
			// 
			this.cmbRegion.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right));
			this.cmbRegion.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbRegion.Location = new System.Drawing.Point(160, 0);
			this.cmbRegion.Name = "cmbRegion";
			this.cmbRegion.Size = new System.Drawing.Size(280, 21);
			this.cmbRegion.TabIndex = 1;
			this.cmbRegion.Tag = "Регион";
			// 
			// textBoxRegion
			// 
			this.textBoxRegion.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right));
			this.textBoxRegion.Location = new System.Drawing.Point(160, 0);
			this.textBoxRegion.Name = "textBoxRegion";
			this.textBoxRegion.Size = new System.Drawing.Size(280, 21);
			this.textBoxRegion.TabIndex = 1;
			this.textBoxRegion.Tag = "Регион";
			this.textBoxRegion.Text = "";
			// 
			// AddressPicker
			// 
			this.Controls.Add(this.textBoxRegion);
			this.Controls.Add(this.cmbRegion);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.txtCity);
			this.Controls.Add(this.label9);
			this.Controls.Add(this.txtIndex);
			this.Controls.Add(this.label11);
			this.Controls.Add(this.label12);
			this.Controls.Add(this.txtAddr);
			this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(204)));
			this.Name = "AddressPicker";
			this.Size = new System.Drawing.Size(440, 80);
			this.ResumeLayout(false);
		}
		#endregion
		#endregion

		#region Properties
		/// <summary>
		/// Свойство IsRequired на AddressPicker
		/// </summary>
		public bool IsRequired
		{
			get
			{
				return m_IsRequired;
			}
			set
			{
				m_IsRequired = value;
			}
		}
		#endregion

		#region AddressInformation management functions

		public void DataLoad(GALRIRIX.Common.USettings.IAddressWithFixedProvince address, IList provinces)
		{
            textBoxRegion.Visible = textBoxRegion.Enabled = false;
            cmbRegion.Visible = cmbRegion.Enabled = true; 
                                  		
			GALRIRIX.Common.USettings.IProvince selectedProvince = null;
			if(address != null)
			{
				txtIndex.Text = address.ZipCode;
				txtCity.Text = address.City;
				txtAddr.Text = address.AddressLine;

				selectedProvince = address.ProvinceForEdit;
			}

			//Filling the combo box with all provinces. 
			if (provinces != null)
			{
				FillProvinceCombo(selectedProvince, provinces);
			}
		}

        public void DataSave(GALRIRIX.Common.USettings.IAddressWithFixedProvince address)
		{
			if(this.GetProvince() == null) return;

			address.ZipCode = txtIndex.Text;
			address.ProvinceForEdit = this.GetProvince();
			address.City = txtCity.Text;
			address.AddressLine = txtAddr.Text;
		}

		public void DataLoad(GALRIRIX.Common.USettings.IAddressWithCustomProvince address)
		{
            textBoxRegion.Visible = textBoxRegion.Enabled = true; 
            cmbRegion.Visible = cmbRegion.Enabled = false;                   
                
			if(address != null)
			{
				txtIndex.Text = address.ZipCode;
				txtCity.Text = address.City;
				txtAddr.Text = address.AddressLine;

				textBoxRegion.Text = address.Province;
			}
		}

        public void DataSave(GALRIRIX.Common.USettings.IAddressWithCustomProvince address)
        {
            address.ZipCode = txtIndex.Text;
            address.Province = textBoxRegion.Text;
            address.City = txtCity.Text;
            address.AddressLine = txtAddr.Text;
        }
		
		/// <summary>
		/// Возвращает строку, содержащую адрес полностью
		/// </summary>
		public string GetAddressString()
		{
			System.Collections.ArrayList addressInfo = GetAddressFormatString();

			int idx = addressInfo[1].ToString().IndexOf(' ');
			if (idx > 0 && addressInfo[1].ToString().IndexOf(' ', idx + 1) > 0) {
				idx = addressInfo[1].ToString().IndexOf(' ', idx + 1);
			}
			string fixedRegion = (idx > 0) 
				? addressInfo[1].ToString().Remove(idx, addressInfo[1].ToString().Length - idx) + ' ' + addressInfo[1].ToString().ToLower()[idx + 1]
				: addressInfo[1].ToString();
			
			System.Text.StringBuilder address = new System.Text.StringBuilder();
			int count = addressInfo.Count;
			for (int i = 0; i < count; i++)
			{
				if( i != 1 )
				{ 
					if (addressInfo[i].ToString() != "")
						address.Append(", ").Append(addressInfo[i].ToString());
				}
				else if (fixedRegion != "")
					address.Append(", ").Append(fixedRegion);
			}
			return address.ToString().TrimStart(',', ' ');
		}

		/// <summary>
		/// Возвращает список базовой информации об адресе
		/// </summary>
		public System.Collections.ArrayList GetAddressFormatString()
		{
			ArrayList addressInfo = new ArrayList();
			addressInfo.Add(txtIndex.Text);
			addressInfo.Add(textBoxRegion.Enabled ? textBoxRegion.Text : cmbRegion.Text);
			addressInfo.Add(txtCity.Text);
			addressInfo.Add(txtAddr.Text);
			return addressInfo;
		}

		/// <summary>
		/// Выставляет значения в элемент управления
		/// </summary>
		public void SetAddressControlText(System.Collections.ArrayList lst)
		{
			txtIndex.Text		= lst[0].ToString();	// Индекс
			cmbRegion.Text		= textBoxRegion.Text = lst[1].ToString();	// Регион
			txtCity.Text		= lst[2].ToString(); // Город
			txtAddr.Text		= lst[3].ToString();	// Адрес
		}
		#endregion

		#region Private utility Functions

		public GALRIRIX.Common.USettings.IProvince GetProvince()
		{
			return cmbRegion.SelectedItem as GALRIRIX.Common.USettings.IProvince;
		}

		private void FillProvinceCombo(GALRIRIX.Common.USettings.IProvince province, System.Collections.IList provinces)
		{
			System.Collections.ArrayList datasource = new System.Collections.ArrayList();
			datasource.Add("");
			datasource.AddRange(provinces as System.Collections.ICollection);
			
            cmbRegion.DataSource = datasource;

			if(province != null) cmbRegion.Text = province.Name;
		}
		#endregion

		#region IValidateable Members

		/// <summary>
		/// Инициализирует валидацию в данном контроле
		/// </summary>
		public void InitializeValidation(System.EventHandler handler)
		{
			txtIndex.TextChanged += handler;
			txtCity.TextChanged += handler;
			txtAddr.TextChanged += handler;
			cmbRegion.TextChanged += handler;
			cmbRegion.SelectedIndexChanged += handler;
            textBoxRegion.TextChanged += handler;
		}

		/// <summary>
		/// Обрабатывает контролы на валидность
		/// </summary>
		public void ValidateControls(ValidationContext context)
		{		
			context.ValidatePostIndex(txtIndex);

			if(m_IsRequired)
			{
				context.ValidateRequired(cmbRegion);
                context.ValidateRequired(textBoxRegion);
				context.ValidateRequired(txtCity);
				context.ValidateRequired(txtAddr);			
			}
			else if (txtIndex.Text != string.Empty || txtCity.Text != string.Empty || 
				txtAddr.Text != string.Empty)
			{
				context.ValidateRequired(cmbRegion);			
			}
		}
		#endregion

	}
}
