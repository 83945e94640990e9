namespace Contact.Interface
{
	using System.Collections;

	public interface IContragentHome
	{
		//Получить список всев корреспондентов из базы данных
		IList Contragents { get; }

		//Получить всех получателей
		IList ContragentsNotSender { get; }
		//Получить всех отправителей
		IList ContragentsSender { get; }
					
		//Создать физическое лицо в базе
		INaturalPerson AddNaturalPerson(ITransaction t);

		//Создать юридическое лицо в базе
		ILegalPerson AddLegalPerson(ITransaction t);
	}
}
