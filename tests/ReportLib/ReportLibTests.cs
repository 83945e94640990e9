/*
 * Exercises the report library end to end: the catalogue that Reports loads, the document,
 * element, engine and widget factories, XML and HTML output, threaded generation with its progress
 * window, the document card and the Word editor. Config and the factories are TheInstance
 * singletons, and the tests change their state. For that reason every class joins the "ReportLib"
 * collection, which Reports declares with parallelization disabled. ParamElement and ParamWidget
 * are minimal types that tests register under "Test_Param".
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using GALRIRIX.ReportLib;
using Xunit;

namespace Tests.ReportLib
{
	// each test gets the shipped templates and a fresh temporary folder
	public abstract class ReportTest
	{
		/// <summary>
		/// xUnit creates a new instance for each test, so each test gets its own folder. The first
		/// use of Reports also runs its static constructor, which points Config at the shipped
		/// templates and loads the catalogue. NewTmpDir sets Config.TmpDir, turns SkeletonMode on
		/// and turns SilenceMode off.
		/// </summary>
		protected readonly string Tmp = Reports.NewTmpDir();
	}

	[Collection("ReportLib")]
	public class CatalogueTests : ReportTest
	{
		[Fact]
		public void DocumentFactoryLoadsTheShippedCatalogueThroughXInclude()
		{
			ArrayList ids = DocumentFactory.TheInstance.DocumentIdList;
			Assert.Equal(new[] { "PostRegister_f1", "PostRegister_f2", "PostRegister_f3" }, ids.Cast<string>().OrderBy(s => s));
			// The three catalogue documents use three different engines, one each.
			Assert.Equal(new[] { "EXCEL_XSLT", "WORD_DOC", "WORD_XSLT" }, ids.Cast<string>().Select(id => DocumentFactory.TheInstance.GetMetaInfo(id).Engine).OrderBy(s => s));
			foreach (string id in ids)
			{
				DocumentMetaInfo meta = DocumentFactory.TheInstance.GetMetaInfo(id);
				Assert.True(File.Exists(meta.Form), meta.Form);
				// Each document's only element id is its own id lowercased, for example
				// PostRegister_f1 becomes postregister_f1, which is the node name queried from the
				// DOM below.
				Assert.Equal(new[] { id.ToLower() }, meta.ElementIdList.Cast<string>());
				// Only the WORD_DOC document has a blank file on disk.
				Assert.Equal(meta.Engine == EngineFactory.WORD_DOC_ENGINE, File.Exists(meta.Blank));
			}
		}

		[Fact]
		public void UnknownDocumentsAndEnginesAreRefused()
		{
			Assert.Throws<ApplicationException>(() => DocumentFactory.TheInstance.Produce("PostRegister_f9", null));
			Assert.Throws<ApplicationException>(() => new Document("PostRegister_f9", null));
			// EXCEL_XLS_ENGINE is a known constant, but no engine is registered for it here, so
			// producing it must fail.
			Assert.Throws<ApplicationException>(() => EngineFactory.TheInstance.Produce(EngineFactory.EXCEL_XLS_ENGINE));
		}
	}

	[Collection("ReportLib")]
	public class DocumentTests : ReportTest
	{
		[Fact]
		public void ProducedDocumentTakesItsMetaInfoAndRegisteredElements()
		{
			ElementFactory.TheInstance.Register("Test_Param", typeof(ParamElement));
			// Registering in mixed case and producing in upper case expects element lookup to
			// ignore case.
			Assert.IsType<ParamElement>(ElementFactory.TheInstance.Produce("TEST_PARAM"));

			// the register's element is not registered here (LetterReports's Documents.Generate registers it): the document tolerates it
			ElementFactory.TheInstance.Register("PostRegister_f2", null);
			IDocument doc = DocumentFactory.TheInstance.Produce("PostRegister_f2", Reports.Register);
			Assert.Equal(EngineFactory.WORD_DOC_ENGINE, doc.Engine);
			Assert.Equal(Path.Combine(Reports.TplDir, "PostRegister_blank.rtf"), doc.Blank);
			Assert.Same(Reports.Register, doc.Context);
			// With a null type registered for the id, the document ends up with no elements
			// instead of failing.
			Assert.Empty(doc.GetElements());
		}

		[Fact]
		public void XmlDomAndHtmlGiveTheElementsValues()
		{
			Document doc = new RegisterDocument("PostRegister_f1");
			// Evaluation fills each attribute from Reports.Register, and RegisterElement appends
			// one LetterElement per letter. ConvertToXmlDom reads this state, so it must come
			// after the loop.
			foreach (IElement e in doc.GetElements())
				e.Eval(doc.Context);

			XmlDocument dom = doc.ConvertToXmlDom();
			XmlNode register = dom.SelectSingleNode("/elements/postregister_f1");
			Assert.Equal("R-17", register.SelectSingleNode("numberregister").InnerText);
			// lettercount is Letters.Length, which is 2 for the two sample letters.
			Assert.Equal("2", register.SelectSingleNode("lettercount").InnerText);
			Assert.Equal(new[] { "Иванов И.И.", "Петров П.П." }, register.SelectNodes("letter/nameto").Cast<XmlNode>().Select(n => n.InnerText));

			string html = File.ReadAllText(doc.SaveAsHtml(Path.Combine(Tmp, "r.html")));
			AssertRegister(html);
		}

		/// <summary>
		/// PostRegisterReportTests also uses this check on every engine's output. It requires each
		/// header field and each letter field to appear, and the count label to be followed by a
		/// lone 2, so 20 would not match.
		/// </summary>
		internal static void AssertRegister(string text)
		{
			RegisterData r = Reports.Register;
			foreach (string s in new[] { r.Number, r.From, r.FromAddress, r.Date }.Concat(r.Letters.SelectMany(l => l)))
				Assert.Contains(s, text);
			Assert.Matches(@"Количество писем\D*2\D", text);
		}
	}

	[Collection("ReportLib")]
	public class GenerationTests : ReportTest
	{
		[Fact]
		public void WindowClosesWhenTheGenerationEndsFirst()
		{
			// Three back-to-back runs check that each one closes its window; Reports.Generate
			// fails if the thread has not ended within 15 seconds.
			for (int i = 0; i < 3; i++)
				Reports.Generate(new GenerationController(new QuickDocument(), false), null);
		}

		[Fact]
		public void CancelStopsTheGeneration()
		{
			Document doc = new Document();
			ProbeElement waiting = new ProbeElement("Waiting", ElementKind.AUTO), next = new ProbeElement("Next", ElementKind.AUTO);
			doc.AddElement(waiting);
			doc.AddElement(next);
			GenerationController controller = new GenerationController(doc, false);
			// The waiting element polls IsInterrupted every 10 ms for up to 1000 rounds, so only
			// Cancel ends it quickly.
			waiting.WaitFor = controller;

			// The click happens once the progress window is visible, while the first element is
			// still waiting.
			Reports.Generate(controller, w => ((Button)w.Controls["btnCancel"]).PerformClick());
			Assert.Equal(1, waiting.Evaluated);
			Assert.Equal(0, next.Evaluated);
			// A cancelled generation must evaluate nothing after the interrupted element and write
			// no files.
			Assert.Empty(Directory.GetFiles(Tmp));
		}

		// the generating thread has reset the state in its finish step but not yet ended when Cancel comes
		[Fact]
		public void CancelAsTheGenerationFinishesEndsQuietly()
		{
			GenerationController controller = new GenerationController(new QuickDocument(), false);
			System.Threading.ManualResetEvent finishing = new System.Threading.ManualResetEvent(false);
			// The handler signals, then holds the generating thread inside the finish step for 300
			// ms, so Cancel arrives after the state reset but before the thread ends.
			controller.GenerationFinish += delegate { finishing.Set(); System.Threading.Thread.Sleep(300); };
			// The wait is capped at 5 seconds. The test passes if generation still ends in time
			// and throws nothing.
			Reports.Generate(controller, w => { finishing.WaitOne(5000); ((Button)w.Controls["btnCancel"]).PerformClick(); });
		}
	}

	[Collection("ReportLib")]
	public class CardTests : ReportTest
	{
		[Fact]
		public void CardBindsTheDocumentsParameters()
		{
			WidgetFactory.TheInstance.Register("Test_Param", typeof(ParamWidget));
			Document doc = new Document();
			ParamElement param = new ParamElement();
			doc.AddElement(new ProbeElement("Auto", ElementKind.AUTO));
			doc.AddElement(param);
			DocumentCardControl card = new DocumentCardControl();
			// OnGenerate before Bind has no document to generate and must throw.
			Assert.Throws<ApplicationException>(() => card.OnGenerate(card, EventArgs.Empty));

			card.Bind(doc);
			Assert.True(doc.IsInteractive());
			Assert.Equal(doc.Name, card.Controls["caption"].Text);
			// Only the USER-kind ParamElement gets a widget and the AUTO probe gets none, so the
			// panel holds exactly one ParamWidget, bound to that element.
			ParamWidget widget = card.Controls["panel"].Controls.OfType<ParamWidget>().Single();
			Assert.Same(param, widget.Element);
		}
	}

	[Collection("ReportLib")]
	public class EditorTests : ReportTest
	{
		/// <summary>
		/// The subclass reaches the editor's protected _wordDoc and MISSING to save the document
		/// and read its RTF back.
		/// </summary>
		class WordProbe : MSWordEditor
		{
			public string Save(string path)
			{
				object file = path;
				// The interop SaveAs takes every argument by ref as object, so the path is boxed
				// into a local first.
				_wordDoc.SaveAs(ref file, ref MISSING, ref MISSING, ref MISSING, ref MISSING, ref MISSING, ref MISSING, ref MISSING, ref MISSING, ref MISSING, ref MISSING);
				return File.ReadAllText(path);
			}
		}

		[Fact]
		public void WordEditorInsertsTheFormAndFillsItsFields()
		{
			WordProbe word = new WordProbe();
			word.OpenDoc(Path.Combine(Reports.TplDir, "PostRegister_blank.rtf"), Path.Combine(Reports.TplDir, "PostRegister_f2.rtf"), "Реестр");
			word.IndexFields();
			word.SetField("POSTREGISTER_F1_NUMBERREGISTER", "R-17");
			string text = word.Save(Path.Combine(Tmp, "filled.rtf"));
			word.Quit();

			// The form's RTF must begin right at the BODY bookmark of the blank.
			Assert.Contains("{\\*\\bkmkstart BODY}{\\rtf1", text);
			Assert.Contains("\\u8470? R-17\\b0", text);
			// A field that was not set keeps its MERGEFIELD.
			Assert.Contains("MERGEFIELD POSTREGISTER_F1_FROMNAME", text);
		}

		[Fact]
		public void WordEditorFillsAFieldWithoutAFormatSwitch()
		{
			string form = Path.Combine(Tmp, "form.rtf");
			// A minimal form with a single MERGEFIELD and no format switch.
			File.WriteAllText(form, "{\\rtf1 {\\field{\\*\\fldinst MERGEFIELD NUMBER}{\\fldrslt ____}}}");
			WordProbe word = new WordProbe();
			word.OpenDoc(Path.Combine(Reports.TplDir, "PostRegister_blank.rtf"), form, "Реестр");
			word.IndexFields();
			word.SetField("NUMBER", "R-17");
			string text = word.Save(Path.Combine(Tmp, "filled.rtf"));
			word.Quit();
			// The whole field, instruction and result placeholder together, is replaced by the
			// bare value.
			Assert.Contains("{\\rtf1 R-17}", text);
		}
	}

	public class ParamElement : Element
	{
		public ParamElement() : base("Test_Param", ElementKind.USER)
		{
		}

		protected override void _Eval(object context)
		{
		}
	}

	/// <summary>
	/// Stores the bound element so the card test can check which element it received.
	/// </summary>
	public class ParamWidget : UserControl, IElementWidget
	{
		public IElement Element;

		public void Bind(IElement elem)
		{
			Element = elem;
		}

		public void ApplyChanges(object context)
		{
		}
	}
}
