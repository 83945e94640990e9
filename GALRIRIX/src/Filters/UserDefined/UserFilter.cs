/*
 * Holds saved named filters in one shared instance, in a Hashtable keyed by filter type name with
 * an ArrayList of NamedCustomDBFilter per key. Data moves between that table, an in-memory stream
 * of BinaryFormatter bytes, and either a file in an application folder or a byte array supplied by
 * the caller, plain or zipped. UserFilterTypeEnum must be set before any path that creates empty
 * filters, because the default keys come from that enum's names. Serialize rewrites the stream
 * from the table, and Deserialize rebuilds the table from the stream through a binder that limits
 * which types may be restored.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Collections;
using System.Runtime.Serialization.Formatters.Binary;
using GALRIRIX.Filters.Interface;
using GALRIRIX.Filters.Common.Zip;
using log4net;

namespace GALRIRIX.Filters.UserDefined
{
    /// <summary>
    /// Singleton container for user filters and specifications
    /// </summary>
    public class UserFilter
    {
        /// <summary>
        /// The logger is obtained under the Alert type's name.
        /// </summary>
        private static ILog log = LogManager.GetLogger(typeof (GALRIRIX.Common.Alert));
        /// <summary>
        /// Created on first Instance access and then reused.
        /// </summary>
        private static UserFilter _inst = null;

        /// <summary>
        /// Maps a filter type name to an ArrayList of NamedCustomDBFilter; an absent key reads as
        /// null.
        /// </summary>
        private Hashtable m_UserFilters;
        /// <summary>
        /// Serialized form of m_UserFilters. It stays null until a fill or Serialize runs, and the
        /// stream properties create empty filters on demand.
        /// </summary>
        private MemoryStream m_MemoryStream=null;
        /// <summary>
        /// When true, the per-user application data folder is used; otherwise the machine-wide
        /// common one.
        /// </summary>
        private static bool m_IsUserDirectory = false;
        /// <summary>
        /// Folder name under the data folder; the setter keeps this value when given an empty
        /// string.
        /// </summary>
        private static string m_ApplicationName = "SampleVendor";
        /// <summary>
        /// Only the file name says XML; what gets written to it is BinaryFormatter output.
        /// </summary>
        private static string m_UserFilterFile = "UserFilters.xml";
        /// <summary>
        /// Enum whose member names become the keys of an empty filter table.
        /// </summary>
        private static Type m_UserFilterTypeEnum = null;

        private UserFilter()
        {
            m_UserFilters = new Hashtable();
        }

        public static UserFilter Instance
        {
            get
            {
                if (_inst == null)
                    _inst = new UserFilter();
                return (_inst);
            }
        }

        // Спецификация перечесления(UserFilterTypeEnum) Ключей  Хаштаблицы (m_UserFilters).
        public static Type UserFilterTypeEnum
        {
            get
            {
                return m_UserFilterTypeEnum;
            }
            set
            {
                // A type that is not an enum gets an error alert and the previous value stays. A
                // null value throws NullReferenceException on IsEnum.
                if (value.IsEnum)
                {
                    m_UserFilterTypeEnum = value;
                }
                else
                    GALRIRIX.Common.Alert.Error(null, "Не задано перечисление типов пользовательских фильтров", null);
            }
        }

        /// <summary>
        /// Название приложения
        /// </summary>
        public static string ApplicationName
        {
            get
            {
                return m_ApplicationName;
            }
            set
            {
                // An empty string keeps the current name, and null throws on Length.
                m_ApplicationName = value.Length != 0 ? value : m_ApplicationName;
            }
        }

        /// <summary>
        /// Получает директорию приложение на диске, 
        /// в случае отсуствия создает новую
        /// </summary>
        public static String ApplicationDirectoryName
        {
            get
            {
                // Combines the chosen special folder with ApplicationName and creates the
                // directory if it is missing, so even reading this property can touch the disk.
                DirectoryInfo ApplicationDirPath = new DirectoryInfo(Path.Combine(Environment.GetFolderPath(IsUserDirectory ?
                    Environment.SpecialFolder.ApplicationData : Environment.SpecialFolder.CommonApplicationData),ApplicationName));
                if (!ApplicationDirPath.Exists)
                {
                    ApplicationDirPath.Create();
                }
                return ApplicationDirPath.FullName;
            }
        }
        /// <summary>
        /// Файл с фильтрами 
        /// </summary>
        public static FileInfo UserFilterFile
        {
            get {
                // A new FileInfo is built on every call, so Exists reflects the disk at that
                // moment.
                return new FileInfo(Path.Combine(ApplicationDirectoryName, m_UserFilterFile)); 
            }
        }

        public static string UserFilterFileName
        {
            get { return UserFilterFile.FullName; }
        }

        public static bool IsUserDirectory
        {
            get { return m_IsUserDirectory; }
            set { m_IsUserDirectory = value; }
        }

        public Stream FilterFileStream
        {
            get
            {
                // OpenOrCreate makes an empty file if none exists. The caller receives an open
                // stream and has to close it.
                return new FileStream(UserFilterFileName, FileMode.OpenOrCreate);
            }
        }

        public Stream FilterStream
        {
            get
            {
                // If nothing has been loaded yet, an empty table for every enum name is serialized
                // first.
                if (m_MemoryStream == null)
                    CreateEmptyUserFilters();
                return (m_MemoryStream);
            }
        }

        public byte[] StreamBuffer
        {
            get
            {
                if (m_MemoryStream == null)
                    CreateEmptyUserFilters();
                // ToArray copies the whole stream regardless of Position.
                return m_MemoryStream.ToArray();
            }
        }

        public byte[] ZippedBuffer
        {
            get
            {
                if (m_MemoryStream == null)
                    CreateEmptyUserFilters();
                // The entry name must match the one FillStreamFromZippedBytes extracts, or the
                // round trip fails.
                return ZipUtilities.CompressBytes("userfilters.xml", m_MemoryStream.ToArray());
            }
        }

        /// <summary>
        /// Заполняет поток данными из файла содержащего фильтры.
        /// В случае несуществования, создает пустые фильтры.
        /// </summary>
        public void FillStreamFromUserFilterFile()
        {
            if (UserFilterFile.Exists)
            {
                // Reads the entire file into memory, then hands the bytes to FillStreamFromBytes,
                // which deserializes them.
                FileStream fs = new FileStream(UserFilterFileName, FileMode.Open);
                byte[] b = new byte[fs.Length];
                fs.Read(b, 0, (int)(fs.Length));
                fs.Close();
                FillStreamFromBytes(b);
            }
            else
                CreateEmptyUserFilters();
        }

        /// <summary>
        /// Заполняет поток из переданных данных, в случае
        /// отсутствия данных создает пустые фильтры
        /// </summary>
        /// <param name="buffer"> байты для сохранения в поток </param>
        public void FillStreamFromBytes(byte[] buffer)
        {
            if (buffer == null)
                CreateEmptyUserFilters();
            else
            {
                // Writing leaves Position at the end; Deserialize rewinds before reading.
                m_MemoryStream = new MemoryStream(buffer.Length);
                m_MemoryStream.Write(buffer, 0, buffer.Length);
                Deserialize();
            }
        }

        /// <summary>
        /// Заполняет поток из переданных данных, в случае
        /// отсутствия данных создает пустые фильтры
        /// </summary>
        /// <param name="buffer"> байты для сохранения в поток </param>
        public void FillStreamFromZippedBytes(byte[] buffer)
        {
            if (buffer == null)
                CreateEmptyUserFilters();
            else
            {
                // Unzips the named entry and continues exactly as with plain bytes.
                FillStreamFromBytes(ZipUtilities.ExtractBytes("userfilters.xml", buffer));
            }
        }

        /// <summary>
        /// В программе фильтры хранятся в хеш таблице, с ключом - названием таблицы
        /// </summary>
        public void Serialize()
        {
            try
            {
                // A new stream replaces the old one, so a stream obtained earlier from
                // FilterStream no longer shows current data.
                m_MemoryStream = new MemoryStream();
                // двоичный формат: SoapFormatter под Mono не восстанавливает связанные ISerializable-объекты фильтров
                BinaryFormatter sf = new BinaryFormatter();
                sf.Serialize(m_MemoryStream, m_UserFilters);
            }
            catch (Exception e)
            {
               // Errors are shown to the user and not rethrown.
               GALRIRIX.Common.Alert.ShowErrorBox(e);
            }
        }

        public void Deserialize()
        {
            try
            {
                // A null stream produces the default empty table, while an empty stream leaves the
                // current table as it is.
                if (m_MemoryStream != null)
                {
                    if (m_MemoryStream.Length > 0)
                    {
                        // Rewinding is required because writers leave Position at the end of the
                        // data.
                        m_MemoryStream.Position = 0;
                        BinaryFormatter sf = new BinaryFormatter();
                        // The binder restricts which types the formatter may create from the
                        // stored bytes.
                        sf.Binder = new UserFilterBinder();
                        m_UserFilters = (Hashtable)sf.Deserialize(m_MemoryStream);
                    }
                }
                else
                    CreateEmptyUserFilters();
            }
            catch (Exception e)
            {
                // Any failure, including a type refused by the binder, warns the user, logs the
                // exception and falls back to empty default filters.
                GALRIRIX.Common.Alert.Warning(null,
                    "При восстановлении состояния пользовательских фильтров произошла ошибка." + Environment.NewLine + 
                    "Будут установлены настройки фильтров по-умолчанию.");
                if (e != null)
                    log.Error("Ошибка при загрузке файла пользовательских фильтров.", e);
                CreateEmptyUserFilters();
            }
        }

        public void SaveUserFilterFile()
        {
            FileStream fs = null;
            try
            {
                Serialize();
                // FileMode.Create truncates an existing file, so the old contents are replaced by
                // the freshly serialized table.
                fs = new FileStream(UserFilterFileName, FileMode.Create);
                fs.Write(m_MemoryStream.ToArray(), 0, (int)(m_MemoryStream.Length));
            }
            catch (Exception e)
            {
                GALRIRIX.Common.Alert.ShowErrorBox(e);
            }
            finally
            {
                if (fs != null)
                    fs.Close();
            }
        }

        /// <summary>
        /// Список фильтров привязанных к таблице
        /// </summary>
        /// <param name="userfiltertype">Таблица</param>
        /// <returns>Список фильтров</returns>
        public virtual ArrayList GetNamedCustomDBFilters(string userfiltertype)
        {
            // Returns the list held in the table itself, or null for an unknown type; anything
            // added to it directly skips the name check.
            return (ArrayList)m_UserFilters[userfiltertype];
        }


        public virtual bool AddFilter(string userfiltertype, NamedCustomDBFilter filter)
        {
            return AddFilterToUserFilters(userfiltertype, filter);
        }

        /// <summary>
        /// The filter is matched by its own Name, so this replaces the saved filter that has the
        /// same name.
        /// </summary>
        public virtual bool ChangeFilter(string userfiltertype, NamedCustomDBFilter filter)
        {
            RemoveFilter(userfiltertype, filter.Name);
            return AddFilterToUserFilters(userfiltertype, filter);
        }

        /// <summary>
        /// Used for renaming: removes the filter by oldname, then adds the new one. If the new name
        /// is already taken, the add returns false and the old filter stays removed.
        /// </summary>
        public virtual bool ChangeFilter(string userfiltertype, string oldname, NamedCustomDBFilter filter)
        {
            RemoveFilter(userfiltertype, oldname);
            return AddFilterToUserFilters(userfiltertype, filter);
        }

        private bool AddFilterToUserFilters(string userfiltertype, NamedCustomDBFilter filter)
        {
            // Names are unique within one type, so a duplicate returns false and nothing is added.
            // A missing key gets a new list on the first add.
            if (CheckFilterName(userfiltertype, filter.Name))
            {
                if ((ArrayList)m_UserFilters[userfiltertype] == null)
                    m_UserFilters.Add(userfiltertype, new ArrayList());
                ((ArrayList)m_UserFilters[userfiltertype]).Add(filter);
                return true;
            }
            else
                return false;
        }
        
        /// <summary>
        /// Проверка безопасно для расширяемых фильтров: 
        /// уникальность имен фильтра в таблице
        /// </summary>
        /// <param name="userfiltertype">Таблица</param>
        /// <param name="name">Имя фильтра</param>
        /// <returns></returns>
        public bool CheckFilterName(string userfiltertype, string name)
        {
            // Example: with filters A and B saved under a type, the name B returns false and C
            // returns true; an unknown type also returns true.
            ArrayList fs = (ArrayList) m_UserFilters[userfiltertype];
            if (fs != null)
                foreach (NamedCustomDBFilter ff in fs)
                    if (ff.Name == name)
                        return (false);
            return (true);
        }
        

        
        /// <summary>
        /// Получить фильтр по имени
        /// </summary>
        /// <param name="userfiltertype">Таблица </param>
        /// <param name="name">Имя фильтра</param>
        /// <returns>Найденый фильтр. В случае ненахождения, null</returns>
        private NamedCustomDBFilter GetFilterByName(string userfiltertype, string name)
        {
            // The list is enumerated without a null check, so the key must exist; RemoveFilter
            // checks this before calling.
            ArrayList fs = (ArrayList) m_UserFilters[userfiltertype];
            foreach (NamedCustomDBFilter ff in fs)
                if (ff.Name == name)
                    return (ff);
            return (null);
        }

        /// <summary>
        /// Удаление фильтра, по имени
        /// </summary>
        /// <param name="userfiltertype">Таблица</param>
        /// <param name="filtername">Имя фильтра</param>
        public virtual void RemoveFilter(string userfiltertype, string filtername)
        {
            ArrayList fs = (ArrayList)m_UserFilters[userfiltertype];
            if (fs != null)
                fs.Remove(GetFilterByName(userfiltertype, filtername));
        }
                
        /// <summary>
        /// Количество фильтров в MyFilter для заданной таблицы
        /// </summary>
        /// <param name="userfiltertype"></param>
        /// <returns></returns>
        public virtual int FilterCount(string userfiltertype)
        {
            if ((ArrayList)m_UserFilters[userfiltertype] == null)
                return 0;
            return ((ArrayList)m_UserFilters[userfiltertype]).Count;
        }

        /// <summary>
        /// Обнуление фильтров, без обращения к диску
        /// </summary>
        private void CreateEmptyUserFilters()
        {
            // Without the enum nothing is reset: the table and stream stay as they were and only
            // an alert is shown.
            if (m_UserFilterTypeEnum == null)
                GALRIRIX.Common.Alert.Error(null, "Не задано перечисление типов пользовательских фильтров", null);
            else
            {
                // Clears every type, then adds one empty list per enum name; an enum with members
                // A and B yields the keys "A" and "B".
                m_UserFilters.Clear();
                foreach (string userfiltertype in Enum.GetNames(m_UserFilterTypeEnum))
                    m_UserFilters.Add(userfiltertype, new ArrayList());
                m_MemoryStream = new MemoryStream();
                Serialize();
            }
        }

        /// <summary>
        /// Типы, восстанавливаемые из данных фильтров: классы программы и ее библиотек, а из сборок
        /// платформы только перечисления, простые значения и коллекции, в которых лежат фильтры
        /// и значения их условий
        /// </summary>
        private class UserFilterBinder : System.Runtime.Serialization.SerializationBinder
        {
            public override Type BindToType(string assemblyName, string typeName)
            {
                Type type = Type.GetType(typeName + ", " + assemblyName, true);
                Type t = type;
                // Arrays are judged by their element type, so an array of strings is treated like
                // string.
                while (t.HasElementType)
                    t = t.GetElementType();
                // A type passes when its assembly is neither the core library nor in the GAC, or
                // when it is an enum, a primitive, one of the listed value types or collections, a
                // generic List, or the runtime's serialization holder.
                if ((t.Assembly != typeof(object).Assembly && !t.Assembly.GlobalAssemblyCache) || t.IsEnum || t.IsPrimitive
                    || t == typeof(string) || t == typeof(decimal) || t == typeof(DateTime) || t == typeof(TimeSpan) || t == typeof(Guid)
                    || t == typeof(Hashtable) || t == typeof(ArrayList) || t.FullName == "System.UnitySerializationHolder"
                    || (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(System.Collections.Generic.List<>)))
                    return type;
                // Deserialize catches this exception and restores the default filters.
                throw new System.Runtime.Serialization.SerializationException("Тип не относится к пользовательским фильтрам: " + typeName);
            }
        }
    }
}
