/*
 * Stand-in for Microsoft.ApplicationBlocks.Data (SqlHelper), which is not served: only the
 * FillDataset calls that GALRIRIX.BLL.DB.Base makes, done over SqlConnection and SqlDataAdapter.
 * The command's result sets fill the named tables in turn: the first goes to tableNames[0], the
 * second to tableNames[1], and so on.
 */
using System.Data;
using System.Data.SqlClient;

namespace Microsoft.ApplicationBlocks.Data
{
	public sealed class SqlHelper
	{
		private SqlHelper() {}

		public static void FillDataset(string connectionString, CommandType commandType, string commandText, DataSet dataSet, string[] tableNames)
		{
			FillDataset(connectionString, commandType, commandText, dataSet, tableNames, null);
		}

		public static void FillDataset(string connectionString, CommandType commandType, string commandText, DataSet dataSet, string[] tableNames, params SqlParameter[] commandParameters)
		{
			using (SqlConnection connection = new SqlConnection(connectionString))
			using (SqlCommand command = new SqlCommand(commandText, connection))
			{
				command.CommandType = commandType;
				if (commandParameters != null)
					foreach (SqlParameter p in commandParameters)
						if (p != null)
							command.Parameters.Add(p);
				SqlDataAdapter adapter = new SqlDataAdapter(command);
				for (int i = 0; i < tableNames.Length; i++)
					adapter.TableMappings.Add(i == 0 ? "Table" : "Table" + i, tableNames[i]);
				connection.Open();
				adapter.Fill(dataSet);
			}
		}
	}
}
