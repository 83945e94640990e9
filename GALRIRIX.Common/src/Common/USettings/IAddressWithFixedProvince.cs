/*
 * Extends the province-less address with a province held as an IProvince object.
 */
namespace GALRIRIX.Common.USettings
{
	public interface IAddressWithFixedProvince: IAddressWithoutProvince
	{
		IProvince ProvinceForEdit{get;set;}	
	}
}
