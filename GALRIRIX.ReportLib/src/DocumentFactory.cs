using System;
using System.Collections;
using System.IO;
using System.Xml;
using System.Xml.Xsl;
using Mvp.Xml.XInclude;

namespace GALRIRIX.ReportLib
{
	#region DocumentFactory
	/// <summary>
	/// Фабрика открытых документов. Сама делегирует управление привязанным конкретной предметной области документам.
	/// Получает по ключу широкий интерфейс <see cref="IDocument">, использовать который следует, когда требуется
	/// независимость от предметной области. В узком контексте предметной области документы можно создавать как
	/// напрямую (с помощью <see cref="System.Activator.CreateInstance">), так и посредством собственной фабрики
	/// (с помощью <see cref="DocumentFactory.Produce">).
	/// 
	/// Предметно-зависимый документ должен быть зарегистрирован в фабрике (<see cref="DocumentFactory.Register">)
	/// Возможна регистрация как в конструкторах соответствующих классов (статические инициализаторы), так и 
	/// явным образом извне.
	/// </summary>
	public sealed class DocumentFactory : IDocumentFactory
	{
		// Singleton 
		public static readonly DocumentFactory TheInstance = new DocumentFactory();
		
		#region "constants"
        private const string _metaFname = "meta-inf.xml";
		#endregion "constants"
		
		private Hashtable _documents;
		private ArrayList _idLst;
		private Hashtable _metaInfoLst;

		#region Logging
		private static log4net.ILog Log = log4net.LogManager.GetLogger("DocFactory");
		#endregion
		
		#region "DocFactory Implementation"
		private DocumentFactory()
		{
			_documents = new Hashtable();
            _idLst = new ArrayList();
            _metaInfoLst = new Hashtable();
		}
		
		/// <summary>
		/// Регистрация документа в фабрике
		/// </summary>
		/// <param name="key">Ключ документа; требование к ключу: <see cref="ElementFactory.Register">;
		/// </param> 
		/// <param name="documentType">Класс документа, реализующий интерфейс <see cref="IDocument">, с
		/// с обязательным конструктором, принимающим параметр ключа <see cref="DocumentFactory.Produce">
		/// </param>
		public void Register ( string key, Type documentType )
		{
			_documents[key] = documentType;
		}
		
		/// <summary>
		/// Конструирование документа по ключу
		/// </summary>
		/// <returns>Экземпляр класса документа, ассоциированного с данным ключом;
		/// 		если ключ не известен, выбрасывается <see cref="ApplicationException">
		/// </returns>
		public IDocument Produce ( string key )
		{
			Type docType = (Type)_documents[key];
			_CheckType(docType, key);
	
			return (IDocument)Activator.CreateInstance( docType );
		}

		public IDocument Produce ( string key, object context )
		{
			Type docType = (Type)_documents[key];
			_CheckType(docType, key);

			return (IDocument)Activator.CreateInstance( docType, new object[]{key, context} );
		}

		private void _CheckType ( Type docType, string key )
		{
			if ( docType == null )
			{
				Config.Log.ErrorFormat("Request for non existing document '{0}'", key);
				throw new ApplicationException(String.Format("Document '{0}' not registered in factory", key));
			}
		}
		
		#endregion "DocFactory Implementation"

		#region "Meta Info Implementation"

		/// <summary>
		/// Регистрация в фабрике документов, путь по умолочанию
		/// </summary>
		public void LoadDocumentMetainfo ()
		{
            LoadDocumentList();
            foreach (string docid in this.DocumentIdList)
            {
                this.LoadDocMetainfo(docid);
            }
		}

		/// <summary>
		/// Загрузить список документов
		/// </summary>
		internal void LoadDocumentList()
		{
			Log.Debug("loading document list ...");

			// open file for reading
			string metaFile = Path.Combine(Config.TheInstance.TplDir, _metaFname);
			if ( ! File.Exists(metaFile) )
				throw new ApplicationException(String.Format("Document list not found: file '{0}' don't exist", metaFile));
			XmlTextReader textReader = new XmlTextReader(metaFile);
			textReader.XmlResolver = null;
			XmlReader reader = new XIncludingReader(textReader);
			
            // load document list
            XmlDocument mif = new XmlDocument();
            mif.Load(reader);
            reader.Close();
            
            foreach (XmlElement node in mif.GetElementsByTagName("document") )
			{
                DocumentMetaInfo meta = new DocumentMetaInfo();
                meta._id = node.GetAttribute("id");
				meta._name = node.GetAttribute("name");
                foreach (XmlNode nd in node.ChildNodes)
				{
					string value = nd.InnerText.Trim();
					switch (string.IsInterned(nd.Name))
					{
						case "form"     : meta._form = Path.Combine(Config.TheInstance.TplDir, value); break;
						case "blank"    : meta._blank = Path.Combine(Config.TheInstance.TplDir, value); break;
						case "engine"	: meta._engine = value; break;
					}
				}
				AddMetaInfo(meta);
				TheInstance.Register(meta._id, typeof(Document));
			}
		}

        /// <summary>
        /// Загрузка метаинфы для документа из одного файла, вида '{doc_name}.xml'
        /// </summary>
        internal void LoadDocMetainfo(string documentId)
        {
			// format file name
            DocumentMetaInfo metaInfo = this.GetMetaInfo(documentId);
            XmlDocument descr = new XmlDocument();
            descr.XmlResolver = null;
            string fname =
                Path.Combine(
                    Path.GetDirectoryName(Path.Combine(Config.TheInstance.TplDir, metaInfo.Form)),
                    Path.GetFileNameWithoutExtension(metaInfo.Form) + ".xml");

			// find file for this document
			Log.DebugFormat("document_id = '{0}'; elements file name = {1}; exists = {2}", documentId, fname, File.Exists(fname) );
			if (File.Exists(fname))
			{
				// load elements for this document
				descr.Load(fname);
				foreach ( XmlElement el in descr.GetElementsByTagName("element") )
				{
					string elementId = el.GetAttribute("id").ToLower();
					metaInfo.AddElementId(elementId);
					Log.DebugFormat("    * element id = '{0}'", elementId);
				}
			}// if
        }

		/// <summary>
		/// Добавить метаинформацию о документе в фабрику документов
		/// </summary>
		/// <param name="meta">Meta-информация о документе</param>
		public void AddMetaInfo ( DocumentMetaInfo meta )
		{
			_idLst.Add(meta._id);
			_metaInfoLst.Add(meta._id, meta);
		}

		/// <summary>
		/// Получить метаинформацию о документе по его идентификатору
		/// </summary>
		/// <param name="documentId">Идентификатор документа; см. <see cref="DocumentIdList">; обязателен</param>
		/// <returns>Экземпляр <see cref="DocumentMetaInfo"></returns>
		public DocumentMetaInfo GetMetaInfo ( string documentId )
		{
			return (DocumentMetaInfo)_metaInfoLst[documentId];
		}

		#endregion "Meta Info Implementation"

        /// <summary>
        /// Список идентификаторов известных документов - отражение мета-инфы в виде списка идетификаторов
        /// </summary>
        public ArrayList DocumentIdList { get { return _idLst; } }
	}
	#endregion DocumentFactory
}
