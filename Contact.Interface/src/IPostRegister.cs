namespace Contact.Interface
{
	using System.Collections;
	using System;

	public interface IPostRegister
		:IPrinteable
		,IDeleteable
		,IEditeable
	{
		//Дата отправки
		DateTime DateDispatched {get; set;}

		//Номер реестра
		string NumberRegister { get; set; }

		//Письма входящие в реестр
		IList Letters { get; }

		//Отправить письма
		void Dispatch(DateTime date_dispatched);
		//Отменить отправку писем
		void SetUnDispatched();
	}
}
