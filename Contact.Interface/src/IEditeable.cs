namespace Contact.Interface
{
	//Объект, который можно сохранить через IHome.Edit
	public interface IEditeable
	{
	}
}
