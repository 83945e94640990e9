/*
 * Shows a print preview of one or more envelopes and prints them. The caller sets Document and
 * DataArr before showing the form. Load restores the saved window geometry, lays combo boxes over
 * placeholder toolbar buttons, counts installed printers and fills the paper-size list.
 * Navigation, zoom, layout mode and the EnvelopeSettings singleton are shared by all handlers;
 * EnvelopeSettings also drives rendering through drawFrames, drawBigDigits, lineUpMode and
 * envelopeSize. Each handler changes that state, calls InvalidatePreview when the drawing changes,
 * and then calls SyncUIData to refresh labels, buttons and menu checks.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Dialogs;
using static PrintEnvelope.PrintEnvelope;

namespace PrintEnvelope
{
	/// <summary>
	/// Summary description for FormPrintPreview.
	/// </summary>
	public class FormPrintPreview : System.Windows.Forms.Form
	{
		/// <summary>
		/// Each value is a position in MainToolBar.Buttons, so the order must match the
		/// Buttons.AddRange order in InitializeComponent. EnvelopeSize is the disabled label button
		/// that PaperSizeComboBox covers, and EnvelopeLineUp is the drop-down button that carries
		/// AlignMenu.
		/// </summary>
		private enum ToolbarCommand : int
		{
			PrintNow = 0,
			PrintDialog,
			Separator1,

			PrevPage,
			PageNo,
			NextPage,
			
			Separator2,
			
			ZoomOut,
			ZoomIndicator,
			ZoomIn,

			Separator3,

			EnvelopeSize,
			EnvelopeLineUp,
			
			Separator4,

			EnvelopeOrF119,
			ShowFrames,
			ShowBigDigits,
			
			EditEnvelopeData,

			Separator5,

			Close
		}

		/// <summary>
		/// Holds one entry per envelope. Load reads its length, so it must be set before the form
		/// loads.
		/// </summary>
		protected PrintEnvelopeData[] m_DataArr;

		/// <summary>
		/// Set during Load when no printer is found. Paint then warns the user and closes the form.
		/// </summary>
		protected bool m_okNoPrinter = false;
		/// <summary>
		/// Envelope count; it bounds page navigation.
		/// </summary>
		protected int m_EnvCount;
		/// <summary>
		/// Zero-based envelope index. The preview's StartPage is this value times 1, or times 2 in
		/// Form119 mode.
		/// </summary>
		protected int m_CurrentEnv = 0;
		protected System.Drawing.Printing.PrintDocument m_Document;
		/// <summary>
		/// When true, each envelope takes two consecutive preview pages shown in two rows, and the
		/// paper-size combo is disabled.
		/// </summary>
		protected bool m_okEnvelopeOrF119 = false;

		/// <summary>
		/// Stays false while Load assigns the saved bounds, so SizeChanged does not write those
		/// same values back.
		/// </summary>
		private bool m_okLoaded;

		public FormPrintPreview()
		{
			InitializeComponent();

			m_okLoaded = false;
		}
		/// <summary>
		/// Stored for printing and also handed to the preview control. Load assigns it to the
		/// preview again.
		/// </summary>
		public System.Drawing.Printing.PrintDocument Document
		{
			set
			{
				m_Document = value;
				if (PreviewControl != null) PreviewControl.Document = value;
			}
		}
		public PrintEnvelopeData[] DataArr
		{
			set { m_DataArr = value; }
		}
		#region Windows Form Designer generated code

		/// <summary>
		/// Base image index for the line-up button. The shown image is the integer value of
		/// lineUpMode plus this constant.
		/// </summary>
		private const int ImageIndexFormRight = 11;
		internal System.Windows.Forms.MenuItem MenuCenter;
		internal System.Windows.Forms.MenuItem MenuC5;
		internal System.Windows.Forms.ToolBarButton PrevPageButton;
		internal System.Windows.Forms.MenuItem Menu500;
		internal System.Windows.Forms.MenuItem MenuDL;
		internal System.Windows.Forms.ToolBarButton Separator5Button;
		internal System.Windows.Forms.ImageList CommandImages;
		internal System.Windows.Forms.MenuItem MenuUpRight;
		internal System.Windows.Forms.MenuItem MenuC4;
		internal System.Windows.Forms.ContextMenu EnvelopeSizeMenu;
		internal System.Windows.Forms.MenuItem MenuC6;
		internal System.Windows.Forms.MenuItem MenuB4;
		internal System.Windows.Forms.ToolBarButton EnvelopeSizeButton;
		internal System.Windows.Forms.ContextMenu AlignMenu;
		internal System.Windows.Forms.MenuItem MenuUpLeft;
		internal System.Windows.Forms.MenuItem Menu100;
		internal System.Windows.Forms.MenuItem Menu200;
		internal System.Windows.Forms.PrintPreviewControl PreviewControl;
		internal System.Windows.Forms.ContextMenu ZoomMenu;
		internal System.Windows.Forms.MenuItem Menu150;
		internal System.Windows.Forms.MenuItem Menu75;
		internal System.Windows.Forms.MenuItem Menu50;
		internal System.Windows.Forms.MenuItem Menu25;
		internal System.Windows.Forms.MenuItem Menu10;
		internal System.Windows.Forms.ToolBar MainToolBar;
		internal System.Windows.Forms.Label PageNoLabel;
		internal System.Windows.Forms.ComboBox PaperSizeComboBox;
		internal System.Windows.Forms.ComboBox ZoomComboBox;
		internal System.Windows.Forms.ToolBarButton PrintNowButton;
		internal System.Windows.Forms.ToolBarButton PrintDialogButton;
		internal System.Windows.Forms.ToolBarButton Separator1Button;
		internal System.Windows.Forms.ToolBarButton PageNoButton;
		internal System.Windows.Forms.ToolBarButton NextPageButton;
		internal System.Windows.Forms.ToolBarButton Separator2Button;
		internal System.Windows.Forms.ToolBarButton ZoomOutButton;
		internal System.Windows.Forms.ToolBarButton ZoomIndicatorButton;
		internal System.Windows.Forms.ToolBarButton ZoomInButton;
		internal System.Windows.Forms.ToolBarButton Separator3Button;
		internal System.Windows.Forms.ToolBarButton EnvelopeSizeLabelButton;
		internal System.Windows.Forms.ToolBarButton Separator4Button;
		internal System.Windows.Forms.ToolBarButton EnvelopeOrF119Button;
		internal System.Windows.Forms.ToolBarButton ShowFramesButton;
		internal System.Windows.Forms.ToolBarButton ShowBigDigitsButton;
		internal System.Windows.Forms.ToolBarButton EditDataButton;
		internal System.Windows.Forms.ToolBarButton CloseButton;
		internal System.Windows.Forms.StatusBarPanel ZoomStatusPanel;
		internal System.Windows.Forms.StatusBarPanel PrinterStatusPanel;
		internal System.Windows.Forms.StatusBarPanel PageStatusPanel;
		internal System.Windows.Forms.StatusBarPanel MessageStatusPanel;
		internal System.Windows.Forms.StatusBar MainStatusBar;
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( components != null ) components.Dispose();
			}

			base.Dispose( disposing );
		}

		/// <summary>
		/// The button order added to MainToolBar here is what ToolbarCommand indexes into.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();

			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof (FormPrintPreview));
			this.MenuCenter = new System.Windows.Forms.MenuItem();
			this.MenuC5 = new System.Windows.Forms.MenuItem();
			this.PrevPageButton = new System.Windows.Forms.ToolBarButton();
			this.Menu500 = new System.Windows.Forms.MenuItem();
			this.MenuDL = new System.Windows.Forms.MenuItem();
			this.Separator5Button = new System.Windows.Forms.ToolBarButton();
			this.CommandImages = new System.Windows.Forms.ImageList(this.components);
			this.MenuUpRight = new System.Windows.Forms.MenuItem();
			this.MenuC4 = new System.Windows.Forms.MenuItem();
			this.EnvelopeSizeMenu = new System.Windows.Forms.ContextMenu();
			this.MenuC6 = new System.Windows.Forms.MenuItem();
			this.MenuB4 = new System.Windows.Forms.MenuItem();
			this.EnvelopeSizeButton = new System.Windows.Forms.ToolBarButton();
			this.AlignMenu = new System.Windows.Forms.ContextMenu();
			this.MenuUpLeft = new System.Windows.Forms.MenuItem();
			this.Menu100 = new System.Windows.Forms.MenuItem();
			this.Menu200 = new System.Windows.Forms.MenuItem();
			this.PreviewControl = new System.Windows.Forms.PrintPreviewControl();
			this.ZoomMenu = new System.Windows.Forms.ContextMenu();
			this.Menu150 = new System.Windows.Forms.MenuItem();
			this.Menu75 = new System.Windows.Forms.MenuItem();
			this.Menu50 = new System.Windows.Forms.MenuItem();
			this.Menu25 = new System.Windows.Forms.MenuItem();
			this.Menu10 = new System.Windows.Forms.MenuItem();
			this.MainToolBar = new System.Windows.Forms.ToolBar();
			this.PrintNowButton = new System.Windows.Forms.ToolBarButton();
			this.PrintDialogButton = new System.Windows.Forms.ToolBarButton();
			this.Separator1Button = new System.Windows.Forms.ToolBarButton();
			this.PageNoButton = new System.Windows.Forms.ToolBarButton();
			this.NextPageButton = new System.Windows.Forms.ToolBarButton();
			this.Separator2Button = new System.Windows.Forms.ToolBarButton();
			this.ZoomOutButton = new System.Windows.Forms.ToolBarButton();
			this.ZoomIndicatorButton = new System.Windows.Forms.ToolBarButton();
			this.ZoomInButton = new System.Windows.Forms.ToolBarButton();
			this.Separator3Button = new System.Windows.Forms.ToolBarButton();
			this.EnvelopeSizeLabelButton = new System.Windows.Forms.ToolBarButton();
			this.Separator4Button = new System.Windows.Forms.ToolBarButton();
			this.EnvelopeOrF119Button = new System.Windows.Forms.ToolBarButton();
			this.ShowFramesButton = new System.Windows.Forms.ToolBarButton();
			this.ShowBigDigitsButton = new System.Windows.Forms.ToolBarButton();
			this.EditDataButton = new System.Windows.Forms.ToolBarButton();
			this.CloseButton = new System.Windows.Forms.ToolBarButton();
			this.PageNoLabel = new System.Windows.Forms.Label();
			this.PaperSizeComboBox = new System.Windows.Forms.ComboBox();
			this.ZoomComboBox = new System.Windows.Forms.ComboBox();
			this.ZoomStatusPanel = new System.Windows.Forms.StatusBarPanel();
			this.PrinterStatusPanel = new System.Windows.Forms.StatusBarPanel();
			this.PageStatusPanel = new System.Windows.Forms.StatusBarPanel();
			this.MessageStatusPanel = new System.Windows.Forms.StatusBarPanel();
			this.MainStatusBar = new System.Windows.Forms.StatusBar();
			this.MainToolBar.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.ZoomStatusPanel)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.PrinterStatusPanel)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.PageStatusPanel)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.MessageStatusPanel)).BeginInit();
			this.SuspendLayout();
			// 
			// MenuCenter
			// 
			this.MenuCenter.Index = 1;
			this.MenuCenter.RadioCheck = true;
			this.MenuCenter.Text = "По центру";
			this.MenuCenter.Click += new System.EventHandler(this.mcmiEnvelopeCenter_Click);
			// 
			// MenuC5
			// 
			this.MenuC5.Index = 2;
			this.MenuC5.Text = "C5";
			// 
			// PrevPageButton
			// 
			this.PrevPageButton.ImageIndex = 2;
			this.PrevPageButton.ToolTipText = "Предыдущая страница";
			// 
			// Menu500
			// 
			this.Menu500.Index = 0;
			this.Menu500.Text = "500%";
			// 
			// MenuDL
			// 
			this.MenuDL.Index = 1;
			this.MenuDL.Text = "DL";
			// 
			// Separator5Button
			// 
			this.Separator5Button.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// CommandImages
			// 
			this.CommandImages.ImageSize = new System.Drawing.Size(20, 20);
			this.CommandImages.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilsCommands.ImageStream")));
			this.CommandImages.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// MenuUpRight
			// 
			this.MenuUpRight.Index = 2;
			this.MenuUpRight.RadioCheck = true;
			this.MenuUpRight.Text = "Вправо";
			this.MenuUpRight.Click += new System.EventHandler(this.mcmiEnvelopeRight_Click);
			// 
			// MenuC4
			// 
			this.MenuC4.Index = 3;
			this.MenuC4.Text = "C4";
			// 
			// EnvelopeSizeMenu
			// 
			this.EnvelopeSizeMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
                                                                                            this.MenuC6,
                                                                                            this.MenuDL,
                                                                                            this.MenuC5,
                                                                                            this.MenuC4,
                                                                                            this.MenuB4});
			// 
			// MenuC6
			// 
			this.MenuC6.Index = 0;
			this.MenuC6.Text = "C6";
			// 
			// MenuB4
			// 
			this.MenuB4.Index = 4;
			this.MenuB4.Text = "B4";
			// 
			// EnvelopeSizeButton
			// 
			this.EnvelopeSizeButton.DropDownMenu = this.AlignMenu;
			this.EnvelopeSizeButton.ImageIndex = 11;
			this.EnvelopeSizeButton.Style = System.Windows.Forms.ToolBarButtonStyle.DropDownButton;
			this.EnvelopeSizeButton.ToolTipText = "Подача конверта";
			// 
			// AlignMenu
			// 
			this.AlignMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
                                                                                      this.MenuUpLeft,
                                                                                      this.MenuCenter,
                                                                                      this.MenuUpRight});
			// 
			// MenuUpLeft
			// 
			this.MenuUpLeft.Index = 0;
			this.MenuUpLeft.RadioCheck = true;
			this.MenuUpLeft.Text = "Влево";
			this.MenuUpLeft.Click += new System.EventHandler(this.mcmiEnvelopeLeft_Click);
			// 
			// Menu100
			// 
			this.Menu100.Index = 3;
			this.Menu100.Text = "100%";
			// 
			// Menu200
			// 
			this.Menu200.Index = 1;
			this.Menu200.Text = "200%";
			// 
			// PreviewControl
			// 
			this.PreviewControl.AutoZoom = false;
			this.PreviewControl.Dock = System.Windows.Forms.DockStyle.Fill;
			this.PreviewControl.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(204)));
			this.PreviewControl.Location = new System.Drawing.Point(0, 34);
			this.PreviewControl.Name = "ctlPreview";
			this.PreviewControl.Size = new System.Drawing.Size(792, 519);
			this.PreviewControl.TabIndex = 7;
			this.PreviewControl.UseAntiAlias = true;
			this.PreviewControl.Zoom = 1;
			// 
			// ZoomMenu
			// 
			this.ZoomMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
                                                                                     this.Menu500,
                                                                                     this.Menu200,
                                                                                     this.Menu150,
                                                                                     this.Menu100,
                                                                                     this.Menu75,
                                                                                     this.Menu50,
                                                                                     this.Menu25,
                                                                                     this.Menu10});
			// 
			// Menu150
			// 
			this.Menu150.Index = 2;
			this.Menu150.Text = "150%";
			// 
			// Menu75
			// 
			this.Menu75.Index = 4;
			this.Menu75.Text = "75%";
			// 
			// Menu50
			// 
			this.Menu50.Index = 5;
			this.Menu50.Text = "50%";
			// 
			// Menu25
			// 
			this.Menu25.Index = 6;
			this.Menu25.Text = "25%";
			// 
			// Menu10
			// 
			this.Menu10.Index = 7;
			this.Menu10.Text = "10%";
			// 
			// MainToolBar
			// 
			this.MainToolBar.Appearance = System.Windows.Forms.ToolBarAppearance.Flat;
			this.MainToolBar.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
                                                                                          this.PrintNowButton,
                                                                                          this.PrintDialogButton,
                                                                                          this.Separator1Button,
                                                                                          this.PrevPageButton,
                                                                                          this.PageNoButton,
                                                                                          this.NextPageButton,
                                                                                          this.Separator2Button,
                                                                                          this.ZoomOutButton,
                                                                                          this.ZoomIndicatorButton,
                                                                                          this.ZoomInButton,
                                                                                          this.Separator3Button,
                                                                                          this.EnvelopeSizeLabelButton,
                                                                                          this.EnvelopeSizeButton,
                                                                                          this.Separator4Button,
                                                                                          this.EnvelopeOrF119Button,
                                                                                          this.ShowFramesButton,
                                                                                          this.ShowBigDigitsButton,
                                                                                          this.EditDataButton,
                                                                                          this.Separator5Button,
                                                                                          this.CloseButton});
			this.MainToolBar.Controls.Add(this.PageNoLabel);
			this.MainToolBar.Controls.Add(this.PaperSizeComboBox);
			this.MainToolBar.Controls.Add(this.ZoomComboBox);
			this.MainToolBar.Divider = false;
			this.MainToolBar.DropDownArrows = true;
			this.MainToolBar.ImageList = this.CommandImages;
			this.MainToolBar.Location = new System.Drawing.Point(0, 4);
			this.MainToolBar.Name = "ctlToolbar";
			this.MainToolBar.ShowToolTips = true;
			this.MainToolBar.Size = new System.Drawing.Size(792, 30);
			this.MainToolBar.TabIndex = 6;
			this.MainToolBar.TextAlign = System.Windows.Forms.ToolBarTextAlign.Right;
			this.MainToolBar.Wrappable = false;
			this.MainToolBar.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.ctlToolbar_ButtonClick);
			// 
			// PrintNowButton
			// 
			this.PrintNowButton.ImageIndex = 7;
			this.PrintNowButton.Text = "Печатать!";
			this.PrintNowButton.ToolTipText = "Печатать немедленно";
			// 
			// PrintDialogButton
			// 
			this.PrintDialogButton.ImageIndex = 8;
			this.PrintDialogButton.ToolTipText = "Печатать на другой принтер";
			// 
			// Separator1Button
			// 
			this.Separator1Button.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// PageNoButton
			// 
			this.PageNoButton.Enabled = false;
			this.PageNoButton.Text = "Стр";
			// 
			// NextPageButton
			// 
			this.NextPageButton.ImageIndex = 3;
			this.NextPageButton.ToolTipText = "Следующая страница";
			// 
			// Separator2Button
			// 
			this.Separator2Button.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// ZoomOutButton
			// 
			this.ZoomOutButton.ImageIndex = 1;
			this.ZoomOutButton.ToolTipText = "Отодвинуть";
			// 
			// ZoomIndicatorButton
			// 
			this.ZoomIndicatorButton.Enabled = false;
			this.ZoomIndicatorButton.Text = "10%";
			// 
			// ZoomInButton
			// 
			this.ZoomInButton.ImageIndex = 0;
			this.ZoomInButton.ToolTipText = "Приблизить";
			// 
			// Separator3Button
			// 
			this.Separator3Button.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// EnvelopeSizeLabelButton
			// 
			this.EnvelopeSizeLabelButton.Enabled = false;
			this.EnvelopeSizeLabelButton.Text = "DL - xxxxxxxxx";
			// 
			// Separator4Button
			// 
			this.Separator4Button.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// EnvelopeOrF119Button
			// 
			this.EnvelopeOrF119Button.ImageIndex = 14;
			this.EnvelopeOrF119Button.Style = System.Windows.Forms.ToolBarButtonStyle.ToggleButton;
			this.EnvelopeOrF119Button.ToolTipText = "Печать уведомлений";
			// 
			// ShowFramesButton
			// 
			this.ShowFramesButton.ImageIndex = 10;
			this.ShowFramesButton.Style = System.Windows.Forms.ToolBarButtonStyle.ToggleButton;
			this.ShowFramesButton.ToolTipText = "Рисовать разметку";
			// 
			// ShowBigDigitsButton
			// 
			this.ShowBigDigitsButton.ImageIndex = 6;
			this.ShowBigDigitsButton.Style = System.Windows.Forms.ToolBarButtonStyle.ToggleButton;
			this.ShowBigDigitsButton.ToolTipText = "Рисовать цифры индекса";
			// 
			// EditDataButton
			// 
			this.EditDataButton.ImageIndex = 9;
			this.EditDataButton.Text = "Данные…";
			this.EditDataButton.ToolTipText = "Значения Кому/Куда, От кого/Откуда";
			// 
			// CloseButton
			// 
			this.CloseButton.Text = "Закрыть";
			// 
			// PageNoLabel
			// 
			this.PageNoLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(204)));
			this.PageNoLabel.Location = new System.Drawing.Point(156, 8);
			this.PageNoLabel.Name = "lblPageNo";
			this.PageNoLabel.Size = new System.Drawing.Size(60, 17);
			this.PageNoLabel.TabIndex = 6;
			this.PageNoLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// PaperSizeComboBox
			// 
			this.PaperSizeComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.PaperSizeComboBox.DropDownWidth = 200;
			this.PaperSizeComboBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(204)));
			this.PaperSizeComboBox.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.PaperSizeComboBox.Location = new System.Drawing.Point(372, 4);
			this.PaperSizeComboBox.Name = "cmbPaperSize";
			this.PaperSizeComboBox.Size = new System.Drawing.Size(120, 21);
			this.PaperSizeComboBox.TabIndex = 4;
			this.PaperSizeComboBox.TabStop = false;
			this.PaperSizeComboBox.SelectedIndexChanged += new System.EventHandler(this.cmbPaperSize_SelectedIndexChanged);
			// 
			// ZoomComboBox
			// 
			this.ZoomComboBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(204)));
			this.ZoomComboBox.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.ZoomComboBox.Items.AddRange(new object[] {
                                                         "500%",
                                                         "200%",
                                                         "150%",
                                                         "100%",
                                                         "75%",
                                                         "50%",
                                                         "25%",
                                                         "10%"});
			this.ZoomComboBox.Location = new System.Drawing.Point(280, 4);
			this.ZoomComboBox.Name = "cmbZoom";
			this.ZoomComboBox.Size = new System.Drawing.Size(60, 21);
			this.ZoomComboBox.TabIndex = 2;
			this.ZoomComboBox.TabStop = false;
			this.ZoomComboBox.TextChanged += new System.EventHandler(this.cmbZoom_TextChanged);
			// 
			// ZoomStatusPanel
			// 
			this.ZoomStatusPanel.Text = "Масштаб:";
			this.ZoomStatusPanel.Width = 110;
			// 
			// PrinterStatusPanel
			// 
			this.PrinterStatusPanel.Text = "Printer";
			this.PrinterStatusPanel.Width = 175;
			// 
			// PageStatusPanel
			// 
			this.PageStatusPanel.Text = "Стр.";
			// 
			// MessageStatusPanel
			// 
			this.MessageStatusPanel.AutoSize = System.Windows.Forms.StatusBarPanelAutoSize.Spring;
			this.MessageStatusPanel.Width = 391;
			// 
			// MainStatusBar
			// 
			this.MainStatusBar.Location = new System.Drawing.Point(0, 553);
			this.MainStatusBar.Name = "ctlStatusBar";
			this.MainStatusBar.Panels.AddRange(new System.Windows.Forms.StatusBarPanel[] {
                                                                                            this.MessageStatusPanel,
                                                                                            this.PrinterStatusPanel,
                                                                                            this.PageStatusPanel,
                                                                                            this.ZoomStatusPanel});
			this.MainStatusBar.ShowPanels = true;
			this.MainStatusBar.Size = new System.Drawing.Size(792, 20);
			this.MainStatusBar.TabIndex = 5;
			// 
			// FormPrintPreview
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
			this.ClientSize = new System.Drawing.Size(792, 573);
			this.Controls.Add(this.PreviewControl);
			this.Controls.Add(this.MainToolBar);
			this.Controls.Add(this.MainStatusBar);
			this.DockPadding.Top = 4;
			this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(204)));
			this.Name = "FormPrintPreview";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Печать конверта — Предварительный просмотр";
			this.SizeChanged += new System.EventHandler(this.FormPrintPreview_SizeChanged);
			this.Load += new System.EventHandler(this.FormPrintPreview_Load);
			this.LocationChanged += new System.EventHandler(this.FormPrintPreview_SizeChanged);
			this.KeyPreview = true;
			this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.FormPrintPreview_KeyUp);
			this.Paint += new System.Windows.Forms.PaintEventHandler(this.FormPrintPreview_Paint);
			this.MainToolBar.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.ZoomStatusPanel)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.PrinterStatusPanel)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.PageStatusPanel)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.MessageStatusPanel)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		private void FormPrintPreview_Load(object sender, System.EventArgs e)
		{
			// Bounds are restored before m_okLoaded is set, so SizeChanged ignores these
			// assignments.
			this.Width = EnvelopeSettings.GetInstance().windowWidth;
			this.Height = EnvelopeSettings.GetInstance().windowHeight;
			this.Left = EnvelopeSettings.GetInstance().windowLeft;
			this.Top = EnvelopeSettings.GetInstance().windowTop;
			if (EnvelopeSettings.GetInstance().windowMaximized) this.WindowState = FormWindowState.Maximized;
			m_okLoaded = true;

			// Button rectangles are valid only after the toolbar is laid out, which is why the
			// label is placed here and not in InitializeComponent.
			var rect = MainToolBar.Buttons[(int)ToolbarCommand.PageNo].Rectangle;
			PageNoLabel.Location = rect.Location;
			PageNoLabel.Size = rect.Size;
			PageNoLabel.BringToFront();

			rect = MainToolBar.Buttons[(int)ToolbarCommand.ZoomIndicator].Rectangle;
			ZoomComboBox.Left = rect.Left;
			// Centers the combo vertically in the button. For example, a 22-pixel button and a
			// 21-pixel combo give an offset of 1/2 = 0 by integer division.
			ZoomComboBox.Top = rect.Top + (rect.Height - ZoomComboBox.Height) / 2;
			ZoomComboBox.Size = rect.Size;
			ZoomComboBox.BringToFront();

			// Uses the label button at index EnvelopeSize; the line-up drop-down sits to its
			// right.
			rect = MainToolBar.Buttons[(int)ToolbarCommand.EnvelopeSize].Rectangle;
			PaperSizeComboBox.Left = rect.Left;
			PaperSizeComboBox.Top = rect.Top + (rect.Height - PaperSizeComboBox.Height) / 2;
			PaperSizeComboBox.Size = rect.Size;
			PaperSizeComboBox.BringToFront();

			m_EnvCount = m_DataArr.GetLength(0);

			// A failure while enumerating printers leaves the count at zero and is treated as
			// having no printer.
			int printerCount = 0;
			try
			{
				printerCount = System.Drawing.Printing.PrinterSettings.InstalledPrinters.Count;
			}
			catch
			{
			}
			m_okNoPrinter = printerCount <= 0;
			// With no printer the preview is hidden and nothing is filled in; Paint handles the
			// warning.
			if (m_okNoPrinter)
				PreviewControl.Visible = false;
			else if (m_Document != null)
			{
				PreviewControl.Document = m_Document;
				SyncUIData();
				FillPaperSize();
			}
		}
		/// <summary>
		/// Runs once the form is shown, so the warning appears over the visible window before it
		/// closes.
		/// </summary>
		private void FormPrintPreview_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			if (m_okNoPrinter)
			{
				MessageDialogs.ShowWarning(this, "Принтер не установлен.\r\nДля того чтобы печатать, необходимо установить принтер.");
				Close();
			}
		}
		/// <summary>
		/// Handles both SizeChanged and LocationChanged. Bounds are saved only in the Normal state,
		/// so maximizing or minimizing does not overwrite the restored geometry. The maximized flag
		/// is left alone while minimized.
		/// </summary>
		private void FormPrintPreview_SizeChanged(object sender, System.EventArgs e)
		{
			if (m_okLoaded)
			{
				if (this.WindowState != FormWindowState.Minimized) EnvelopeSettings.GetInstance().windowMaximized = this.WindowState == FormWindowState.Maximized;
				if (this.WindowState == FormWindowState.Normal)
				{
					EnvelopeSettings.GetInstance().windowWidth = this.Width;
					EnvelopeSettings.GetInstance().windowHeight = this.Height;
					EnvelopeSettings.GetInstance().windowLeft = this.Left;
					EnvelopeSettings.GetInstance().windowTop = this.Top;
				}
			}
		}
		/// <summary>
		/// Adds one item per EnvelopeSize from EnvelopeC6 up to Form119, excluding Form119 itself.
		/// cmbPaperSize_SelectedIndexChanged casts SelectedIndex straight back to EnvelopeSize, so
		/// the item order follows the enum order.
		/// </summary>
		private void FillPaperSize()
		{
			System.Drawing.Printing.PaperSize envelopePaper, printerPaper;
			for (EnvelopeSize size = EnvelopeSize.EnvelopeC6; size < EnvelopeSize.Form119; size += 1)
			{
				envelopePaper = PrintEnvelope.PaperSizes[(int)size];
				printerPaper = null;
				// If the printer has a matching paper, its name is shown after the envelope name.
				if (m_Document != null) printerPaper = PrinterCapabilities.FindMatchingPaperSize(envelopePaper, m_Document.PrinterSettings.PaperSizes);
				if (printerPaper != null)
					PaperSizeComboBox.Items.Add(envelopePaper.PaperName + " - " + printerPaper.PaperName);
				else
					PaperSizeComboBox.Items.Add(envelopePaper.PaperName);
				if (m_Document != null)
				{
					// Setting SelectedIndex fires cmbPaperSize_SelectedIndexChanged, which applies
					// the saved size to the document.
					if (size == EnvelopeSettings.GetInstance().envelopeSize) PaperSizeComboBox.SelectedIndex = PaperSizeComboBox.Items.Count - 1;
				}
			}
		}
		private void SyncUIData()
		{
			// Returns early while the form is hidden and changes nothing.
			if (!Visible) return;

			PageNoLabel.Text = "Стр. " + (m_CurrentEnv + 1).ToString();
			PageStatusPanel.Text = "Страница: " + (m_CurrentEnv + 1).ToString();
			if (MainToolBar.Buttons.Count >= 4)
			{
				MainToolBar.Buttons[(int)ToolbarCommand.PrevPage].Enabled = (m_CurrentEnv > 0);
				MainToolBar.Buttons[(int)ToolbarCommand.NextPage].Enabled = (m_CurrentEnv < m_EnvCount - 1);
				MainToolBar.Buttons[(int)ToolbarCommand.ShowFrames].Pushed = EnvelopeSettings.GetInstance().drawFrames;
				MainToolBar.Buttons[(int)ToolbarCommand.ShowBigDigits].Pushed = EnvelopeSettings.GetInstance().drawBigDigits;
			}
			// Shows the zoom as a whole percent; for example, a zoom of 1.414 shows as 141%.
			// Writing Text fires cmbZoom_TextChanged, which sets the zoom again from that rounded
			// value.
			ZoomComboBox.Text = (Convert.ToInt32(PreviewControl.Zoom * 100)).ToString() + "%";
			ZoomStatusPanel.Text = "Масштаб: " + Convert.ToInt32(PreviewControl.Zoom * 100).ToString() + "%";
			if (m_Document != null)
				PrinterStatusPanel.Text = m_Document.DefaultPageSettings.PrinterSettings.PrinterName;
			// In Form119 mode the paper is fixed, so the size choice is locked.
			PaperSizeComboBox.Enabled = (!m_okEnvelopeOrF119);
			MenuUpLeft.Checked = EnvelopeSettings.GetInstance().lineUpMode == EnvelopeSettings.LineUpMode.ModeUpLeft;
			MenuCenter.Checked = EnvelopeSettings.GetInstance().lineUpMode == EnvelopeSettings.LineUpMode.ModeUpCenter;
			MenuUpRight.Checked = EnvelopeSettings.GetInstance().lineUpMode == EnvelopeSettings.LineUpMode.ModeUpRight;
			MainToolBar.Buttons[(int)ToolbarCommand.EnvelopeLineUp].ImageIndex = Convert.ToInt32(EnvelopeSettings.GetInstance().lineUpMode) + ImageIndexFormRight;
		}

		/// <summary>
		/// Ignored without a document or in Form119 mode. Otherwise it saves the choice and applies
		/// it to the document's default page settings.
		/// </summary>
		private void cmbPaperSize_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (m_Document == null || m_okEnvelopeOrF119) return;
			EnvelopeSettings.GetInstance().envelopeSize = (EnvelopeSize)PaperSizeComboBox.SelectedIndex;
			PrintEnvelope.ApplyPaperSize(m_Document.DefaultPageSettings, EnvelopeSettings.GetInstance().envelopeSize);
			PreviewControl.InvalidatePreview();
		}
		/// <summary>
		/// Switches the preview into Form119 mode for the current envelope and disables the toggle
		/// button, so the user cannot switch back.
		/// </summary>
		public void PrintNotify()
		{
			m_okEnvelopeOrF119 = true;
			m_Document.DefaultPageSettings.PaperSize = PrintEnvelope.Form119Size;
			PreviewControl.StartPage = m_CurrentEnv * 2;
			PreviewControl.Rows = 2;
			PreviewControl.InvalidatePreview();
			EnvelopeOrF119Button.Enabled = false;
		}
		private void ctlToolbar_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
		{
			// The clicked button's position is matched against ToolbarCommand, so separators and
			// label buttons fall through without a case.
			switch (MainToolBar.Buttons.IndexOf(e.Button))
			{
				case (int)ToolbarCommand.PrintNow:
					{
						Print();
					}
					break;
				case (int)ToolbarCommand.PrintDialog:
					{
						ShowPrintDialog();
					}
					break;
				case (int)ToolbarCommand.ZoomOut:
					{
						double zoom;
						// Dividing by √2 means two clicks halve the zoom, for example 1 → 0.707 →
						// 0.5. The result is clamped at 0.1.
						zoom = PreviewControl.Zoom / Math.Sqrt(2);
						PreviewControl.Zoom = zoom >= 0.1 ? zoom : 0.1;
					}
					break;
				case (int)ToolbarCommand.ZoomIn:
					{
						double zoom;
						zoom = PreviewControl.Zoom * Math.Sqrt(2);
						// Two clicks double the zoom; the result is clamped at 5 (500%).
						PreviewControl.Zoom = zoom <= 5 ? zoom : 5;
					}
					break;
				case (int)ToolbarCommand.PrevPage:
					{
						// There is no bounds check here; SyncUIData disables this button at the
						// first envelope and NextPage at the last.
						m_CurrentEnv -= 1;
						PreviewControl.StartPage = m_CurrentEnv * (m_okEnvelopeOrF119 ? 2 : 1);
					}
					break;
				case (int)ToolbarCommand.NextPage:
					{
						m_CurrentEnv += 1;
						PreviewControl.StartPage = m_CurrentEnv * (m_okEnvelopeOrF119 ? 2 : 1);
					}
					break;
				case (int)ToolbarCommand.EnvelopeOrF119:
					{
						// For example, envelope 3 starts at preview page 6 in Form119 mode.
						// Switching back reapplies the saved envelope size.
						m_okEnvelopeOrF119 = !m_okEnvelopeOrF119;
						if (m_okEnvelopeOrF119)
						{
							m_Document.DefaultPageSettings.PaperSize = PrintEnvelope.Form119Size;
							PreviewControl.StartPage = m_CurrentEnv * 2;
							PreviewControl.Rows = 2;

						}
						else
						{
							PrintEnvelope.ApplyPaperSize(m_Document.DefaultPageSettings, EnvelopeSettings.GetInstance().envelopeSize);
							PreviewControl.Rows = 1;
							PreviewControl.StartPage = m_CurrentEnv;
						}
						PreviewControl.InvalidatePreview();
					}
					break;
				case (int)ToolbarCommand.ShowFrames:
					{
						EnvelopeSettings.GetInstance().drawFrames = e.Button.Pushed;
						PreviewControl.InvalidatePreview();
					}
					break;
				case (int)ToolbarCommand.ShowBigDigits:
					{
						EnvelopeSettings.GetInstance().drawBigDigits = e.Button.Pushed;
						PreviewControl.InvalidatePreview();
					}
					break;
				case (int)ToolbarCommand.EditEnvelopeData:
					{
						ShowFormEditData();
					}
					break;
				case (int)ToolbarCommand.EnvelopeLineUp:
					{
						// Cycles through the modes and wraps from ModeUpRight back to ModeUpLeft.
						EnvelopeSettings.GetInstance().lineUpMode = EnvelopeSettings.GetInstance().lineUpMode + 1;
						if (EnvelopeSettings.GetInstance().lineUpMode > EnvelopeSettings.LineUpMode.ModeUpRight) EnvelopeSettings.GetInstance().lineUpMode = EnvelopeSettings.LineUpMode.ModeUpLeft;
						PreviewControl.InvalidatePreview();
					}
					break;
				case (int)ToolbarCommand.Close:
					{
						Close();
					}
					break;
			}
			// Runs after every click, including ones that match no case.
			SyncUIData();
		}

		private void cmbZoom_TextChanged(object sender, System.EventArgs e)
		{
			// Accepts text such as "75%" or "75".
			string zoomText = this.ZoomComboBox.Text.Replace("%", "");
			double zoom = 100;
			try
			{
				zoom = double.Parse(zoomText);
			}
			catch { return; }
			// Unparseable text, or values outside 10 to 500, leave the zoom unchanged. This also
			// covers partial input typed so far.
			if (zoom < 10 | zoom > 500) return;
			PreviewControl.Zoom = zoom / 100;
			if (ZoomComboBox.Focused && ZoomComboBox.SelectedIndex < 0) return; // значение набирается: текст не переписывать
			// Writing the normalized text can raise this handler again with the same value. Focus
			// then moves to the preview so PageUp and PageDown reach the key handler.
			SyncUIData();
			PreviewControl.Focus();
		}

		private void FormPrintPreview_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// Keypad plus and minus zoom by √2 with the same limits as the toolbar buttons.
			if (e.KeyValue == (int)Keys.Add)
			{
				double zoom;
				zoom = PreviewControl.Zoom * Math.Sqrt(2);
				PreviewControl.Zoom = zoom <= 5 ? zoom : 5;
			}
			else if (e.KeyValue == (int)Keys.Subtract)
			{
				double zoom = PreviewControl.Zoom / Math.Sqrt(2);
				PreviewControl.Zoom = zoom >= 0.1 ? zoom : 0.1;
			}
			// Writing Text runs cmbZoom_TextChanged, which rounds the zoom to a whole percent. For
			// example, 0.707 becomes "71%", giving a zoom of 0.71.
			if (e.KeyValue == (int)Keys.Add || e.KeyValue == (int)Keys.Subtract) ZoomComboBox.Text = (Convert.ToInt32(PreviewControl.Zoom * 100)).ToString() + "%";
			// Page keys act only while the preview has focus. Unlike the toolbar buttons, they
			// check the bounds themselves.
			if (PreviewControl.ContainsFocus)
			{
				if (e.KeyValue == (int)Keys.PageDown)
				{
					if (m_CurrentEnv < m_EnvCount - 1)
					{
						m_CurrentEnv += 1;
						PreviewControl.StartPage = m_CurrentEnv * (m_okEnvelopeOrF119 ? 2 : 1);
					}
				}
				if (e.KeyValue == (int)Keys.PageUp)
				{
					if (m_CurrentEnv > 0)
					{
						m_CurrentEnv -= 1;
						PreviewControl.StartPage = m_CurrentEnv * (m_okEnvelopeOrF119 ? 2 : 1);
					}
				}
				SyncUIData();
			}
		}

		/// <summary>
		/// Sets one mode directly, whereas the toolbar button cycles through the modes.
		/// </summary>
		private void mcmiEnvelopeLeft_Click(object sender, System.EventArgs e)
		{
			EnvelopeSettings.GetInstance().lineUpMode = EnvelopeSettings.LineUpMode.ModeUpLeft;
			PreviewControl.InvalidatePreview();
			SyncUIData();
		}

		private void mcmiEnvelopeCenter_Click(object sender, System.EventArgs e)
		{
			EnvelopeSettings.GetInstance().lineUpMode = EnvelopeSettings.LineUpMode.ModeUpCenter;
			PreviewControl.InvalidatePreview();
			SyncUIData();
		}

		private void mcmiEnvelopeRight_Click(object sender, System.EventArgs e)
		{
			EnvelopeSettings.GetInstance().lineUpMode = EnvelopeSettings.LineUpMode.ModeUpRight;
			PreviewControl.InvalidatePreview();
			SyncUIData();
		}

		private void Print()
		{
			try
			{
				// PrintPreviewControl в Mono оставляет документу свой контроллер просмотра
				m_Document.PrintController = new System.Drawing.Printing.StandardPrintController();
				m_Document.Print();
			}
			catch (System.Exception Error)
			{
				MessageDialogs.ShowError(Error);
				// Resetting DialogResult to None keeps the form from closing with a result after a
				// failed print.
				DialogResult = DialogResult.None;
			}
		}
		/// <summary>
		/// The dialog can change the printer, so the paper size for the current mode is applied
		/// again before printing.
		/// </summary>
		private void ShowPrintDialog()
		{
			System.Windows.Forms.PrintDialog printDialog = new System.Windows.Forms.PrintDialog();
			printDialog.Document = m_Document;
			if (printDialog.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
			{
				if (m_okEnvelopeOrF119)
					PrintEnvelope.ApplyPaperSize(m_Document.DefaultPageSettings, EnvelopeSize.Form119);
				else
					PrintEnvelope.ApplyPaperSize(m_Document.DefaultPageSettings, EnvelopeSettings.GetInstance().envelopeSize);
				try
				{
					m_Document.PrintController = new System.Drawing.Printing.StandardPrintController();
					m_Document.Print();
				}
				catch (System.Exception Error)
				{
					MessageDialogs.ShowError(Error);
				}
			}
		}
		private void ShowFormEditData()
		{
			FormEnvelopeData dataForm = new FormEnvelopeData();
			// Converts the first previewed page back to an envelope index. For example, page 6 in
			// Form119 mode gives envelope 3.
			int dataIndex = PreviewControl.StartPage / (m_okEnvelopeOrF119 ? 2 : 1);
			dataForm.Data = m_DataArr[dataIndex];
			if (dataForm.ShowDialog(this) == DialogResult.OK)
			{
				string sFromName = dataForm.Data.FromName;
				string sFromAddr = dataForm.Data.FromAddr;
				string sFromIndex = dataForm.Data.FromIndex;
				// The sender values from the dialog are copied into every entry, so all envelopes
				// share one sender.
				foreach (PrintEnvelopeData d in m_DataArr)
				{
					d.FromName = sFromName;
					d.FromAddr = sFromAddr;
					d.FromIndex = sFromIndex;
				}
				PreviewControl.InvalidatePreview();
			}
			dataForm.Dispose();
		}
	}
}
