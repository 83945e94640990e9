/*
 * Copies the four postal fields of one IAddress onto another, overwriting the target's values.
 */
namespace Contact.Interface
{
	using GALRIRIX.Common.USettings;

	public class Address
	{
		//Копирует данные из from в to
		public static void CopyFromTo(IAddress from, IAddress to)
		{
			to.AddressLine = from.AddressLine;
			to.City        = from.City;
			to.Province    = from.Province;
			to.ZipCode     = from.ZipCode;
		}
	}
}
