using System;
using System.Linq;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using GALRIRIX.ReportLib;
using Xunit;

namespace Tests.ReportLib
{
	[CollectionDefinition("ReportLib", DisableParallelization = true)]
	public class ReportLibCollection
	{
	}

	// Config over the shipped templates, the catalogue loaded once, and generation with a watch on the progress window.
	static class Reports
	{
		public static readonly string TplDir = Path.Combine(Path.GetDirectoryName(new Uri(typeof(Reports).Assembly.CodeBase).LocalPath), "Templates");

		static Reports()
		{
			Config.TheInstance.TplDir = TplDir;
			DocumentFactory.TheInstance.LoadDocumentMetainfo();
		}

		// a fresh temporary folder as Config.TmpDir; generated html files are kept
		public static string NewTmpDir()
		{
			string dir = Path.Combine(Path.GetTempPath(), "reportlib-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(dir);
			Config.TheInstance.TmpDir = dir;
			Config.TheInstance.SkeletonMode = true;
			Config.TheInstance.SilenceMode = false;
			return dir;
		}

		// Generates on a thread of its own, which shows the progress window; onWindow runs once the window is open.
		// Fails if the generation does not end in time (the window stays open or hangs).
		public static void Generate(IGenerationController controller, Action<Form> onWindow)
		{
			Generate(controller.Generate, onWindow);
		}

		public static void Generate(ThreadStart generate, Action<Form> onWindow)
		{
			Exception error = null;
			Thread thread = new Thread(delegate()
			{
				System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
				timer.Interval = 20;
				timer.Tick += delegate
				{
					foreach (Form f in Application.OpenForms.Cast<Form>().ToArray())
						if (f is GenerationView && f.Visible && onWindow != null)
						{
							onWindow(f);
							onWindow = null;
						}
				};
				timer.Start();
				try
				{
					generate();
				}
				catch (Exception e)
				{
					error = e;
				}
				timer.Dispose();
			});
			thread.IsBackground = true;
			thread.Start();
			Assert.True(thread.Join(15000), "the generation did not end");
			Assert.Null(error);
		}

		public static readonly RegisterData Register = new RegisterData();
	}

	public class RegisterData
	{
		public string Number = "R-17", From = "ООО Ромашка", FromAddress = "Москва, ул. Летняя, 1", Date = "01.03.2024";
		public string[][] Letters = { new[] { "101", "Иванов И.И.", "Тверь, ул. Речная, 5" }, new[] { "102", "Петров П.П.", "Казань, ул. Озёрная, 7" } };
	}

	// test stand-ins for LetterReports's PostRegisterElement and LetterElement: same names and attributes
	public class RegisterElement : Element
	{
		[ElementAttribute("stDateDispatched", "\"__\" _____ 200_ г.")]
		public GALRIRIX.ReportLib.Attribute DispatchDateAttr;
		[ElementAttribute("NumberRegister", "____________")]
		public GALRIRIX.ReportLib.Attribute RegisterNumberAttr;
		[ElementAttribute("FromAddress", "____________")]
		public GALRIRIX.ReportLib.Attribute FromAddressAttr;
		[ElementAttribute("FromName", "____________")]
		public GALRIRIX.ReportLib.Attribute FromNameAttr;
		[ElementAttribute("LetterCount", "____________")]
		public GALRIRIX.ReportLib.Attribute LetterCountAttr;

		public RegisterElement() : base("PostRegister_f1", ElementKind.DOCUMENT, "Реестр")
		{
		}

		protected override void _Eval(object context)
		{
			RegisterData data = (RegisterData)context;
			RegisterNumberAttr.Eval(data.Number);
			FromNameAttr.Eval(data.From);
			FromAddressAttr.Eval(data.FromAddress);
			LetterCountAttr.Eval(data.Letters.Length.ToString());
			DispatchDateAttr.Eval(data.Date);
			foreach (string[] letter in data.Letters)
				AppendChild(new LetterElement(letter));
		}
	}

	public class LetterElement : Element
	{
		[ElementAttribute("Number", "____________")]
		public GALRIRIX.ReportLib.Attribute NumberAttr;
		[ElementAttribute("NameTo", "____________")]
		public GALRIRIX.ReportLib.Attribute NameToAttr;
		[ElementAttribute("ToAddress", "____________")]
		public GALRIRIX.ReportLib.Attribute ToAddressAttr;
		private string[] _letter;

		public LetterElement(string[] letter) : base("Letter", ElementKind.BEGIN_END, "Письмо")
		{
			_letter = letter;
		}

		protected override void _Eval(object context)
		{
			NumberAttr.Eval(_letter[0]);
			NameToAttr.Eval(_letter[1]);
			ToAddressAttr.Eval(_letter[2]);
		}
	}

	// a catalogue document holding the test register element
	public class RegisterDocument : Document
	{
		public RegisterDocument(string id) : base(id, Reports.Register)
		{
		}

		protected override void InitElements()
		{
			AddElement(new RegisterElement());
		}
	}

	// a document whose engine only steps
	public class QuickDocument : Document
	{
		public QuickDocument()
		{
			EngineFactory.TheInstance.Register("TEST_QUICK", typeof(QuickEngine));
			_engine = "TEST_QUICK";
		}
	}

	public class QuickEngine : IGenerationEngine
	{
		private IGenerationController _controller;

		public void Initialize(IDocument doc, IGenerationController controller)
		{
			_controller = controller;
			controller.RegisterProcess(1);
		}

		public void Generate()
		{
			_controller.DoStep();
		}
	}

	// an element that counts its evaluations, or, with a controller, waits in them until it is interrupted
	public class ProbeElement : Element
	{
		public int Evaluated;
		public IGenerationController WaitFor;

		public ProbeElement(string name, ElementKind kind) : base(name, kind)
		{
		}

		protected override void _Eval(object context)
		{
			Evaluated++;
			for (int i = 0; WaitFor != null && !WaitFor.IsInterrupted() && i < 1000; i++)
				Thread.Sleep(10);
		}
	}
}
