/*
 * Helpers for the data layer. Both FillDataset overloads run a text SQL command over the dataset's
 * own connection string and fill only the one table named by the descriptor's LName. PrepareList
 * copies any sequence into a BLLList.
 */
using System;
using System.Data;
using System.Collections;
using System.Data.SqlClient;

using GALRIRIX.Common.DataMap;

namespace GALRIRIX.BLL.DB
{
	/// <summary>
	/// Summary description for Base.
	/// </summary>
	public class Base
	{
		public static void FillDataset(IRootDataSet ds, string commandText, ITableD descriptor)
		{
			Microsoft.ApplicationBlocks.Data.SqlHelper.FillDataset(ds.ConnectionString, CommandType.Text, commandText, ds.RootDataSet, new string[]{descriptor.LName});
		}

		public static void FillDataset(IRootDataSet ds, string commandText, ITableD descriptor, params System.Data.SqlClient.SqlParameter[] commandParameters)
		{
			Microsoft.ApplicationBlocks.Data.SqlHelper.FillDataset(ds.ConnectionString, CommandType.Text, commandText, ds.RootDataSet, new string[]{descriptor.LName}, commandParameters);
		}

		public static System.Collections.IList PrepareList(System.Type containedType, bool DeleteOnCommit, System.Collections.IEnumerable e)
		{
			// Items are added in enumeration order. An empty sequence yields an empty list that
			// still carries the contained type and the delete-on-commit flag.
			BLLList list = new BLLList(containedType, DeleteOnCommit);
			foreach (object o in e)
			{
				list.Add(o);
			}
			return list;
		}
	}
}
