namespace Contact.Interface
{
	using GALRIRIX.Common.USettings;

	//Адрес: индекс, регион, город, строка адреса
	public interface IAddress : IAddressWithCustomProvince
	{
	}
}
