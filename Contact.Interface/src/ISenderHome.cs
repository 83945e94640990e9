namespace Contact.Interface
{
	using System.Collections;

	public interface ISenderHome
	{
		//Все реестры
		IList PostRegisters { get; }

		//Создать новый реестр в базе
		IPostRegister AddPostRegister(ITransaction t);
	}
}
