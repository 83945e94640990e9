namespace GALRIRIX.Common.USettings
{
	/// <summary>
	/// Summary description for IProvince.
	/// </summary>
	public interface IProvince
	{
		string Name{get;set;}
	}
}
