/*
 * Edits a lookup filter as a checked list of candidate values. The FilterItem setter reads the
 * lookup specification stored by the FilterItemSpec setter, so FilterItemSpec must be set first.
 * Setting FilterItem fills the list with every candidate the specification returns for the host
 * object and checks those already held by the filter. Reading FilterItem builds a new
 * LookupFieldFilter from the checked entries. Each selection change raises FilterChanged.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;
using GALRIRIX.Filters.Interface;
using System.Diagnostics;
using GALRIRIX.Common;


namespace GALRIRIX.Filters.Controls
{
    public class EditLookupValue : UserControl, IFieldValueEditor, IValidateable
    {
        
        private ALookupFISpec _metainfo;

        /// <summary>
        /// Host object handed to PrepareListForCombo to obtain the candidate values.
        /// </summary>
        private object home;

        public EditLookupValue(object home)
        {
            this.home = home;
            InitializeComponent();
        }

        #region Component Designer generated code

        //Required by the Windows Form Designer
        private System.ComponentModel.IContainer components = null;
        internal CheckedListBox listLookupValues;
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

        // NOTE: The following procedure is required by the Windows Form Designer
        // It can be modified using the Windows Form Designer.  
        // Do not modify it using the code editor.
        [DebuggerStepThrough()]
        private void InitializeComponent()
        {
            this.listLookupValues = new System.Windows.Forms.CheckedListBox();
            this.SuspendLayout();
            //
            //listLookupValues
            //
            this.listLookupValues.CheckOnClick = true;
            this.listLookupValues.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listLookupValues.IntegralHeight = false;
            this.listLookupValues.Location = new System.Drawing.Point(0, 0);
            this.listLookupValues.Name = "listLookupValues";
            this.listLookupValues.Size = new System.Drawing.Size(360, 288);
            this.listLookupValues.Sorted = true;
            this.listLookupValues.TabIndex = 0;
            this.listLookupValues.SelectedValueChanged += new System.EventHandler(this.listLookupValues_SelectedValueChanged);
            //
            //EditLookupValue
            //
            this.Controls.Add(this.listLookupValues);
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, (System.Byte)(204));
            this.Name = "EditLookupValue";
            this.Size = new System.Drawing.Size(360, 288);
            this.ResumeLayout(false);

        }

        #endregion

        /// <summary>
        /// Keeps the raw candidate object as Id and the display text as Text. Because the list box
        /// is sorted and shows items through ToString, Text decides both the order and the caption.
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
                return Text;
            }
        }

        public event OnModify FilterChanged;

        /// <summary>
        /// Every selection change counts as a modification, so FilterChanged always receives true
        /// here.
        /// </summary>
        private void listLookupValues_SelectedValueChanged(object sender, EventArgs e)
        {
            if (FilterChanged != null)
                FilterChanged(true);
        }

        #region IFieldValueEditor Members

        public IFilterItem FilterItem
        {
            get
            {
                // Сбор элеменов сравнения
                LookupFieldFilter fi = new LookupFieldFilter(_metainfo, true);
                // Each checked item contributes its Id, the raw object from PrepareListForCombo,
                // and not its selected member. The order follows the sorted display.
                foreach (LookupItem item in listLookupValues.CheckedItems)
                    fi.ValuesToCompareWith.Add(item.Id);
               
                return fi;
            }
            set
            {
                // Заполнение формы значениями из списка
                IList names=_metainfo.LookupSpec.PrepareListForCombo(home);
                foreach (object name in names)
                {
                    // real_name is the key compared against the filter's saved values, and
                    // show_name is the text the user sees.
                    object real_name = _metainfo.LookupSpec.GetMemberToSelect(name);
                    object show_name = _metainfo.LookupSpec.GetMemberToShowInList(name);
                    bool selected = false;
                    if (value != null)
                    {
                        // Saved values also pass through GetMemberToSelect, so a candidate is
                        // checked when both reduce to equal members. The cast throws
                        // InvalidCastException if the value is not a LookupFieldFilter.
                        foreach (object o in ((LookupFieldFilter)value).ValuesToCompareWith)
                        {
                            object v = _metainfo.LookupSpec.GetMemberToSelect(o);
                            if (real_name.Equals(v))
                            {
                                selected = true;
                                break;
                            }
                        }
                    }
                    // Candidates whose display member is null are left out, so the getter can
                    // never return them.
                    if (show_name != null)
                    {
                        listLookupValues.Items.Add(new LookupItem(name, show_name.ToString()),
                            selected ? CheckState.Checked : CheckState.Unchecked);
                    }
                }
            }
        }

        public FilterItemSpec FilterItemSpec
        {
            get { return _metainfo; }

            // The cast makes any spec that is not an ALookupFISpec throw here.
            set { _metainfo = (ALookupFISpec)value; }
        }



        #endregion

        #region IValidateableControl Members

        /// <summary>
        /// Returns a fixed 180, whatever the control's designed height of 288.
        /// </summary>
        public int ControlHeight
        {
            get {
                return 180;
            }
        }


        #endregion

        #region IValidateable Members
        /// <summary>
        /// Both validation members are empty, so no handler is hooked and no check is made for this
        /// editor.
        /// </summary>
        public void InitializeValidation(EventHandler handler)
        {
        }

        public void ValidateControls(ValidationContext context)
        {
        }
        #endregion
    }
}
