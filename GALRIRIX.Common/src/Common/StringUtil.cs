/*
 * Text helpers for the UI. They build a display name, convert dates, numbers, money and percents
 * to and from text, take substrings in Left/Right/Mid style, add working days and clean file
 * names. Parsing uses the current culture. Several formatters turn an empty or zero value into an
 * empty string, and the matching parsers turn an empty string back into DateTime.MinValue or 0, so
 * a blank field round-trips.
 */
using System;
using System.Windows.Forms;
using System.Threading;
using System.Collections;
using System.Globalization;
using System.Text;

namespace GALRIRIX.Common
{
	public sealed class StringUtil
	{
		private StringUtil() {}

		/// <summary>
		/// Produces "Last, First Middle"; for example, ("Ann", "B.", " Smith ") gives "Smith, Ann
		/// B.". With no first name only the trimmed last name remains, and a null lastName throws
		/// at Trim.
		/// </summary>
		public static string FullName(string firstName, string middleName, string lastName)
		{
			StringBuilder b = new StringBuilder();
			b.Append(lastName.Trim());
			if (firstName!=null && firstName!=string.Empty)
				b.AppendFormat(", {0} {1}",firstName.Trim(), middleName);
			return b.ToString();
		}

		public static bool IsDate(string s)
		{
			try
			{
				ParseDate(s);
				return true;
			}
			catch
			{
				return false;
			}
		}

		public static string FormatDate(DateTime val)
		{
			if (val==DateTime.MinValue)
				return string.Empty;
			return val.ToShortDateString();
		}

		public static string FormatDateLong(DateTime val)
		{
			if (val==DateTime.MinValue)
				return "\"__\"________ 200_ г.";
			return val.ToString("d MMMM yyyy г.");
		}

		/// <summary>
		/// Accepts day.month.year with one- or two-digit day and month and a four- or two-digit
		/// year, such as "5.3.2012" or "05.03.12"; ParseExact throws for anything else, including
		/// null.
		/// </summary>
		public static DateTime ParseDate(string s)
		{
			if (s == string.Empty) return DateTime.MinValue;
			return DateTime.ParseExact(s,new string[]{"d.M.yyyy","d.M.yy"},Thread.CurrentThread.CurrentCulture, DateTimeStyles.None);
		}

		public static DateTime ParseDate(string s, bool suppressErrors)
		{
			try
			{
				return ParseDate(s);
			}
			catch
			{
				if (suppressErrors) return DateTime.MinValue;
				throw;
			}
		}

		public static bool IsNumeric(string s)
		{
			double db;
			return Double.TryParse(s, NumberStyles.AllowDecimalPoint | NumberStyles.AllowExponent | NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite | NumberStyles.AllowLeadingSign, null, out db);
		}

		public static bool IsCurrency(string s)
		{
			double db;
			return Double.TryParse(s, NumberStyles.Currency | NumberStyles.AllowDecimalPoint | NumberStyles.AllowThousands, null, out db);
		}

		/// <summary>
		/// Formats value as currency [#,##0.00]
		/// </summary>
		/// <param name="val"></param>
		/// <returns></returns>
		public static string FormatCurrency(double val)
		{
			// Groups digits by thousands and always shows two decimals, so 1234567.5 gives
			// 1,234,567.50 with the current culture's separators.
			return string.Format("{0:#,###,###,###,##0.00}",val);
		}

		/// <summary>
		/// Formats value as currency [#,##0.00]
		/// </summary>
		/// <param name="val"></param>
		/// <returns></returns>
		public static string FormatCurrency(decimal val)
		{
			return string.Format("{0:#,###,###,###,##0.00}",val);
		}

		public static decimal ParseCurrency(string s)
		{
			if (s == null || s == string.Empty) return 0;
			return decimal.Parse(s, NumberStyles.Currency);
		}

