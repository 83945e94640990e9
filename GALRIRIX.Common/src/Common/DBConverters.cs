/*
 * Copies SQL Server parameters into ODBC or OLE DB parameters and rewrites a WHERE text for ODBC.
 * Each single converter copies the name, DbType, Size and Value into a new parameter. The list
 * versions convert the elements one by one and keep their input order.
 */
using System;
using System.Data.SqlClient;
using System.Data.OleDb;
using System.Collections;
using System.Data.Odbc;
using System.Text.RegularExpressions;

namespace GALRIRIX.Common {
	/// <summary>
	/// Конвертеры объектов БД
	/// </summary>
	public class DBConverters {
		/// <summary>
		/// Преобразует SqlParameter в OdbcParameter
		/// </summary>
		public static OdbcParameter ConvertSQLParameterToOdbc(SqlParameter sqlprm)
		{
			OdbcParameter odbcprm = new OdbcParameter();
			odbcprm.ParameterName = sqlprm.ParameterName;
			odbcprm.DbType		  = sqlprm.DbType;
			odbcprm.Size		  = sqlprm.Size;
			odbcprm.Value		  = sqlprm.Value;

			return odbcprm;
		}

		/// <summary>
		/// Преобразует коллекцию SqlParameter в коллекцию OdbcParameter
		/// </summary>
		public static ArrayList ConvertSQLParametersToOdbc(ArrayList sqlparams)
		{
			ArrayList odbcprms = new ArrayList();
			// Each element is cast to SqlParameter, so an element of any other type throws
			// InvalidCastException. An empty list gives an empty result.
			foreach(SqlParameter sqlprm in sqlparams)
			{
				odbcprms.Add(ConvertSQLParameterToOdbc(sqlprm));
			}

			return odbcprms;
		}

		/// <summary>
		/// Преобразует строку условия WHERE из SqlParameters в Odbc ("?" вместо ":param")
		/// </summary>
		public static string ConvertSQLWhereToOdbc(string where, ArrayList sqlparams)
		{
			string retWhere = where;

			foreach(SqlParameter sqlprm in sqlparams)
			{
				// Replaces every occurrence of the whole name, one parameter at a time; a longer
				// name that starts with it is left for its own parameter. With '@a' and '@ab',
				// 'x = @a OR y = @ab' becomes 'x = ? OR y = ?'.
				retWhere = Regex.Replace(retWhere, Regex.Escape(sqlprm.ParameterName.ToString()) + @"(?!\w)", "?");
			}

			return retWhere;
		}

		#region OleDb converters
		/// <summary>
		/// Преобразует SqlParameter в OleDbParameter
		/// </summary>
		public static OleDbParameter ConvertSQLParameterToOleDb(SqlParameter sqlprm)
		{
			OleDbParameter oledbprm = new OleDbParameter();
			oledbprm.ParameterName = sqlprm.ParameterName;
			oledbprm.DbType		  = sqlprm.DbType;
			oledbprm.Size		  = sqlprm.Size;
			oledbprm.Value		  = sqlprm.Value;
			
			return oledbprm;
		}
		
		/// <summary>
		/// Преобразует коллекцию SqlParameter в коллекцию OleDbParameter
		/// </summary>
		public static ArrayList ConvertSQLParametersToOleDb(ArrayList sqlparams)
		{
			ArrayList oledbprms = new ArrayList();
			foreach(SqlParameter sqlprm in sqlparams)
			{
				oledbprms.Add(ConvertSQLParameterToOleDb(sqlprm));
			}
			
			return oledbprms;
		}
		#endregion
	}
}
