namespace Contact.Interface
{
	using System;

	public interface IHome
		:IPackerHome
		,ISenderHome
		,IMasterHome
		,IContragentHome
		,IFilterHome
		,ISettingHome
		,IDisposable
	{
		ITimeProvider TimeProvider{ get; }

		//Открывает соединение с базой если его еще нет
		//Начинает транзакцию и возвращает её
		ITransaction StartTransaction();

		//Delete any object
		void Delete(IDeleteable d, ITransaction t);

		//Edit any object
		void Edit(IEditeable e, ITransaction t);
	}
}
