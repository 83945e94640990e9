/*
 * Progress dialog driven by an IGenerationController's events. Init sets the bar's scale, Update
 * enlarges it when more work turns up, Step advances it by one, and Finish closes the form with
 * OK. The Cancel button closes the dialog with Cancel.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace GALRIRIX.ReportLib
{
	public class GenerationView	: System.Windows.Forms.Form
	{
		private System.Windows.Forms.ProgressBar progressBar;
		private System.Windows.Forms.Button btnCancel;

		private System.ComponentModel.Container components = null;

		public GenerationView(IGenerationController controller)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// The handlers are attached here and never detached, so the controller's events keep a
			// reference to this form.
			// They run on the window's thread: the controller raises its events on the generating thread,
			// which may finish before the window is shown.
			CreateHandle();
			controller.GenerationInit += delegate(object s, GenerationEventArgs e) { _Post(new GenerationEventHandler(controller_GenerationInit), s, e); };
			controller.GenerationUpdate += delegate(object s, GenerationEventArgs e) { _Post(new GenerationEventHandler(controller_GenerationUpdate), s, e); };
			controller.GenerationStep += delegate(object s, EventArgs e) { _Post(new EventHandler(controller_GenerationStep), s, e); };
			controller.GenerationFinish += delegate(object s, EventArgs e) { _Post(new EventHandler(controller_GenerationFinish), s, e); };
		}

		private void _Post(Delegate handler, object sender, EventArgs e)
		{
			if (IsHandleCreated)
				BeginInvoke(handler, new object[] { sender, e });
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.progressBar = new System.Windows.Forms.ProgressBar();
			this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
			// 
			// progressBar
			// 
			this.progressBar.Location = new System.Drawing.Point(8, 8);
			this.progressBar.Name = "progressBar";
			this.progressBar.Size = new System.Drawing.Size(392, 24);
			this.progressBar.TabIndex = 0;
			//
			// btnCancel
			//
			this.btnCancel.DialogResult = DialogResult.Cancel;
			this.btnCancel.FlatStyle = FlatStyle.System;
            this.btnCancel.Location = new System.Drawing.Point(320, 40);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(80, 24);
			this.btnCancel.TabIndex = 1;
            this.btnCancel.Text = "Отмена";
			// 
			// GenerationView
			//
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(408, 70);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.progressBar);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.MinimizeBox = false;
			this.Name = "GenerationView";
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "Генерация документа";

            this.ResumeLayout(false);
		}
		#endregion

		private void controller_GenerationInit(object sender, GenerationEventArgs e)
		{
			// Here e.Count is the whole scale, whereas in GenerationUpdate it is an amount added
			// to the current maximum.
			progressBar.Maximum = e.Count;
			progressBar.Step = 1;
			progressBar.Value = 0;
		}

		private void controller_GenerationUpdate(object sender, GenerationEventArgs e)
		{
			progressBar.Maximum += e.Count;
		}

		private void controller_GenerationStep(object sender, System.EventArgs e)
		{
			// The guard keeps Value within Maximum, since ProgressBar throws
			// ArgumentOutOfRangeException beyond it; surplus steps are ignored.
			if (progressBar.Value < progressBar.Maximum)
				progressBar.Value += 1; 
		}

		private void controller_GenerationFinish(object sender, System.EventArgs e)
		{
			this.DialogResult = DialogResult.OK;
			this.Close();
		}
	}

}
