namespace Contact.Interface
{
    using System;
    using System.Collections;

    public interface ISettingHome
	{
		IList Settings { get; }
		ISettings AddSettings(ITransaction t);
	}

	public interface ISettings
		:IDeleteable
		,IEditeable
	{
		
		//Порядковый номер письма, который нужно присвоить
		string LetterNumber { get; set; }

		//Количество писем входящих в реестр
		int CountLetterReg { get; set; }

		//Форма реестра
		Int32 FormRegister { get; set; }

		byte[] Filters{ get; set; }
	}
}
