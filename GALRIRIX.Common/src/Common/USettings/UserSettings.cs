/*
 * Keeps per-user form and grid settings in one XML document with a user_settings root, stored in
 * the file at DefPath combined with DefFileName. The shared Instance is created lazily. Its
 * constructor creates the folder and the file when they are absent and rebuilds the file if
 * loading fails. GetFormSettings and GetGridSettings give the shared document and root to settings
 * objects that read their section by name. Save writes the whole document back. FullPath is
 * recomputed on every use, so changing DefPath or DefFileName after loading makes Save write
 * somewhere else.
 */
using System;
using System.Text;
using System.IO;
using System.Xml;
using log4net;

namespace GALRIRIX.Common.USettings
{
    /// <summary>
    /// Класс информации о пользовательских настройках
    /// </summary>
    public class UserSettings
    {
        #region static

        /// <summary>
        /// Инстанс глобавльного класса UserSettings
        /// </summary>
        private static UserSettings m_Inst = null;

        /// <summary>
        /// Свойство доступа к глобальному классу UserSettings
        /// </summary>
        public static UserSettings Instance
        {
            get
            {
                // The instance is created on first access, so DefPath and DefFileName must be set
                // before that for loading to use them.
                if (m_Inst == null)
                    m_Inst = new UserSettings();
                return m_Inst;
            }
        }
        
        #endregion

        /// <summary>
        /// Путь по умолчанию для сохранения настроек
        /// </summary>
        public static string DefPath = string.Empty;

        /// <summary>
        /// Имя файла по умолчанию для сохранения настроек
        /// </summary>
        public static string DefFileName = "settings.xml";

        /// <summary>
        /// Полный путь к файлу настроек
        /// </summary>
        public string FullPath { get { return Path.Combine(DefPath, DefFileName); } }

        /// <summary>
        /// Удобный доступ к логгеру
        /// </summary>
        private ILog m_Log = LogManager.GetLogger(typeof(UserSettings));

        /// <summary>
        /// Документ xml, куда будет сохраняться информация в настройки
        /// </summary>
        private XmlDocument doc = null;

        /// <summary>
        /// Корневой узел, в котором будет лежать информация
        /// </summary>
        private XmlNode root = null;

        public UserSettings()
        {
            try
            {
                doc = new XmlDocument();
                // A null resolver stops the document from fetching external resources such as DTDs
                // while it loads.
                doc.XmlResolver = null;
                if (Path.GetDirectoryName(FullPath) != string.Empty && !Directory.Exists(Path.GetDirectoryName(FullPath)))
                    Directory.CreateDirectory(Path.GetDirectoryName(FullPath));
                if (!File.Exists(FullPath))
                    CreateFile();
                doc.Load(FullPath);               
            }
            catch (Exception ex)
            {
                // Any failure above, such as a malformed file, is logged. CreateFile then writes
                // the in-memory document with a user_settings root appended, and that file is
                // loaded. An exception thrown here reaches the caller of Instance.
                m_Log.Error(ex.Message, ex);
                CreateFile();
                doc.Load(FullPath);
            }
            finally
            {
                // This runs after either path. If the document has no top-level user_settings
                // element, root stays null and the Get methods pass that null on.
                root = doc.SelectSingleNode("user_settings");
            }
        }

        /// <summary>
        /// Создание файла настроек
        /// </summary>
        private void CreateFile()
        {
            // An empty namespace URI gives an unqualified element, which matches the plain XPath
            // used in the constructor.
            XmlNode node = doc.CreateNode(XmlNodeType.Element, "", "user_settings", "");
            doc.AppendChild(node);
            Save();
        }

        /// <summary>
        /// Сохранение информации о настройках
        /// </summary>
        public void Save()
        {
            try
            {
                // Encoding.Default is the machine's ANSI code page on .NET Framework, so the
                // file's encoding depends on the system it is written on.
                XmlTextWriter writer = new XmlTextWriter(FullPath, System.Text.Encoding.Default);
                writer.Formatting = Formatting.Indented;	// use indenting for readability	
                doc.Save(writer);
                writer.Close();
            }
            catch (Exception ex)
            {
                // Write errors are only logged. Callers are not told that the settings were not
                // saved.
                m_Log.Error(ex.Message, ex);
            }            
        }

        /// <summary>
        /// Получение объекта для сохранения информации о настройках формы
        /// </summary>
        public FormSettings GetFormSettings(string name)
        {
            try
            {
                // Each call builds a new object over the shared document. Any edits it makes there
                // reach the file only when Save is called.
                FormSettings fs = new FormSettings(name);
                fs.Doc = doc;
                fs.LoadFromXml(root, name);
                return fs;
            }
            catch (Exception ex)
            {
                m_Log.Error(ex.Message, ex);
            }            
            // Null means that loading threw and the error was logged, so callers must check for
            // it.
            return null;
        }

        /// <summary>
        /// Получение информации о настройках грида (ширина колонок, позиция и т.п)
        /// </summary>
        public GridSettings GetGridSettings(string name)
        {
            try
            {
                GridSettings gsettings = new GridSettings(name, false);
                gsettings.Doc = doc;
                gsettings.LoadFromXml(root, name);
                return gsettings;
            }
            catch (Exception ex)
            {
                m_Log.Error(ex.Message, ex);
            }            
            // As with forms, null signals a failure that was logged.
            return null;
        }
    }
}
