using System.Collections;

namespace GALRIRIX.Common.USettings
{
	/// <summary>
	/// Summary description for IProvince_home.
	/// </summary>
	public interface IProvince_home
	{
		IList Provinces{get;}
	}
}
