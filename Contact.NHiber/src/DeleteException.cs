using System;
using System.Text.RegularExpressions;

using NHibernate;
using GALRIRIX.Common;
using GALRIRIX.Common.DataMap;

namespace Contact.NHiber
{
    /// <summary>
    /// Exception описывающий запрет удаления связанных с объектом других данных
    /// </summary>
    public class DeleteException : Exception
    {
        /// <summary>
        /// Описание логической связи объектов
        /// </summary>
        public DeleteDescription description;

        /// <summary>
        /// Exception описывающий запрет удаления связанных с объектом других данных
        /// </summary>
        /// <param name="e">исходное исключение</param>
        /// <param name="description">описание связи объектов</param>
        public DeleteException(Exception e, DeleteDescription description)
            : base(description.ReadableMessage, e)
        {
            this.description = description;
        }

        /// <summary>
        /// Анализирует Exception и если он описывает запрет удаления,
        /// то в случае разбора выбрасывает DeleteException, в противном случае - выбрасывает оригинальный Exception
        /// </summary>
        /// <param name="ex">Exception на анализ</param>
        public static void SafeProcess(Exception ex)
        {
            if (ex is ADOException)
            {
                Regex r = new Regex("Удаление или изменение записи невозможно.  В таблице '(?<t>.*)' имеются связанные записи.|a foreign key constraint fails \\(`[^`]*`\\.`(?<t>[^`]*)`");
                Match m = r.Match(ex.InnerException.Message);
                if (m != null && m != Match.Empty)
                {
                    throw new DeleteException(ex, new DeleteDescription(m.Groups[1].ToString()) );
                }
            }
            throw ex;
        }
    }

    /// <summary>
    /// Описание логической связи объектов
    /// </summary>
    public class DeleteDescription
    {
        /// <summary>
        /// таблица объекта на удаление в БД
        /// </summary>
        public string TableToDeleteFrom;
        /// <summary>
        /// имя таблицы содержащей ссылку на удаляемый объект
        /// </summary>
        public string LinkedTable;
        /// <summary>
        /// имя поля ссылки
        /// </summary>
        public string NameLinkField;


        /// <summary>
        /// имя объекта предпологаемого удалять
        /// </summary>
        public string ObjectToDelete;
        /// <summary>
        /// имя объекта зависимого от ObjectToDelete
        /// </summary>
        public string LinkedObject;
        /// <summary>
        /// атрибут ObjectToDelete в LinkedObject
        /// </summary>
        public string NameLinkAttribute;

        /// <summary>
        /// описание указанного таблица
        /// </summary>
		public string ReadableMessage;
        /// <summary>
        /// создаёт описание по имени таблицы и поля ссылки
        /// </summary>
        /// <param name="tname">имя таблицы со ссылкой</param>
        /// <param name="fname">имя поля ссылки</param>
		public DeleteDescription(string tname, string fname)
		{
			LinkedTable = tname;
			NameLinkField = fname;

			TableDList TLinked = Home.theDatabaseDescription.FindTableByName(LinkedTable);
			if (TLinked != null)
			{
                LinkedObject = TLinked.Description;

                UFieldD FLinked = TLinked.FindFieldByName(NameLinkField);
                ForeignKey FKLinked = FLinked as ForeignKey;
                if (FKLinked != null)
                {
                    NameLinkAttribute = FLinked.Description;

                    ITableD TObjectToDelete = FKLinked.LinkTo;
                    if (TObjectToDelete != null)
                    {
                        ObjectToDelete = TObjectToDelete.Description;
                    }
                }
			}

            ReadableMessage = "Невозможно удалить объект \"" + ObjectToDelete + "\" так как имеется " + LinkedObject + " где этот объект фигурирует как " + NameLinkAttribute + ".";
		}

        /// <summary>
        /// создаёт описание по имени таблицы
        /// </summary>
        /// <param name="tname">имя таблицы со ссылкой</param>
        public DeleteDescription(string tname)
        {
            LinkedTable = tname;

            TableDList TLinked = Home.theDatabaseDescription.FindTableByName(LinkedTable);
            if (TLinked != null)
            {
                LinkedObject = TLinked.Description;
                ReadableMessage = "Удаление или изменение записи невозможно.  В таблице '" + LinkedObject + "' имеются связанные записи";
            }
            else
            {
                if (tname == "Letter")
                    ReadableMessage = "Удаление или изменение записи невозможно.  В таблице 'Письма' имеются связанные записи";
                if (tname == "Address")
                    ReadableMessage = "Удаление или изменение записи невозможно.  В таблице 'Адреса' имеются связанные записи";
                if (tname == "Distribution")
                    ReadableMessage = "Удаление или изменение записи невозможно.  В таблице 'Рассылки' имеются связанные записи";
                if (tname == "EconomicMember")
                    ReadableMessage = "Удаление или изменение записи невозможно.  В таблице 'Контрагенты' имеются связанные записи";
                if (tname == "LegalPerson")
                    ReadableMessage = "Удаление или изменение записи невозможно.  В таблице 'Юр.лица' имеются связанные записи";
                if (tname == "NaturalPerson")
                    ReadableMessage = "Удаление или изменение записи невозможно.  В таблице 'Физ.лица' имеются связанные записи";
                if (tname == "PostRegister")
                    ReadableMessage = "Удаление или изменение записи невозможно.  В таблице 'Почтовые реестры' имеются связанные записи";
                if (tname == "Settings")
                    ReadableMessage = "Удаление или изменение записи невозможно.  В таблице 'Настройки' имеются связанные записи";
            }
        }
    }
}
