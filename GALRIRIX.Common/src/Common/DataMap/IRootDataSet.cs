/*
 * Pairs a settable root DataSet with a settable connection string.
 */
using System.Data;

namespace GALRIRIX.Common.DataMap
{
	public interface IRootDataSet
	{
		DataSet RootDataSet{get;set;}
		string ConnectionString{get;set;}
	}
}
