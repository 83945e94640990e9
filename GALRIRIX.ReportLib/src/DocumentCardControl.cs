using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace GALRIRIX.ReportLib
{
	public class DocumentCardControl : UserControl, IDocumentCard
	{
		private Panel panel;
		private Label label;
		private TextBox caption;

		#region Internal state
		protected State _state = State.READY;
		#endregion

		#region Enclosed data
		protected IDocument _document;
		protected IGenerationController _controller;
		// pairs of element-widget
		protected Hashtable _widgets;
		#endregion

		private Container components = null;

		#region DocumentCardControl Initialization
		public DocumentCardControl()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( components != null )
					components.Dispose();
			}
			base.Dispose( disposing );
		}


		#region "Component Designer generated code"
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.panel = new System.Windows.Forms.Panel();
			this.label = new System.Windows.Forms.Label();
			this.caption = new System.Windows.Forms.TextBox();
			this.SuspendLayout();
			// 
			// panel
			// 
			this.panel.AutoScroll = true;
			this.panel.DockPadding.Left = 5;
			this.panel.DockPadding.Right = 5;
			this.panel.DockPadding.Top = 5;
			this.panel.Location = new System.Drawing.Point(0, 35);
			this.panel.Name = "panel";
			this.panel.Size = new System.Drawing.Size(500, 8);
			this.panel.TabIndex = 0;
			// 
			// label
			// 
			label.Location = new System.Drawing.Point(4, 4);
			label.Name = "label";
			label.Size = new System.Drawing.Size(88, 16);
			label.TabIndex = 1;
			label.Text = "Наименование:";
			// 
			// caption
			// 
			this.caption.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.caption.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(204)));
			caption.Location = new System.Drawing.Point(107, 4);
			this.caption.Multiline = true;
			this.caption.Name = "caption";
			this.caption.ReadOnly = true;
			this.caption.Size = new System.Drawing.Size(384, 28);
			this.caption.TabIndex = 2;
			this.caption.TabStop = false;
			this.caption.Text = "";
			caption.TextChanged += new EventHandler(caption_TextChanged);
			// 
			// DocumentCardControl
			// 
			this.Controls.Add(this.caption);
			this.Controls.Add(this.label);
			this.Controls.Add(this.panel);
			this.Name = "DocumentCardControl";
			this.Size = new System.Drawing.Size(500, 48);
			this.ResumeLayout(false);
		}
		#endregion
		#endregion DocumentEditor Initialization 

		protected enum State { READY, FILLING }

		/// <summary>
		/// Привязка документа к отображению карточки.
		/// Предполагает, что документ реализует <see cref="IDocument">.
		/// </summary>
		/// <param name="doc">Экземпляр <see cref="IDocument">, для которого устанавливается привязка</param>
		/// <seealso cref="IDocument"> 
		public void Bind ( IDocument doc )
		{
			_state = State.FILLING;
			_document = doc;
			_controller = new GenerationController(doc, true);
			_UpdateControls();
		}

		/// <summary>
		/// Применение введенных значений к контексту документа и генерация документа
		/// с отображением хода генерации поверх родительской формы.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		public void OnGenerate ( object sender, EventArgs e )
		{
			if ( _state == State.FILLING )
			{
				// sync 
				IDictionaryEnumerator it = _widgets.GetEnumerator();
				while ( it.MoveNext() )
				{
					// as element bindings
					IElementWidget wgt = (IElementWidget)it.Value;
					// apply input (to context)
					wgt.ApplyChanges(_document.Context);
				}
				_controller.Generate(ParentForm);
			}
			else
				throw new ApplicationException("Nothing to generate: document not binded to editor!");
		}

		/// <summary>
		/// Частичная перерисовка окна автоматически: обновление названия и добавление виджетов для редактирования
		/// </summary>
		protected void _UpdateControls ()
		{
			caption.Text = _document.Name.Trim();
			_widgets = new Hashtable();

			SuspendLayout();
			panel.Controls.Clear();	// widgets of an earlier binding
			panel.Size = new Size( panel.Size.Width, 0);
			int sum = 0;
			foreach ( IElement element in _document.GetElements() )
			{
				if ( element.Kind == ElementKind.AUTO )	// hide automatics
					continue;
				IElementWidget wgt = WidgetFactory.TheInstance.Produce(element.Name);
				UserControl wd = (UserControl)wgt;
				_widgets[element] = wgt;
				// bind them for init
				wgt.Bind( element );
				// below widgets each other 
				wgt.Parent = panel;
				wgt.Dock = DockStyle.Top;
				// resize
				if ( sum < 400 )
                    sum += wd.Size.Height + panel.DockPadding.Top;
			}
			panel.Size = new Size( panel.Size.Width, sum);
			
			Size = new Size( panel.Size.Width + panel.DockPadding.Left + panel.DockPadding.Right, 40 + panel.Size.Height );
			ResumeLayout();
		}

		#region Event Handling
		private void caption_TextChanged(object sender, EventArgs e)
		{
		
		}
		#endregion Event Handling
	}
}
