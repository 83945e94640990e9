namespace Contact.Interface
{
  using System.Collections;


  public interface IMasterHome
	{
		//Все письма
		IList Letters { get; }
		//Добавить письмо
		ILetter AddLetter(ITransaction t);


		//Все конверты
		IList Envelopes { get; }
		//Добавить конверт
		IEnvelope AddEnvelope(ITransaction t);


		//Все расылки
		IList Distributions { get; }
		//добавить расылку
		IDistribution AddDistribution(ITransaction t);
	}
}
