/*
 * Base address contract: settable zip code, address line and city strings.
 */
namespace GALRIRIX.Common.USettings
{
	public interface IAddressWithoutProvince
	{
		string ZipCode{get;set;}
		string AddressLine{get;set;}
		string City{get;set;}
	}
}
