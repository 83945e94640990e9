namespace Contact.Interface
{
	using System.Collections;

	public interface IPackerHome
	{
		//Все письма не включённые не в один реестр исключая
		//письма чья доставка отменена
		IList LettersToPack { get; }
	}
}
