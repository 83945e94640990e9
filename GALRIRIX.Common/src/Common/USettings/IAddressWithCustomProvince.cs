/*
 * Extends the province-less address with a Province held as a plain string.
 */
namespace GALRIRIX.Common.USettings
{
	public interface IAddressWithCustomProvince: IAddressWithoutProvince
	{
		string Province{get;set;}	
	}
}
