/*
 * Shows the name, kind and condition text of whichever filter a FilterListControl reports as
 * selected. Once a list is assigned through theFilterListControl, its select event fills the
 * fields through DataLoad. Its edit event hides the panel and its load event shows it again, so
 * the panel's visibility follows the list. The text boxes are made read-only at construction and
 * are only filled by DataLoad.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using GALRIRIX.Filters.Interface;

namespace GALRIRIX.Filters.Controls
{
	/// <summary>
	/// Summary description for FilterDescriptionControl.
	/// </summary>
	public class FilterDescriptionControl : System.Windows.Forms.UserControl
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.Windows.Forms.TextBox textBoxFilterDescription;
		private System.Windows.Forms.Label labelFilterType;
		private System.Windows.Forms.TextBox textFilterName;
		private System.Windows.Forms.Label labelFilterDescriptionHead;
		private System.ComponentModel.Container components = null;
		private FilterListControl m_FilterListControl;

		private NamedCustomDBFilter m_CurrentFilter = null;

		public FilterDescriptionControl()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
			textFilterName.ReadOnly = true;
			textBoxFilterDescription.ReadOnly = true;
			textBoxFilterDescription.Text = String.Empty;
		}

		/// <summary>
		/// Write-only. Each assignment subscribes all three handlers, so assigning the same list
		/// twice attaches them twice and DataLoad then runs twice per selection.
		/// </summary>
		internal FilterListControl theFilterListControl
		{
			set
			{
				m_FilterListControl = value;
				m_FilterListControl.FilterListSelectEvent +=new FilterListControl.FilterListSelectEventHandler(DataLoad);
				m_FilterListControl.FilterListEditEvent +=new FilterListControl.FilterListEditEventHandler(CloseControl);
				m_FilterListControl.LoadFiltersEvent +=new System.EventHandler(OnLoadFilters);			
			}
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

		public void DataLoad( object sender, FilterListSelectEventArgs ea )
		{
			m_CurrentFilter = ea.Filter;
			// A null filter leaves the name empty. For a system filter the name is then decorated,
			// so a filter shown as "Main" becomes "*Main" followed by the system-filter suffix.
			textFilterName.Text = (m_CurrentFilter != null) ? m_CurrentFilter.ToString() : String.Empty;		
			if( ea.IsStandart )
			{
				labelFilterType.Text = "Системный фильтр";
				textFilterName.Text = "*" + textFilterName.Text;
				textFilterName.Text+= " (системный фильтр)";
			}
			else
			{
				labelFilterType.Text = "Пользовательский фильтр";
			}
			// PrepareDescription appends the filter's conditions into the builder; with no filter
			// the builder is never used and the box is cleared.
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			if(m_CurrentFilter != null)
				m_CurrentFilter.PrepareDescription( sb );
			textBoxFilterDescription.Text = (m_CurrentFilter != null) ? sb.ToString() : String.Empty;
			Enabled = true;
		}

		public void CloseControl( object sender, FilterListEditEventArgs ea )
		{
			this.Visible = false;
		}

		/// <summary>
		/// Fits the type label to its text plus 20 pixels and starts the name box 5 pixels after
		/// it, keeping the box's right edge at x = 495. For example, a 150-pixel text gives a label
		/// width of 170, the box at x 175 and a box width of 320.
		/// </summary>
		private void SetLabelsSize()
		{
			// The Graphics object holds a device context, so it is disposed as soon as the
			// measurement is taken.
			Graphics g = CreateGraphics();
			SizeF siz = g.MeasureString( labelFilterType.Text, labelFilterType.Font );
			g.Dispose();
			labelFilterType.Width = (int)siz.Width + 20;
			textFilterName.Location = new Point( 5 + labelFilterType.Width, textFilterName.Location.Y );
			textFilterName.Width = 495 - textFilterName.Location.X;
		}

		public void OnLoadFilters( object sender, System.EventArgs ea )
		{
			this.Visible = true;
		}
		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.textBoxFilterDescription = new System.Windows.Forms.TextBox();
			this.labelFilterType = new System.Windows.Forms.Label();
			this.textFilterName = new System.Windows.Forms.TextBox();
			this.labelFilterDescriptionHead = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// textBoxFilterDescription
			// 
			this.textBoxFilterDescription.BackColor = System.Drawing.SystemColors.Control;
			this.textBoxFilterDescription.Enabled = false;
			this.textBoxFilterDescription.Location = new System.Drawing.Point(10, 80);
			this.textBoxFilterDescription.Multiline = true;
			this.textBoxFilterDescription.Name = "textBoxFilterDescription";
			this.textBoxFilterDescription.Size = new System.Drawing.Size(280, 304);
			this.textBoxFilterDescription.TabIndex = 8;
			this.textBoxFilterDescription.Text = "";
			// 
			// labelFilterType
			// 
			this.labelFilterType.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.labelFilterType.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(204)));
			this.labelFilterType.Location = new System.Drawing.Point(10, 10);
			this.labelFilterType.Name = "labelFilterType";
			this.labelFilterType.Size = new System.Drawing.Size(203, 23);
			this.labelFilterType.TabIndex = 9;
			// 
			// textFilterName
			// 
			this.textFilterName.BackColor = System.Drawing.SystemColors.Control;
			this.textFilterName.Enabled = false;
			this.textFilterName.Location = new System.Drawing.Point(10, 33);
			this.textFilterName.Name = "textFilterName";
			this.textFilterName.Size = new System.Drawing.Size(280, 21);
			this.textFilterName.TabIndex = 10;
			this.textFilterName.Text = "";
			// 
			// labelFilterDescriptionHead
			// 
			this.labelFilterDescriptionHead.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.labelFilterDescriptionHead.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(204)));
			this.labelFilterDescriptionHead.Location = new System.Drawing.Point(10, 63);
			this.labelFilterDescriptionHead.Name = "labelFilterDescriptionHead";
			this.labelFilterDescriptionHead.Size = new System.Drawing.Size(104, 24);
			this.labelFilterDescriptionHead.TabIndex = 11;
			this.labelFilterDescriptionHead.Text = "Условия фильтра:";
			// 
			// FilterDescriptionControl
			// 
			this.Controls.Add(this.textFilterName);
			this.Controls.Add(this.labelFilterType);
			this.Controls.Add(this.textBoxFilterDescription);
			this.Controls.Add(this.labelFilterDescriptionHead);
			this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(204)));
			this.Name = "FilterDescriptionControl";
			this.Size = new System.Drawing.Size(300, 400);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
