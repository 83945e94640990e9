namespace Contact.Interface
{
	using System;
	using GALRIRIX.Common.USettings;

	public interface ILetter
		:IPrinteable
		,IDeleteable
		,IEditeable
	{
		IEconomicMember From { get; set; }

		IAddress Address { get; set; }
		IEconomicMember To { get; set; }

		string NameTo { get; set; }
		string Note { get; set; }
		bool NeedNotification { get; set; }

		DateTime DateCreated    	{ get; set; }
		DateTime DatePublication	{ get; set; }
		DateTime DatePrinted    	{ get; set; }
		DateTime DateDispatched 	{ get; set; }
		DateTime DateConfirmation 	{ get; set; }
		DateTime DateCanceled 		{ get; set; }
		
		void SetPublicated(DateTime date_publicated);
		void SetUnPublicated();
		void SetPrinted(DateTime date_printed);
		void SetUnPrinted();
		void Dispatch(DateTime date_dispatched);
		void SetUnDispatched();
		void Confirm(DateTime date_confirmed);
		void UnConfirm();
		void Canceled(DateTime date_canceled);
		void UnCanceled();
		
		bool DeliveryIsCanceled { get; }//Показывает Письмо отменено или нет


		//Объект PostRegister с реестром в котором это письмо
		IPostRegister PostRegister { get; set; }		

		//Объект Distribution с расылкой в которой это письмо
		IDistribution Distribution { get; set; }

		//Номер письма
		string Number{ get; set; }
		
		//Номер письма в реестре
		int PostRegisterNumber{ get; set; }
	}
}
