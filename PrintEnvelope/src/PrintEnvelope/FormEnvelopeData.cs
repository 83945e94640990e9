/*
 * Dialog for editing the sender and recipient fields of an envelope. The caller must assign Data
 * before showing it. On Load the form positions itself against Owner and copies the six Data
 * fields into the text boxes. OK writes the box contents back into data, which the caller then
 * reads through Data. Cancel only closes the dialog, so data keeps its previous values even if the
 * recipient boxes were cleared on screen.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using static PrintEnvelope.PrintEnvelope;

namespace PrintEnvelope
{
    public class FormEnvelopeData : Form
    {
        internal Button ClearToFieldsButton;
        internal Label FromNameLabel;
        internal TextBox FromNameTextBox;
        /// <summary>
        /// Hides Form.CancelButton with a button of the same name, so InitializeComponent assigns
        /// the form-level cancel button through base.CancelButton.
        /// </summary>
        internal new Button CancelButton;
        internal Button OkButton;
        internal TextBox FromAddrTextBox;
        internal Label FromAddrLabel;
        internal TextBox FromIndexTextBox;
        internal Label FromIndexLabel;
        internal TextBox ToNameTextBox;
        internal TextBox ToIndexTextBox;
        internal TextBox ToAddrTextBox;
        internal Label ToAddrLabel;
        internal Label ToIndexLabel;
        internal Label ToNameLabel;
        internal GroupBox FromGroupBox;
        internal Label FromIndexHintLabel;
        internal GroupBox ToGroupBox;
        internal Label ToIndexHintLabel;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        public FormEnvelopeData() { InitializeComponent(); }

        private PrintEnvelopeData data;
        /// <summary>
        /// Read by FillFields during Load, so it has to be assigned before the form is shown.
        /// </summary>
        public PrintEnvelopeData Data
        {
            get { return data; }
            set { data = value; }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null) components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.ClearToFieldsButton = new Button();
            this.FromNameLabel = new Label();
            this.FromNameTextBox = new TextBox();
            this.CancelButton = new Button();
            this.OkButton = new Button();
            this.FromAddrTextBox = new TextBox();
            this.FromAddrLabel = new Label();
            this.FromIndexTextBox = new TextBox();
            this.FromIndexLabel = new Label();
            this.ToNameTextBox = new TextBox();
            this.ToIndexTextBox = new TextBox();
            this.ToAddrTextBox = new TextBox();
            this.ToAddrLabel = new Label();
            this.ToIndexLabel = new Label();
            this.ToNameLabel = new Label();
            this.FromGroupBox = new GroupBox();
            this.FromIndexHintLabel = new Label();
            this.ToGroupBox = new GroupBox();
            this.ToIndexHintLabel = new Label();

            FromGroupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnClearToFields
            // 
            this.ClearToFieldsButton.FlatStyle = FlatStyle.System;
            this.ClearToFieldsButton.Location = new Point(75, 301);
            this.ClearToFieldsButton.Name = "btnClearToFields";
            this.ClearToFieldsButton.Size = new Size(252, 23);
            this.ClearToFieldsButton.TabIndex = 36;
            this.ClearToFieldsButton.Text = "Очистить адрес получателя";
            this.ClearToFieldsButton.Click += new EventHandler(ClearToFieldsButton_Click);
            // 
            // Label1
            // 
            this.FromNameLabel.AutoSize = true;
            this.FromNameLabel.Location = new Point(15, 37);
            this.FromNameLabel.Name = "Label1";
            this.FromNameLabel.Size = new Size(48, 17);
            this.FromNameLabel.TabIndex = 22;
            this.FromNameLabel.Text = "От кого:";
            // 
            // txtFromName
            // 
            this.FromNameTextBox.Location = new Point(75, 33);
            this.FromNameTextBox.Name = "txtFromName";
            this.FromNameTextBox.Size = new Size(420, 21);
            this.FromNameTextBox.TabIndex = 23;
            this.FromNameTextBox.Text = "";
            // 
            // btnCancel
            // 
            this.CancelButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.CancelButton.DialogResult = DialogResult.Cancel;
            this.CancelButton.FlatStyle = FlatStyle.System;
            this.CancelButton.Location = new Point(411, 350);
            this.CancelButton.Name = "btnCancel";
            this.CancelButton.Size = new Size(96, 24);
            this.CancelButton.TabIndex = 38;
            this.CancelButton.Text = "Отмена";
            // 
            // btnOK
            // 
            this.OkButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.OkButton.DialogResult = DialogResult.OK;
            this.OkButton.FlatStyle = FlatStyle.System;
            this.OkButton.Location = new Point(307, 350);
            this.OkButton.Name = "btnOK";
            this.OkButton.Size = new Size(96, 24);
            this.OkButton.TabIndex = 37;
            this.OkButton.Text = "ОК";
            this.OkButton.Click += new EventHandler(this.OkButton_Click);
            // 
            // txtFromAddr
            // 
            this.FromAddrTextBox.AcceptsReturn = true;
            this.FromAddrTextBox.Location = new Point(75, 57);
            this.FromAddrTextBox.Multiline = true;
            this.FromAddrTextBox.Name = "txtFromAddr";
            this.FromAddrTextBox.Size = new Size(320, 48);
            this.FromAddrTextBox.TabIndex = 25;
            this.FromAddrTextBox.Text = "";
            this.FromAddrTextBox.WordWrap = false;
            // 
            // Label2
            // 
            this.FromAddrLabel.AutoSize = true;
            this.FromAddrLabel.Location = new Point(15, 61);
            this.FromAddrLabel.Name = "Label2";
            this.FromAddrLabel.Size = new Size(45, 17);
            this.FromAddrLabel.TabIndex = 24;
            this.FromAddrLabel.Text = "Откуда:";
            // 
            // txtFromIndex
            // 
            this.FromIndexTextBox.Location = new Point(75, 109);
            this.FromIndexTextBox.MaxLength = 6;
            this.FromIndexTextBox.Name = "txtFromIndex";
            this.FromIndexTextBox.Size = new Size(52, 21);
            this.FromIndexTextBox.TabIndex = 27;
            this.FromIndexTextBox.Text = "";
            // 
            // Label3
            // 
            this.FromIndexLabel.AutoSize = true;
            this.FromIndexLabel.Location = new Point(15, 113);
            this.FromIndexLabel.Name = "Label3";
            this.FromIndexLabel.Size = new Size(45, 17);
            this.FromIndexLabel.TabIndex = 26;
            this.FromIndexLabel.Text = "Индекс:";
            // 
            // txtToName
            // 
            this.ToNameTextBox.AcceptsReturn = true;
            this.ToNameTextBox.Location = new Point(75, 169);
            this.ToNameTextBox.Multiline = true;
            this.ToNameTextBox.Name = "txtToName";
            this.ToNameTextBox.Size = new Size(320, 36);
            this.ToNameTextBox.TabIndex = 29;
            this.ToNameTextBox.Text = "";
            // 
            // txtToIndex
            // 
            this.ToIndexTextBox.Location = new Point(75, 273);
            this.ToIndexTextBox.MaxLength = 6;
            this.ToIndexTextBox.Name = "txtToIndex";
            this.ToIndexTextBox.Size = new Size(52, 21);
            this.ToIndexTextBox.TabIndex = 34;
            this.ToIndexTextBox.Text = "";
            // 
            // txtToAddr
            // 
            this.ToAddrTextBox.AcceptsReturn = true;
            this.ToAddrTextBox.Location = new Point(75, 209);
            this.ToAddrTextBox.Multiline = true;
            this.ToAddrTextBox.Name = "txtToAddr";
            this.ToAddrTextBox.Size = new Size(320, 60);
            this.ToAddrTextBox.TabIndex = 32;
            this.ToAddrTextBox.Text = "";
            this.ToAddrTextBox.WordWrap = false;
            // 
            // Label4
            // 
            this.ToAddrLabel.AutoSize = true;
            this.ToAddrLabel.Location = new Point(15, 213);
            this.ToAddrLabel.Name = "Label4";
            this.ToAddrLabel.Size = new Size(33, 17);
            this.ToAddrLabel.TabIndex = 30;
            this.ToAddrLabel.Text = "Куда:";
            // 
            // Label5
            // 
            this.ToIndexLabel.AutoSize = true;
            this.ToIndexLabel.Location = new Point(15, 277);
            this.ToIndexLabel.Name = "Label5";
            this.ToIndexLabel.Size = new Size(45, 17);
            this.ToIndexLabel.TabIndex = 33;
            this.ToIndexLabel.Text = "Индекс:";
            // 
            // Label6
            // 
            this.ToNameLabel.AutoSize = true;
            this.ToNameLabel.Location = new Point(15, 173);
            this.ToNameLabel.Name = "Label6";
            this.ToNameLabel.Size = new Size(34, 17);
            this.ToNameLabel.TabIndex = 28;
            this.ToNameLabel.Text = "Кому:";
            // 
            // GroupBox2
            // 
            this.FromGroupBox.Controls.Add(this.FromIndexHintLabel);
            this.FromGroupBox.FlatStyle = FlatStyle.System;
            this.FromGroupBox.Location = new Point(11, 11);
            this.FromGroupBox.Name = "GroupBox2";
            this.FromGroupBox.Size = new Size(496, 130);
            this.FromGroupBox.TabIndex = 21;
            this.FromGroupBox.TabStop = false;
            this.FromGroupBox.Text = "Обратный адрес";
            // 
            // Label9
            // 
            this.FromIndexHintLabel.AutoSize = true;
            this.FromIndexHintLabel.ForeColor = System.Drawing.SystemColors.GrayText;
            this.FromIndexHintLabel.Location = new Point(124, 100);
            this.FromIndexHintLabel.Name = "Label9";
            this.FromIndexHintLabel.Size = new Size(145, 17);
            this.FromIndexHintLabel.TabIndex = 8;
            this.FromIndexHintLabel.Text = "Индекс места отправления";
            // 
            // GroupBox1
            // 
            this.ToGroupBox.FlatStyle = FlatStyle.System;
            this.ToGroupBox.Location = new Point(11, 145);
            this.ToGroupBox.Name = "GroupBox1";
            this.ToGroupBox.Size = new Size(496, 192);
            this.ToGroupBox.TabIndex = 31;
            this.ToGroupBox.TabStop = false;
            this.ToGroupBox.Text = "Адрес получателя";
            // 
            // Label10
            // 
            this.ToIndexHintLabel.AutoSize = true;
            this.ToIndexHintLabel.ForeColor = System.Drawing.SystemColors.GrayText;
            this.ToIndexHintLabel.Location = new Point(135, 277);
            this.ToIndexHintLabel.Name = "Label10";
            this.ToIndexHintLabel.Size = new Size(139, 17);
            this.ToIndexHintLabel.TabIndex = 35;
            this.ToIndexHintLabel.Text = "Индекс места назначения";
            // 
            // FormEnvelopeData
            // 
            this.AcceptButton = this.OkButton;
            this.AutoScaleBaseSize = new Size(5, 14);
            base.CancelButton = this.CancelButton;
            this.ClientSize = new Size(518, 384);
            this.Controls.Add(this.ClearToFieldsButton);
            this.Controls.Add(this.FromNameLabel);
            this.Controls.Add(this.FromNameTextBox);
            this.Controls.Add(this.CancelButton);
            this.Controls.Add(this.OkButton);
            this.Controls.Add(this.FromAddrTextBox);
            this.Controls.Add(this.FromAddrLabel);
            this.Controls.Add(this.FromIndexTextBox);
            this.Controls.Add(this.FromIndexLabel);
            this.Controls.Add(this.ToNameTextBox);
            this.Controls.Add(this.ToIndexTextBox);
            this.Controls.Add(this.ToAddrTextBox);
            this.Controls.Add(this.ToAddrLabel);
            this.Controls.Add(this.ToIndexLabel);
            this.Controls.Add(this.ToNameLabel);
            this.Controls.Add(this.FromGroupBox);
            this.Controls.Add(this.ToGroupBox);
            this.Controls.Add(this.ToIndexHintLabel);
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((Byte)(204)));
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormEnvelopeData";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Печать конверта — Данные";
            this.Load += new EventHandler(FormEnvelopeData_Load);

            FromGroupBox.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private void FormEnvelopeData_Load(object sender, EventArgs e)
        {
            // Owner must be set when the form is shown, because its bounds are read here; this
            // overrides the CenterParent start position. The top sits 20 pixels below the owner's
            // top, and the right edge sits 40 pixels inside the owner's right edge: an owner with
            // Left 100 and Width 800 and a form Width of 530 give Left 100+800-40-530 = 330.
            this.Top = Owner.Top + 20;
            this.Left = Owner.Left + Owner.Width - 40 - this.Width;

            this.FillFields();
        }

        private void FillFields()
        {
            FromNameTextBox.Text = data.FromName;
            FromAddrTextBox.Text = data.FromAddr;
            FromIndexTextBox.Text = data.FromIndex;

            ToNameTextBox.Text = data.ToName;
            ToAddrTextBox.Text = data.ToAddr;
            ToIndexTextBox.Text = data.ToIndex;
        }

        /// <summary>
        /// Empties only the recipient boxes; data is untouched until OK is pressed.
        /// </summary>
        private void ClearToFieldsButton_Click(object sender, EventArgs e)
        {
            // Clear to name...
            ToNameTextBox.Text = String.Empty;
            ToAddrTextBox.Text = String.Empty;
            ToIndexTextBox.Text = String.Empty;
        }

        /// <summary>
        /// Runs on OK before the dialog closes, since OkButton carries DialogResult.OK; Cancel
        /// bypasses this copy entirely.
        /// </summary>
        private void OkButton_Click(object sender, EventArgs e)
        {
            data.FromName = FromNameTextBox.Text;
            data.FromAddr = FromAddrTextBox.Text;
            data.FromIndex = FromIndexTextBox.Text;

            data.ToName = ToNameTextBox.Text;
            data.ToAddr = ToAddrTextBox.Text;
            data.ToIndex = ToIndexTextBox.Text;
        }
    }
}
