namespace Contact.Interface
{
	//Объект, который можно удалить через IHome.Delete
	public interface IDeleteable
	{
	}
}
