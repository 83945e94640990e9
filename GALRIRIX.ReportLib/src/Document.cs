/*
 * DocumentMetaInfo carries a document's id, name, engine, template paths and element ids. Document
 * copies these fields from the meta info that DocumentFactory registered under an id, then builds
 * one element per id through ElementFactory. ConvertToXmlDom gathers each element's XML under an
 * elements root. SaveAsHtml runs that DOM through the XSLT stylesheet at Form to write an HTML
 * file, and in skeleton mode it also saves the raw DOM beside the file.
 */
using System;
using System.Collections;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Xsl;

namespace GALRIRIX.ReportLib
{
	public class DocumentMetaInfo : IDocumentMetaInfo
	{
		#region Properties

		public string Id
		{
			get { return _id; }
		}

		public string Name
		{
			get { return _name; }
		}

		public string Engine
		{
			get { return _engine; }
		}

		public string Form
		{
			get { return _form; }
		}

		public string Blank
		{
			get { return _blank; }
		}

		public ArrayList ElementIdList
		{
			get { return _elemIds; }
		}

		#endregion Properties

		protected internal const string _pfx = "DOC\t\t";

		protected internal string _id = "generic",
			_name = "Новый документ",
			_engine = "WORD_XSLT",
			_blank = "",
			_form = "",
			_desc = "";
		protected internal ArrayList _elemIds;

		internal DocumentMetaInfo()
		{
			_elemIds = new ArrayList();
		}

		internal void AddElementId ( string id )
		{
			_elemIds.Add(id);
		}

		protected static log4net.ILog _log = log4net.LogManager.GetLogger("Document");
	}

	public class Document : DocumentMetaInfo, IDocument
	{
		public object Context
		{
			get	{ return _context; }
		}

		protected object _context = Type.Missing;
		protected ArrayList _elems;

		/// <summary>
		/// The base constructor gives an empty element id list, so this document starts with no
		/// elements until AddElement is called.
		/// </summary>
		public Document()
		{
			Init();
		}

		public Document( object context )
		{
			_context = context;
			Init();
		}

		public Document ( string id, object context )
		{
			_context = context;

			// The factory's hashtable lookup yields null for an unknown id, which this constructor
			// turns into an exception.
			DocumentMetaInfo meta = DocumentFactory.TheInstance.GetMetaInfo(id);
			if ( meta == null )
				throw new ApplicationException(String.Format("Configuration error: meta data of document id='{0}' not found.", id));

			_id = meta._id;
			_name = meta._name;
			_engine = meta._engine;
			_form = meta._form;
			_blank = meta._blank;
			_desc = meta._desc;
			// The id list is shared by reference with the factory's meta info, not copied, so
			// AddElementId on either object changes both.
			_elemIds = meta._elemIds;
			Init();
		}

		private void Init ()
		{
			_elems = new ArrayList();
			InitElements();
		}

		protected virtual void InitElements()
		{
			ArrayList Tolerateds = new ArrayList();
			foreach ( string id in ElementIdList )
			{
				try
				{
					// An id missing from ElementFactory gives a null type, which
					// Activator.CreateInstance rejects with ArgumentNullException; that element is
					// skipped, not added.
					AddElement( ElementFactory.TheInstance.Produce(id) );
				}
				catch ( ArgumentNullException  )
				{
					Tolerateds.Add(id);
				}
				catch ( Exception e )
				{
				    throw e;
				}
			}
		}
		
		public void AddElement ( IElement elem )
		{
			_elems.Add(elem);
		}

		public ICollection GetElements()
		{
			return _elems;
		}

		/// <summary>
		/// True, if document contain elements with kind == ElementKind.USER.
		/// I.e. document has parameters to interractively fill.
		/// </summary>
		public bool IsInteractive()
		{
			bool result = false;
			foreach ( IElement elem in _elems )
				if ( elem.Kind == ElementKind.USER )
				{
					result = true;
					break;
				}
			return result;
		}

		public XmlDocument ConvertToXmlDom()
		{
			XmlDocument doc = new XmlDocument();

			// <declaration
			XmlNode decl = doc.CreateXmlDeclaration("1.0", "windows-1251", null);
			doc.AppendChild(decl);

			// <elements>
			XmlElement elements = doc.CreateElement("elements");
			doc.AppendChild(elements);

			foreach ( IElement elem in _elems )
				elements.AppendChild(elem.ConvertToXmlElement(doc));

			return doc;
		}

		// generates temporary html-file and return it's filename
		internal string SaveAsHtml()
		{
			// The name comes from the current tick count, so a tick value of 123 gives
			// TmpDir/123.html.
			String fname = Path.Combine(Config.TheInstance.TmpDir, DateTime.Now.Ticks.ToString() + ".html" );
			return SaveAsHtml(fname);
		}

		public string SaveAsHtml(String fname)
		{
			// If Load or Transform throws, the finally block still closes the writer, leaving a
			// partial file behind.
			StreamWriter writer = new StreamWriter(fname, false, Encoding.Default);

			try
			{
				XslTransform xslt = new XslTransform();
				XmlDocument doc = ConvertToXmlDom();
				xslt.Load(Form);
				XmlTextWriter tw = new XmlTextWriter(writer);
				tw.Formatting = Formatting.Indented;
				xslt.Transform(doc, null, tw, null);
			}
			finally
			{
				writer.Close();
			}

			// In skeleton mode the DOM is built a second time and written to the HTML name with
			// ".skeleton" appended.
			if ( Config.TheInstance.SkeletonMode )
			{
				writer = new StreamWriter(fname + ".skeleton", false, Encoding.Default);
				ConvertToXmlDom().Save(writer);
				writer.Close();
			}

			return fname;
		}
	}
}
