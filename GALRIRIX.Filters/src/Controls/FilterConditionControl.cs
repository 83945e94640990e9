using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

using GALRIRIX.Filters.Interface;
using GALRIRIX.Common;

namespace GALRIRIX.Filters.Controls
{
	/// <summary>
	/// Displays a single filter condition together with its value editor.
	/// </summary>
	public class FilterConditionControl : System.Windows.Forms.UserControl
	{	
		// Container Stuff
		private System.Windows.Forms.GroupBox groupBoxFilterCondition;
		private System.ComponentModel.IContainer components = null;

		// Validation Context
		private ValidationContext m_Validator;

		// Previous Editor
		private IFieldValueEditor m_Editor = null;

		// Specifies node type of the Treeview
		private NodeTag m_NodeTag = null;

		// Private copy of the filter item
		private IFilterItem m_FilterItem = null;		

		// Public accessors

		/// <summary>
		/// Specifies the filter item for the filter control
		/// </summary>
		public IFilterItem FilterItem
		{
			get { return m_FilterItem; }
			set { m_FilterItem = value; }
		}

		private object m_Home;
	
	
		// Constructor
		
		/// <summary>
		/// The constructor takes a FilterItem as the argument and
		/// also takes the item's node type.
		/// </summary>
		/// <param name="item">IFilterItem</param>
		public FilterConditionControl(IFilterItem item, NodeTag nodetag, object home)
		{
			// Automatic
			InitializeComponent();

			// Initialize context
			m_Validator = new ValidationContext();
			m_Validator.Initialize();

			// Set node type
			m_NodeTag = nodetag;
			m_Home = home;

			//Load data to controls
			DataLoad(item);
		}
		
		/// <summary>
		/// Resize control to accommodate the filter's editor
		/// </summary>
		/// <param name="width"></param> 
		public int ResizeControl(int width) 
		{
			// Height of the editor
			int height = m_Editor.ControlHeight;

			// Container
			groupBoxFilterCondition.Location = new Point(10,10);
			groupBoxFilterCondition.Size = new Size(width-20, height);
           
			// Resize control
			this.Size = new Size(width, height + 20);
			return this.Height;
		}

		// Component Disposal
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
					components.Dispose();
			}
			base.Dispose( disposing );
		}
		/// <summary>
		/// Load Filter Item into control
		/// </summary>
		public void DataLoad(IFilterItem filteritem)
		{
			// Load filter item into control to be displayed
			this.FilterItem = filteritem;
			
			// The filter condition box shows the item's title
			this.groupBoxFilterCondition.Text = FilterItem.Title;

			// Editor for the item
			LoadEditor(new Point(0,0), groupBoxFilterCondition.Width);
		}
		
		// Obtain modified filter item
		public IFilterItem GetModifiedFilterItem()
		{
			// Retrieve a copy of the editor's FilterItem and return it to the container
			m_FilterItem = (IFilterItem)m_Editor.FilterItem.Clone();
			if (m_NodeTag.wrapper != null)
				m_FilterItem = (CustomFilterItem)m_NodeTag.wrapper.Wrap(m_FilterItem);
			return m_FilterItem;
		}

		// Reload Field Editor with new type of editor
		private int LoadEditor(Point location, int width)
		{		
			// Create editor
			m_Editor = FilterItem.Specification.CreateEditor(m_Home); 

			// LOAD the editor with data
			// -------------------------
			// 1. Copy specification to editor
			m_Editor.FilterItemSpec = FilterItem.Specification;
			// 2. Copy Filter Item into editor.
			m_Editor.FilterItem = (FilterItem is SubFilterItem)? ((SubFilterItem)FilterItem).Original : FilterItem;

			// Height of editor
			int height = 10;

			// Add the new editor to the condition box
			if (m_Editor != null) 
			{
				this.groupBoxFilterCondition.Controls.Clear();
				// Cast to usercontrol
				UserControl control = m_Editor as UserControl;
				control.Dock = DockStyle.Fill;
				control.Location = location;
				control.Width = width;

				// Use preferred height
				control.Height = m_Editor.ControlHeight;
                            
				// Add control to the condition group box
				this.groupBoxFilterCondition.Controls.Add(control);

				// Adjust height if necessary
				height = m_Editor.ControlHeight;

				// Initialize Editor
				((IValidateable)m_Editor).InitializeValidation(new EventHandler(Something_Changed));
			}

			return height;
		}

		// Validation

		/// <value>ValidateControl</value>
		/// <summary>Invokes control validation and indicates condition was true or false.</summary>
		public bool ValidateControl()
		{
			//Reset validation and check validation condition
			ValidateControlConditions();

			//Validation Result
			if (m_Validator.Validated == false) 
			{
				return false;  
			}

			//Return everything is okay
			return true;
		}
		/// <value>ValidateControlConditions</value>
		/// <summary>ValidateControlConditions is the method of invoking a control to perform its validations</summary>
		private void ValidateControlConditions() 
		{         
			//Reset error state
			m_Validator.StartValidation();

			//Begin validation   
			if(groupBoxFilterCondition.Controls.Count > 0)
			{
				//We only have one editor in here
				IFieldValueEditor editor = groupBoxFilterCondition.Controls[0] as IFieldValueEditor;
				if (editor != null)
				{
					// Invoke control to validate itself
					((IValidateable)editor).ValidateControls(m_Validator);
				}
			}
		}
		/// <summary>
		/// Something_Changed is the event handler used to indicate something 
		/// changed in the form.
		/// </summary>
		private void Something_Changed (object sender, System.EventArgs e)
		{
			ValidateControlConditions();
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.groupBoxFilterCondition = new System.Windows.Forms.GroupBox();
			this.SuspendLayout();
			// 
			// groupBoxFilterCondition
			// 
			this.groupBoxFilterCondition.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.groupBoxFilterCondition.Location = new System.Drawing.Point(1, 1);
			this.groupBoxFilterCondition.Name = "groupBoxFilterCondition";
			this.groupBoxFilterCondition.Size = new System.Drawing.Size(488, 228);
			this.groupBoxFilterCondition.TabIndex = 0;
			this.groupBoxFilterCondition.TabStop = false;
			this.groupBoxFilterCondition.Text = "groupBox1";
			// 
			// FilterConditionControl
			// 
			this.Controls.Add(this.groupBoxFilterCondition);
			this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(204)));
			this.Name = "FilterConditionControl";
			this.Size = new System.Drawing.Size(490, 230);
			this.ResumeLayout(false);

		}
		#endregion

	}
}
