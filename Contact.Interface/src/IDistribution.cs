namespace Contact.Interface
{
	using System.Collections;
	using System;

	public interface IDistribution
		:IDeleteable
		,IEditeable
	{
		//Имя
		string Name { get; set; }
				
		//Объект EconomicMember из Contragents отправитель заказчик
		IEconomicMember Sender { get; set; }

		//Объект Envelope конверт
		IEnvelope Envelope { get; set; }

		//Дата публикации
		DateTime DatePublication { get; }


		//Письма входящие в эту расылку
		IList Letters { get; set; }

		//комментарий
		string Note { get; set; }


		//Опубликовать письма
		void SetPublicated(DateTime date_publicated);
		//Отменить публикацию писем
		void SetUnPublicated();
	}
}
