/*
 * A 16×16 calendar icon that edits the control lying just to its left. A click finds that
 * neighbour, reads its text as a date and opens a borderless popup form holding a MonthCalendar
 * below it. When the popup closes with OK, the short date is written back. _popup is the only
 * shared state: non-null while the popup is open and reset on close.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace GALRIRIX.Common.Controls
{
	public class DatePicker : UserControl
	{
        /// <summary>
        /// Контейнер для временной формы упавающего календарика
        /// </summary>
        protected class FormCalendarPopup : Form
        {
            private MonthCalendar _calendar;

            //override Dispose to always pass false to the base class.
            protected override void Dispose(bool disposing)
            {
                base.Dispose(false);
            }

            public FormCalendarPopup()
            {
                _calendar = new MonthCalendar();
                _calendar.SizeChanged += new EventHandler(Calendar_SizeChanged);
                _calendar.DateSelected += new DateRangeEventHandler(Calendar_DateSelected);
                _calendar.KeyDown += new KeyEventHandler(Calendar_KeyDown);
                _calendar.MaxSelectionCount = 1;

                this.ShowInTaskbar = false;
                this.StartPosition = FormStartPosition.Manual;
                this.FormBorderStyle = FormBorderStyle.FixedSingle;
                this.ControlBox = false;

                this.Controls.Add(_calendar);
                Width = _calendar.Width;
                Height = _calendar.Height;
            }

            /// <summary>
            /// Clicking outside closes the popup with no DialogResult set, so nothing is written
            /// back.
            /// </summary>
            protected override void OnDeactivate(EventArgs e)
            {
                this.Close();
            }

            private void Calendar_SizeChanged(object sender, EventArgs e)
            {
                this.Width = _calendar.Width;
                this.Height = _calendar.Height;
            }

            private void Calendar_DateSelected(object sender, DateRangeEventArgs e)
            {
                // Only a date selection or Enter sets OK, which is what Popup_Closed checks.
                DialogResult = DialogResult.OK;
                this.Close();
            }

            private void Calendar_KeyDown(object sender, KeyEventArgs e)
            {
                switch (e.KeyCode)
                {
                    case Keys.Escape:
                        this.Close();
                        break;

                    case Keys.Return:
                        DialogResult = DialogResult.OK;
                        this.Close();
                        break;
                }
            }

            public DateTime Value
            {
                get { return _calendar.SelectionStart.Date; }
                // Setting both ends selects exactly one day. The getter drops the time part.
                set { _calendar.SelectionStart = value; _calendar.SelectionEnd = value; }
            }
        }
		// Свойства
        protected FormCalendarPopup _popup = null;
        private PictureBox PictureBox1;
        private System.ComponentModel.Container components = null; 
		// Конструктор
		public DatePicker()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
            // The size stays fixed at the icon size, and the control never takes focus itself.
            SetStyle(ControlStyles.FixedHeight, true);
            SetStyle(ControlStyles.FixedWidth, true);
            SetStyle(ControlStyles.Selectable, false);
		}

		#region Component Designer generated code
		// Required method for Designer support - do not modify
		// the contents of this method with the code editor.

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
					components.Dispose();
			}
			base.Dispose( disposing );
		}
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(DatePicker));
            this.PictureBox1 = new System.Windows.Forms.PictureBox();
            this.SuspendLayout();
            // 
            // PictureBox1
            // 
            this.PictureBox1.Image = ((System.Drawing.Bitmap)(resources.GetObject("PictureBox1.Image")));
            this.PictureBox1.Name = "PictureBox1";
            this.PictureBox1.Size = new System.Drawing.Size(16, 16);
            this.PictureBox1.TabIndex = 0;
            this.PictureBox1.TabStop = false;
            this.PictureBox1.Click += new System.EventHandler(this.PictureBox1_Click);
            // 
            // DatePicker1
            // 
            this.Controls.AddRange(new System.Windows.Forms.Control[] {
                    this.PictureBox1});
            this.Name = "DatePicker1";
            this.Size = new System.Drawing.Size(16, 16);
            this.ResumeLayout(false);

        }
		#endregion

		// Получаем соседний контрол
        private Control GetMyTextControl()
        {
            // The probe point lies 16 pixels left of this control at half its height, for example
            // (−16, 8) for height 16. The neighbour control must cover that point.
            var p = new Point(-16, Height / 2);
            p = PointToScreen(p);
            if (Parent == null)
                return ParentForm.GetChildAtPoint(ParentForm.PointToClient(p));
            return Parent.GetChildAtPoint(Parent.PointToClient(p));
        }
		// Свойство контрола "только для чтения"
		private bool IsMyControlReadOnly(Control ctl)
		{
			if (ctl is TextBox)
				return ((TextBox)ctl).ReadOnly || !ctl.Enabled;
			return !ctl.Enabled;

		}
		
		private void PictureBox1_Click(object sender, EventArgs e)
		{
			Control ctl = GetMyTextControl();
            if (ctl == null) return;
			if (IsMyControlReadOnly(ctl)) return;

			if (_popup == null)
			{
				_popup = new FormCalendarPopup();
				// Places the popup's top-left at the bottom-left corner of the neighbour control.
				_popup.DesktopLocation = ctl.PointToScreen(new Point(0, ctl.DisplayRectangle.Height));
				_popup.Visible = true;
				_popup.Font = new Font(ctl.Font, FontStyle.Regular);
				try
				{
					// Text that does not parse as a date opens the calendar on today.
					_popup.Value = DateTime.Parse(ctl.Text);
				}
				catch
				{
					_popup.Value = DateTime.Now;
				}
				_popup.Activate();
				// The handler is attached after the form is shown, and it resets _popup so the
				// next click opens a new popup.
				_popup.Closed += new EventHandler(Popup_Closed);
			}
			else
			{
				// A second click while the popup is open closes it instead.
				_popup.Close();
			}
		}

		private void Popup_Closed (object sender, EventArgs e)
		{
			if (_popup != null)
			{
				if (_popup.DialogResult == DialogResult.OK)
				{
					Control ctl = GetMyTextControl();
					// The neighbour is looked up again and checked for read-only, since it may
					// have changed while the popup was open.
					if (ctl != null && !IsMyControlReadOnly(ctl))
					{
						try
						{
							ctl.Text = _popup.Value.ToShortDateString();
						}
						catch
						{
							ctl.Text = String.Empty;
						}
						ctl.Focus();
					}
				}
			}
			_popup = null;
		}
	}
}
