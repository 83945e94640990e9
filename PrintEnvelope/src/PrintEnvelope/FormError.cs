/*
 * Modal window that reports an exception. The constructor stores the exception and shrinks the
 * window so only the top panel with the messages shows. Load fills the labels and builds a detail
 * text with the time, the exception's full text and the application, OS and runtime versions. The
 * Details toggle grows or shrinks the window to reveal or hide that text. Load reads the stored
 * exception, so callers use the constructor that takes it.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Resources;
using System.Windows.Forms;

namespace PrintEnvelope
{
    /// <summary>
    /// Окно с деталями возникшей ошибки.
    /// </summary>
    /// <remarks>
    /// В приложении возникла неизвестная ошибка. 
    /// При нажатии "Details" ошибки отображаются в текстовом поле.
    /// </remarks>
    public class FormError : Form
    {
        /// <summary>
        /// Docked to fill the space under MainPanel; it is hidden only by cutting the window
        /// height, never through Visible.
        /// </summary>
        internal Panel DetailPanel;
        internal TextBox DetailTextBox;
        internal Panel MainPanel;
        internal Label InnerMessageLabel;
        internal PictureBox IconPictureBox;
        internal Label MessageLabel;
        internal CheckBox DetailsCheckBox;
        internal Label TitleLabel;
        internal Button CloseButton;

        /// <summary>
        /// Текст исключения
        /// </summary>
        protected Exception m_Exception;

        /// <summary>
        /// Nescessary to Designer.
        /// </summary>
        private System.ComponentModel.Container components = null;

        public FormError() { InitializeComponent(); }

        /// <summary>
        /// Указанным текстом исключения заполняет форму ошибки.
        /// </summary>
        /// <param name="ex">Исключение для заполнея им формы ошибки.</param>
        public FormError(Exception ex) : this()
        {
            m_Exception = ex;
            this.Text = "Ошибка — " + Application.ProductName;

            // Centers using the full designer height, then trims off everything below MainPanel
            // and its 8-pixel padding: with a client height of 427 and MainPanel at 128, Height
            // drops by 427-8-128 = 291, leaving a client area of 136.
            this.CenterToScreen();
            // Not display details
            this.Height -= (this.ClientSize.Height - 8 - MainPanel.Height);
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null) components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Nescessary for Designer
        /// </summary>
        private void InitializeComponent()
        {
            ResourceManager resources = new ResourceManager(typeof(FormError));

            this.DetailPanel = new Panel();
            this.DetailTextBox = new TextBox();
            this.MainPanel = new Panel();
            this.InnerMessageLabel = new Label();
            this.IconPictureBox = new PictureBox();
            this.MessageLabel = new Label();
            this.DetailsCheckBox = new CheckBox();
            this.TitleLabel = new Label();
            this.CloseButton = new Button();

            this.DetailPanel.SuspendLayout();
            this.MainPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlDetail
            // 
            this.DetailPanel.Controls.Add(this.DetailTextBox);
            this.DetailPanel.Dock = DockStyle.Fill;
            this.DetailPanel.DockPadding.Bottom = 8;
            this.DetailPanel.DockPadding.Top = 8;
            this.DetailPanel.Location = new Point(8, 136);
            this.DetailPanel.Name = "pnlDetail";
            this.DetailPanel.Size = new Size(550, 283);
            this.DetailPanel.TabIndex = 3;
            // 
            // txtDetail
            // 
            this.DetailTextBox.Dock = DockStyle.Fill;
            this.DetailTextBox.Location = new Point(0, 8);
            this.DetailTextBox.Multiline = true;
            this.DetailTextBox.Name = "txtDetail";
            this.DetailTextBox.ReadOnly = true;
            this.DetailTextBox.ScrollBars = ScrollBars.Vertical;
            this.DetailTextBox.Size = new Size(550, 267);
            this.DetailTextBox.TabIndex = 1;
            this.DetailTextBox.Text = "";
            // 
            // pnlMain
            // 
            this.MainPanel.Controls.Add(this.InnerMessageLabel);
            this.MainPanel.Controls.Add(this.IconPictureBox);
            this.MainPanel.Controls.Add(this.MessageLabel);
            this.MainPanel.Controls.Add(this.DetailsCheckBox);
            this.MainPanel.Controls.Add(this.TitleLabel);
            this.MainPanel.Controls.Add(this.CloseButton);
            this.MainPanel.Dock = DockStyle.Top;
            this.MainPanel.Location = new Point(8, 8);
            this.MainPanel.Name = "pnlMain";
            this.MainPanel.Size = new Size(550, 128);
            this.MainPanel.TabIndex = 2;
            // 
            // lblInnerMsg
            // 
            this.InnerMessageLabel.BackColor = System.Drawing.SystemColors.Control;
            this.InnerMessageLabel.Location = new Point(72, 56);
            this.InnerMessageLabel.Name = "lblInnerMsg";
            this.InnerMessageLabel.Size = new Size(470, 36);
            this.InnerMessageLabel.TabIndex = 5;
            this.InnerMessageLabel.UseMnemonic = false;
            // 
            // PictureBox1
            // 
            this.IconPictureBox.Image = (Image)resources.GetObject("PictureBox1.Image");
            this.IconPictureBox.Location = new Point(10, 8);
            this.IconPictureBox.Name = "PictureBox1";
            this.IconPictureBox.Size = new Size(38, 32);
            this.IconPictureBox.TabIndex = 4;
            this.IconPictureBox.TabStop = false;
            // 
            // lblMessage
            // 
            this.MessageLabel.Font = new Font("Verdana", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((Byte)(204)));
            this.MessageLabel.Location = new Point(72, 24);
            this.MessageLabel.Name = "lblMessage";
            this.MessageLabel.Size = new Size(470, 32);
            this.MessageLabel.TabIndex = 3;
            this.MessageLabel.Text = "[Описание ошибки]";
            this.MessageLabel.UseMnemonic = false;
            // 
            // chkDetails
            // 
            this.DetailsCheckBox.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.DetailsCheckBox.Appearance = Appearance.Button;
            this.DetailsCheckBox.FlatStyle = FlatStyle.System;
            this.DetailsCheckBox.Location = new Point(0, 96);
            this.DetailsCheckBox.Name = "chkDetails";
            this.DetailsCheckBox.Size = new Size(120, 24);
            this.DetailsCheckBox.TabIndex = 2;
            this.DetailsCheckBox.Text = "Подробнее";
            this.DetailsCheckBox.TextAlign = ContentAlignment.MiddleCenter;
            this.DetailsCheckBox.CheckedChanged += new EventHandler(this.DetailsCheckBox_CheckedChanged);
            // 
            // Label1
            // 
            this.TitleLabel.AutoSize = true;
            this.TitleLabel.Location = new Point(72, 4);
            this.TitleLabel.Name = "Label1";
            this.TitleLabel.Size = new Size(177, 17);
            this.TitleLabel.TabIndex = 1;
            this.TitleLabel.Text = "В приложении возникла ошибка.";
            // 
            // btnClose
            // 
            this.CloseButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.CloseButton.DialogResult = DialogResult.Cancel;
            this.CloseButton.FlatStyle = FlatStyle.System;
            this.CloseButton.Location = new Point(427, 96);
            this.CloseButton.Name = "btnClose";
            this.CloseButton.Size = new Size(120, 23);
            this.CloseButton.TabIndex = 0;
            this.CloseButton.Text = "Продолжить";
            // 
            // FormError
            // 
            this.AcceptButton = this.CloseButton;
            this.AutoScaleBaseSize = new Size(5, 14);
            this.CancelButton = this.CloseButton;
            this.ClientSize = new Size(566, 427);
            this.Controls.Add(this.DetailPanel);
            this.Controls.Add(this.MainPanel);
            this.DockPadding.All = 8;
            this.Font = new Font("Tahoma", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((Byte)(204)));
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormError";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.Manual;
            this.Tag = "Ошибка";
            this.Text = "FormError";
            this.Load += new EventHandler(this.FormError_Load);

            this.DetailPanel.ResumeLayout(false);
            this.MainPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        
        private void FormError_Load(object sender, EventArgs e)
        {
            // Message
            this.MessageLabel.Text = m_Exception.Message;
            // Without an inner exception the label keeps its empty text.
            if (m_Exception.InnerException != null) this.InnerMessageLabel.Text = m_Exception.InnerException.Message;
            // Detail
            this.DetailTextBox.Text += DateTime.Now.ToString() + "\r\n";
            // Exception.ToString adds type, message, stack trace and inner exceptions; every line
            // is appended with +=, so text already in the box is kept.
            this.DetailTextBox.Text += m_Exception.ToString() + "\r\n";
            this.DetailTextBox.Text += "App: " + Application.ProductName + " " 
                                    + Application.ProductVersion + "\r\n";
            this.DetailTextBox.Text += "OS:  " + System.Environment.OSVersion.ToString() + "\r\n";
            this.DetailTextBox.Text += "CLR: " + System.Environment.Version.ToString() + "\r\n";
            this.DetailTextBox.Text += "\r\n";
        }

        /// <summary>
        /// The step is twice MainPanel's height, 128*2 = 256, added when checked and removed when
        /// unchecked, so two toggles return to the collapsed height.
        /// </summary>
        private void DetailsCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            // Height
            int h = this.MainPanel.Height * 2;
            if (!this.DetailsCheckBox.Checked) h = -h;
            this.Height += h;
        }
    }
}