		public static decimal ParsePercent(string s)
		{
			if (s == null || s == string.Empty) return 0;
			// A single trailing percent sign is cut off before parsing, so "15%" parses as 15; a
			// lone "%" is kept, and decimal.Parse throws on it.
			if (s.EndsWith("%") && s.Length > 1)
				s = s.Substring(0,s.Length-1);
			return decimal.Parse(s, NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite | NumberStyles.AllowLeadingSign | NumberStyles.AllowTrailingSign | NumberStyles.AllowThousands | NumberStyles.AllowDecimalPoint );
		}

		public static string FormatPercent(decimal val)
		{
			return string.Format("{0:F}%",val);
		}

		public static string FormatInt(int val)
		{
			if (val == 0) return "";
			return val.ToString();
		}

		public static int ParseInt(string s)
		{
			if (s == null || s == string.Empty) return 0;
			return int.Parse(s, NumberStyles.Integer);
		}

		public static string Left(string s, int length)
		{
			if (s == null || length<=0) return string.Empty;
			if (s.Length >= length)
				return s.Substring(0,length);
			else
				return s;
		}

		public static string Right(string s, int length)
		{
			if (s == null || length<=0) return string.Empty;
		
			if (s.Length <= length)
				return s;
			else
				return s.Substring(s.Length-length);
		}

		/// <summary>
		/// start is one-based and must be at least 1; a start of 0 or less makes Substring throw.
		/// </summary>
		public static string Mid(string s, int start)
		{
			if (s == null) return string.Empty;
			if (start>s.Length)
				return string.Empty;
			return s.Substring(start-1);
		}

		/// <summary>
		/// With a one-based start, Mid("abcdef", 2, 3) gives "bcd", and a length running past the
		/// end returns the rest instead of throwing.
		/// </summary>
		public static string Mid(string s, int start, int length)
		{
			if (s == null || length<=0) return string.Empty;
			if (start>s.Length) return string.Empty;
			
			if (start+length<=s.Length)
				return s.Substring(start-1,length);
			else
				return s.Substring(start-1);
		}

		/// <summary>
		/// Each step moves one calendar day ahead and then skips Saturday and Sunday, so 1 work day
		/// after a Friday is Monday; 0 or a negative count returns the date unchanged.
		/// </summary>
		public static DateTime DateAddWorkDays(DateTime date, int days)
		{
			if (days == 0) return date;
			while (days > 0)
			{
				days--;
				date = date.AddDays(1);
				if (date.DayOfWeek == DayOfWeek.Saturday)
					date = date.AddDays(1);
				if (date.DayOfWeek == DayOfWeek.Sunday)
					date = date.AddDays(1);
			}
			return date;
		}

		public static string NormalizeFileName(string name)
		{
			// Replaces *, /, :, ? and \ with an underscore and ", <, > and | with a hyphen, so
			// "a:b?<c>" becomes "a_b_-c-".
			StringBuilder sb = new StringBuilder(name.Trim());
			for (int i = 0; i < sb.Length; i++) 
			{
				switch (sb[i]) 
				{
					case '*': case '/': case ':': case '?': case '\\':
						sb[i] = '_'; break;
					case '"': case '<': case '>': case '|':
						sb[i] = '-'; break;
				}
			}
			return sb.ToString();
		}

		public static ArrayList GetNamesFromEnum(Type enumtype)
		{
			ArrayList coll = new ArrayList();
			if (enumtype != null)
			{
				foreach (string str in Enum.GetNames(enumtype))
				{
					coll.Add(str);
				}
			}
			return coll;
		}

		/// <summary>
		/// Pads on the left with spaces to maxdigitcount characters, so (42, 5) gives "   42"; a
		/// longer number, counting its minus sign, is returned unchanged.
		/// </summary>
		public static string NormalizeNumber(int number, int maxdigitcount)
		{
			string num = number.ToString();
			string ret = num;
			for (int i = num.Length; i < maxdigitcount; i++)
			{
				ret = " " + ret; // insert space
			}
			return ret;
		}
	}
}
