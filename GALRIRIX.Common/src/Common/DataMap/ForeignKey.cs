namespace GALRIRIX.Common.DataMap
{
	/// <summary>
	/// Interface to get the name of the field which holds an external pk. this
	/// is the fk to access elements in other tables, but not to get the largest
	/// table.
	/// </summary>
	public interface ForeignKey
	{
		ITableD LinkTo{get;}
	}

}
