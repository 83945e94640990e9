/*
 * Modal dialog that edits one condition of a NamedCustomDBFilter and hands the result back through
 * CurrentFilterItem. The constructor loads the filter and has its FieldSpecificators fill the
 * parameter combo through the AddSpecNode callback, then either loads an existing condition by
 * index or starts empty. Choosing a parameter builds a value editor from its node tag, docks it in
 * the panel and wires the editor's change and validation callbacks back to the dialog. On OK the
 * editor's item is cloned, wrapped if the parameter has a wrapper, and marked as filled or as
 * asked for at call time according to the radio buttons. m_FilterNodeTags must stay index-aligned
 * with the combo items.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Resources;
using GALRIRIX.Common;
using GALRIRIX.Filters.Interface;

namespace  GALRIRIX.Filters.Dialogs
{
    public class FilterConditionDialog : System.Windows.Forms.Form, IFilterSpecificatorList
    {
        /// <summary>
        /// Entry i is the NodeTag for combo item i, or null for an item added without a tag, which
        /// is shown in brackets.
        /// </summary>
        private ArrayList m_FilterNodeTags;

		/// <summary>
		/// Wrapper of the chosen parameter, applied to the cloned item on OK. It is null when the
		/// parameter has none or when the chosen item has no tag.
		/// </summary>
		private IWrapper m_ModifyFilterWrapper;
        private IFilterItem m_ModifyFilterItem;
        /// <summary>
        /// Collects results from the active editor; AddCondition refuses to finish while it reports
        /// not validated.
        /// </summary>
        private ValidationContext m_Validator;

        private NamedCustomDBFilter m_Filter;

        /// <summary>
        /// Picks the OK button caption in the selection handler. It is set when an existing
        /// condition is loaded or after a parameter is picked, and cleared by AddCondition.
        /// </summary>
        private bool m_IsChanging;

        /// <summary>
        /// Passed unchanged to every CreateEditor call.
        /// </summary>
        private object m_Home;

        /// <summary>
        /// Result of the dialog; it stays null unless OK finds an editor in the panel and
        /// validation passes.
        /// </summary>
        private CustomFilterItem m_FilterItem;
        private System.Windows.Forms.Label labelConditionSpecificator;
        private System.Windows.Forms.ComboBox cmbConditionSpecificator;
        internal System.Windows.Forms.Button buttonAddCondition;
        internal System.Windows.Forms.Panel pnlFilterValueEditor;
        private System.Windows.Forms.Label labelConditionEditor;
        internal System.Windows.Forms.Button buttonCancelModify;

        /// <summary>
        /// Null when no filter is set; in that case the setter does nothing.
        /// </summary>
        private System.Collections.ArrayList m_FilterValues
        {
            get
            {
                System.Collections.ArrayList result = null;
                if ((m_Filter != null))
                    result = m_Filter.FieldFilters;
                return result;
            }
            set
            {
                if (m_Filter != null)
                    m_Filter.FieldFilters = value;
                return;
            }
        }

        /// <summary>
        /// Assigning a filter also starts a new tag list. It must come before
        /// PrepareSpecificatorList refills the combo, or the tags and the items would no longer
        /// line up.
        /// </summary>
        internal NamedCustomDBFilter Filter
		{
			set
            {
                m_Filter = value;
                m_FilterNodeTags = new System.Collections.ArrayList();
            }
		}

		internal CustomFilterItem CurrentFilterItem
		{
			get
			{
				return m_FilterItem;
			}
		}
        private System.Windows.Forms.RadioButton radioButtonFill;
        private System.Windows.Forms.RadioButton radioButtonNotFill;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;


        /// <summary>
        /// A modifiedindex of -1 or lower opens the dialog in add mode; any other value must be a
        /// valid index into the filter's FieldFilters. In add mode AddCondition finds the panel
        /// empty and only clears m_IsChanging. When iscustomsettable is false, the option to give
        /// the value at call time is disabled.
        /// </summary>
        public FilterConditionDialog(NamedCustomDBFilter filter, int modifiedindex, object home, bool iscustomsettable )
		{
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            m_Home = home;
            m_Validator = new ValidationContext();

            this.DialogLoad( filter );

            if (modifiedindex > -1)
                ChangeCondition(modifiedindex);
            else
                AddCondition();

            if ( !iscustomsettable )
                this.radioButtonNotFill.Enabled = false;

        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

		private void PrepareSpecificatorList()
        {
            cmbConditionSpecificator.Items.Clear();
            // Заполнение списка условий 
            if (m_Filter != null)
                m_Filter.FieldSpecificators.Fill(this);
        }

		/// <summary>
		/// Called back by Fill. It adds one combo item and its tag at the same position. A null tag
		/// gives an item shown as "[text]", and picking that item creates no editor.
		/// </summary>
		public void AddSpecNode( string text, NodeTag node_tag )
        {
            if ( node_tag == null )
                this.cmbConditionSpecificator.Items.Add("[" + text + "]");
            else
                this.cmbConditionSpecificator.Items.Add(text);

            m_FilterNodeTags.Add( node_tag );
            return;
        }

        /// <summary>
        /// Linear search that returns the first non-null tag whose id matches, or null if there is
        /// none.
        /// </summary>
        private NodeTag FindNodeTag(string id)
        {
            NodeTag result = null;
            foreach (NodeTag node_tag in m_FilterNodeTags)
            {
                if ((node_tag != null)&&(node_tag.id == id))
                {
                    result = node_tag;
                    break;
                }
            }
            return result;
        }

        private void RemoveEditor()
        {
            // the removed editors are disposed, with their handles and subscriptions to the dialog
            for (int i = this.pnlFilterValueEditor.Controls.Count - 1; i >= 0; i--)
                this.pnlFilterValueEditor.Controls[i].Dispose();
            this.pnlFilterValueEditor.Controls.Clear();
        }

		/// <summary>
		/// Restores an existing condition: it sets the radio buttons from IsFilled, selects the
		/// condition's parameter in the combo, then builds an editor on the stored item.
		/// </summary>
		private void LoadEditor(int modifyindex)
        {
            CustomFilterItem filter_item = (CustomFilterItem)m_FilterValues[modifyindex];
            if (filter_item.IsFilled)
            {
                this.radioButtonFill.Checked = true;
                this.radioButtonNotFill.Checked = false;
            }
            else
            {
                this.radioButtonFill.Checked = false;
                this.radioButtonNotFill.Checked = true;
            }
           
            NodeTag node_tag = FindNodeTag(filter_item.id);

            // Setting SelectedIndex fires the selection handler, which builds a fresh editor on a
            // new field; the code below then replaces that editor with one bound to the stored
            // item.
            this.cmbConditionSpecificator.SelectedIndex = m_FilterNodeTags.IndexOf(node_tag);

            m_ModifyFilterItem = filter_item;
            m_ModifyFilterWrapper = node_tag.wrapper;

            IFieldValueEditor value_editor = m_ModifyFilterItem.Specification.CreateEditor( m_Home );
            value_editor.FilterItemSpec = m_ModifyFilterItem.Specification;
            // For a SubFilterItem the editor is given its Original rather than the sub-item.
            // AddCondition later clones that item and wraps it again with the parameter's wrapper.
            value_editor.FilterItem = !(m_ModifyFilterItem is SubFilterItem) ? m_ModifyFilterItem : (m_ModifyFilterItem as SubFilterItem).Original;
            if (value_editor != null)
            {
                UserControl user_control_value_editor = value_editor as UserControl;
                user_control_value_editor.Dock = DockStyle.Fill;
                value_editor.FilterChanged += this.OnChangeFilterCondtion;

                // Drops the editor added by the selection handler, so the panel holds a single
                // control and Controls[0] is the active editor.
                RemoveEditor();

                this.pnlFilterValueEditor.Controls.Add(user_control_value_editor);

                this.buttonCancelModify.Text = "Отменить изменение";
                this.buttonCancelModify.Enabled = true;
                this.labelConditionEditor.Enabled = true;
                this.labelConditionSpecificator.Enabled = true;
                this.cmbConditionSpecificator.Enabled = true;

                (value_editor as IValidateable).InitializeValidation(this.Something_Changed);
                // Validates once at the start, so the validator already reflects the loaded values
                // before any edit.
                this.ValidateControls();
            }
        }
        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.labelConditionSpecificator = new System.Windows.Forms.Label();
            this.cmbConditionSpecificator = new System.Windows.Forms.ComboBox();
            this.buttonAddCondition = new System.Windows.Forms.Button();
            this.pnlFilterValueEditor = new System.Windows.Forms.Panel();
            this.labelConditionEditor = new System.Windows.Forms.Label();
            this.buttonCancelModify = new System.Windows.Forms.Button();
            this.radioButtonFill = new System.Windows.Forms.RadioButton();
            this.radioButtonNotFill = new System.Windows.Forms.RadioButton();
            this.SuspendLayout();
            // 
            // labelConditionSpecificator
            // 
            this.labelConditionSpecificator.AutoSize = true;
            this.labelConditionSpecificator.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.labelConditionSpecificator.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(204)));
            this.labelConditionSpecificator.Location = new System.Drawing.Point(10, 10);
            this.labelConditionSpecificator.Name = "labelConditionSpecificator";
            this.labelConditionSpecificator.Size = new System.Drawing.Size(66, 17);
            this.labelConditionSpecificator.TabIndex = 8;
            this.labelConditionSpecificator.Text = "Параметр:";
            // 
            // cmbConditionSpecificator
            // 
            this.cmbConditionSpecificator.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.cmbConditionSpecificator.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbConditionSpecificator.Location = new System.Drawing.Point(90, 10);
            this.cmbConditionSpecificator.MaxDropDownItems = 16;
            this.cmbConditionSpecificator.Name = "cmbConditionSpecificator";
            this.cmbConditionSpecificator.Size = new System.Drawing.Size(390, 21);
            this.cmbConditionSpecificator.TabIndex = 9;
            this.cmbConditionSpecificator.SelectedIndexChanged += new System.EventHandler(this.cmbConditionSpecificator_SelectedIndexChanged);
            // 
            // buttonAddCondition
            // 
            this.buttonAddCondition.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonAddCondition.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonAddCondition.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.buttonAddCondition.Location = new System.Drawing.Point(126, 209);
            this.buttonAddCondition.Name = "buttonAddCondition";
            this.buttonAddCondition.Size = new System.Drawing.Size(170, 24);
            this.buttonAddCondition.TabIndex = 13;
            this.buttonAddCondition.Text = "Добавить условие";
            this.buttonAddCondition.Click += new System.EventHandler(this.buttonAddCondition_Click);
            // 
            // pnlFilterValueEditor
            // 
            this.pnlFilterValueEditor.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlFilterValueEditor.Location = new System.Drawing.Point(40, 120);
            this.pnlFilterValueEditor.Name = "pnlFilterValueEditor";
            this.pnlFilterValueEditor.Size = new System.Drawing.Size(440, 80);
            this.pnlFilterValueEditor.TabIndex = 11;
            // 
            // labelConditionEditor
            // 
            this.labelConditionEditor.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.labelConditionEditor.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(204)));
            this.labelConditionEditor.Location = new System.Drawing.Point(10, 50);
            this.labelConditionEditor.Name = "labelConditionEditor";
            this.labelConditionEditor.Size = new System.Drawing.Size(150, 20);
            this.labelConditionEditor.TabIndex = 10;
            this.labelConditionEditor.Text = "Условие и значение:";
            // 
            // buttonCancelModify
            // 
            this.buttonCancelModify.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonCancelModify.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancelModify.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.buttonCancelModify.Location = new System.Drawing.Point(310, 209);
            this.buttonCancelModify.Name = "buttonCancelModify";
            this.buttonCancelModify.Size = new System.Drawing.Size(170, 24);
            this.buttonCancelModify.TabIndex = 12;
            this.buttonCancelModify.Text = "Отменить изменения";
            this.buttonCancelModify.Click += new System.EventHandler(this.buttonCancelModify_Click);
            // 
            // radioButtonFill
            // 
            this.radioButtonFill.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.radioButtonFill.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(204)));
            this.radioButtonFill.Location = new System.Drawing.Point(20, 96);
            this.radioButtonFill.Name = "radioButtonFill";
            this.radioButtonFill.Size = new System.Drawing.Size(186, 24);
            this.radioButtonFill.TabIndex = 14;
            this.radioButtonFill.Text = "Указать точное значение";
            this.radioButtonFill.CheckedChanged += new System.EventHandler(this.radioButtonFill_CheckedChanged);
            // 
            // radioButtonNotFill
            // 
            this.radioButtonNotFill.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.radioButtonNotFill.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(204)));
            this.radioButtonNotFill.Location = new System.Drawing.Point(20, 72);
            this.radioButtonNotFill.Name = "radioButtonNotFill";
            this.radioButtonNotFill.Size = new System.Drawing.Size(210, 24);
            this.radioButtonNotFill.TabIndex = 15;
            this.radioButtonNotFill.Text = "Указать при вызове фильтра";
            this.radioButtonNotFill.CheckedChanged += new System.EventHandler(this.radioButtonNotFill_CheckedChanged);
            // 
            // FilterConditionDialog
            // 
            this.AcceptButton = this.buttonAddCondition;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
            this.CancelButton = this.buttonCancelModify;
            this.ClientSize = new System.Drawing.Size(492, 243);
            this.Controls.Add(this.labelConditionSpecificator);
            this.Controls.Add(this.cmbConditionSpecificator);
            this.Controls.Add(this.buttonAddCondition);
            this.Controls.Add(this.pnlFilterValueEditor);
            this.Controls.Add(this.labelConditionEditor);
            this.Controls.Add(this.buttonCancelModify);
            this.Controls.Add(this.radioButtonFill);
            this.Controls.Add(this.radioButtonNotFill);
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(204)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FilterConditionDialog";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "FilterConditionDialog";
            this.Closing += new System.ComponentModel.CancelEventHandler(this.FilterConditionDialog_Closing);
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// Turns the panel's editor into the dialog result. If validation fails, it warns, keeps the
        /// dialog open for a correction and returns early, leaving both m_FilterItem and
        /// m_IsChanging untouched.
        /// </summary>
        private void AddCondition()
        {
            IFieldValueEditor value_editor = null;
            if (this.pnlFilterValueEditor.Controls.Count > 0)
            {
                value_editor = this.pnlFilterValueEditor.Controls[0] as IFieldValueEditor;
                if (value_editor != null)
                {
                    if (!m_Validator.Validated)
                    {
                        Alert.Warning(this, "Некоторые поля содержат некорректные значения.");
                        DialogResult = System.Windows.Forms.DialogResult.None;
                        return;
                    }

                    // Clones the item so the editor's working item is not the one handed back; a
                    // wrapper, if any, is applied to the clone.
                    CustomFilterItem item = (CustomFilterItem)value_editor.FilterItem.Clone();
					if (m_ModifyFilterWrapper != null)
						item = (CustomFilterItem)m_ModifyFilterWrapper.Wrap(item);

                    //Условие введено
                    item.IsFilled = (radioButtonFill.Checked);
                    m_FilterItem = item;
                }
            }
            m_IsChanging = false;
        }

        /// <summary>
        /// Изменение параметров фильтрации
        /// </summary>
        private void ChangeCondition(int modifiedindex)
        {
            m_IsChanging = true;
            PrepareSpecificatorList();

            LoadEditor(modifiedindex);
        }

        /// <summary>
        /// Инициализация диалога, подготовка формы
        /// </summary>
        public void DialogLoad(NamedCustomDBFilter filter)
        {
            // Resets the dialog to the add state: no parameter is selected and the exact-value
            // option is checked. Both buttons stay disabled until a parameter is picked or the
            // editor reports a change.
            cmbConditionSpecificator.SelectedIndex = -1;
            cmbConditionSpecificator.Enabled = true;
            this.buttonCancelModify.Enabled = false;
            this.buttonAddCondition.Enabled = false;
            this.Text = "Редактируемое условие";
            CheckRadioButtons(true);

            Filter = filter;
            PrepareSpecificatorList();

            m_ModifyFilterWrapper = null;
            m_ModifyFilterItem = null;
            m_Validator.Initialize();
        }

		/// <summary>
		/// Handler for the editor's FilterChanged. Any change enables both buttons, and the bool
		/// argument is ignored.
		/// </summary>
		private void OnChangeFilterCondtion( bool arg )
        {
            this.buttonAddCondition.Enabled = true;
            this.buttonCancelModify.Enabled = true;
        }

        /// <summary>
        /// Restarts the validator, then lets the editor at Controls[0] report into it.
        /// </summary>
        private void ValidateControls()
        {
            m_Validator.StartValidation();

            if (this.pnlFilterValueEditor.Controls.Count > 0)
            {
                IFieldValueEditor value_editor = this.pnlFilterValueEditor.Controls[0] as IFieldValueEditor;

                if (value_editor != null)
                {
                    (value_editor as IValidateable).ValidateControls(m_Validator);
                }
            }
        }

        /// <summary>
        /// Handed to the editor through InitializeValidation, so every edit runs validation again.
        /// </summary>
        void Something_Changed(object sender, EventArgs e)
        {
            this.ValidateControls();
        }

        /// <summary>
        /// Enables the value editor when an exact value is chosen; the NotFill handler below
        /// disables it.
        /// </summary>
        private void radioButtonFill_CheckedChanged(object sender, EventArgs e)
        {
            this.pnlFilterValueEditor.Enabled = true;
        }

        private void radioButtonNotFill_CheckedChanged(object sender, EventArgs e)
        {
            this.pnlFilterValueEditor.Enabled = false;
        }

        /// <summary>
        /// Sets both radio buttons and the panel together so they cannot disagree; passing true
        /// means an exact value.
        /// </summary>
        private void CheckRadioButtons(bool check)
        {
            this.radioButtonFill.Checked = check;
            this.pnlFilterValueEditor.Enabled = check;
            this.radioButtonNotFill.Checked = !check;
        }

        /// <summary>
        /// The caption is chosen from m_IsChanging before that flag is set at the end. In add mode
        /// the first pick therefore shows the add caption and later picks show the save caption. A
        /// tagless item leaves the panel empty, so OK then produces no item.
        /// </summary>
        private void cmbConditionSpecificator_SelectedIndexChanged(object sender, EventArgs e)
        {
            buttonAddCondition.Text = (m_IsChanging) ? "Сохранить изменения" : "Добавить условие";

            if (cmbConditionSpecificator.SelectedItem == null)
                return;

            this.buttonAddCondition.Enabled = true;
            this.buttonCancelModify.Enabled = true;

            RemoveEditor();
            // Valid only because m_FilterNodeTags and the combo items share their indices.
            NodeTag node_tag = (NodeTag)m_FilterNodeTags[this.cmbConditionSpecificator.SelectedIndex];
            
            m_ModifyFilterWrapper = null;
            IFieldValueEditor value_editor = null;
            if (node_tag != null)
            {
                m_ModifyFilterWrapper = node_tag.wrapper;

                value_editor = node_tag.ItemSpec.CreateEditor(m_Home);
                value_editor.FilterItemSpec = node_tag.ItemSpec;
                // Each pick starts from a new field made by CreateField, so values entered for a
                // previous parameter are not carried over.
                value_editor.FilterItem = node_tag.ItemSpec.CreateField();
            }

            if (value_editor != null)
            {
                UserControl uc = value_editor as UserControl;
                uc.Dock = DockStyle.Fill;

                this.pnlFilterValueEditor.Controls.Add(uc);

                value_editor.FilterChanged += new OnModify(OnChangeFilterCondtion);

                (value_editor as IValidateable).InitializeValidation(this.Something_Changed);
                this.ValidateControls();
            }

            m_IsChanging = true;
        }


        /// <summary>
        /// A null result, for example when no editor is present, turns the button's OK into No for
        /// the caller, and setting DialogResult closes the modal form. When validation failed,
        /// AddCondition has set None and the dialog stays open.
        /// </summary>
        private void buttonAddCondition_Click(object sender, EventArgs e)
        {
            AddCondition();
            if (m_FilterItem == null && DialogResult != System.Windows.Forms.DialogResult.None)
                DialogResult = System.Windows.Forms.DialogResult.No;
        }

        private void buttonCancelModify_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Under Mono the OK button closes the dialog as it sets DialogResult, before its Click
        /// runs; invalid values in the editor keep the dialog open, and AddCondition then warns.
        /// </summary>
        private void FilterConditionDialog_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (DialogResult == System.Windows.Forms.DialogResult.OK && this.pnlFilterValueEditor.Controls.Count > 0 && !m_Validator.Validated)
                e.Cancel = true;
        }
    }
}
