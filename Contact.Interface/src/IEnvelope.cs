namespace Contact.Interface
{
	public interface IEnvelope
		:IPrinteable
		,IDeleteable
		,IEditeable
	{
		//Название
		string Name { get; set; }

		//Основной шрифт
		IFont MainFont { get; }

		//Шрифт которым печатается заголовок
		IFont TitleFont { get; }

		//Шрифт линий
		IFont LinesFont { get; }

		//Комментарий
		string Note { get; set; }

		//Тип конверта		
		EnvelopeType Type { get; set; }
	}
}
