namespace Contact.Interface
{
	using GALRIRIX.Common.USettings;

	public interface IEconomicMember
		:IDeleteable
		,IEditeable
	{
		//Адрес
		IAddress Address{ get; set; }

		//Примечание
		string Note { get; set; }

		//Если true, то это отправитель
		bool Sender { get; set; }
	}
}
