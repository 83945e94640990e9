namespace Contact.Interface
{
	public interface IFont
	{
		//Название шрифта
		string Name { get;set; }

		//Размер шрифта
		float Size{ get;set; }
	}
}
