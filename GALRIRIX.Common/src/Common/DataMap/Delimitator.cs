/*
 * Writes a delimiter between fields into one or two StringBuilders that the caller fills. Call
 * SafeAppendDelimiter before each field: the first call only clears the flag, and later calls
 * append the delimiter. Fields a and b with ';' give 'a;b'.
 */
using System.Text;

namespace GALRIRIX.Common.DataMap
{
	/// <summary>
	/// Class for correct serialization of delimited text.
	/// </summary>
	public class Delimitator
	{
		protected string _delimiter;
		protected StringBuilder _text1;
		protected StringBuilder _text2 = null;
		protected bool _is_first_field;

		public Delimitator(StringBuilder text, string delimiter)
		{
			_text1 = text;
			_is_first_field = true;
			_delimiter = delimiter;
		}

		public Delimitator(StringBuilder text1, StringBuilder text2, string delimiter)
		{
			_text1 = text1;
			_text2 = text2;
			_is_first_field = true;
			_delimiter = delimiter;
		}

		/// <summary>
		/// Safely appends delimiter symbols to text, if necessary.
		/// </summary>
		public void SafeAppendDelimiter()
		{
			if (_is_first_field)
			{
				_is_first_field = false;
				return;
			}
			_text1.Append(_delimiter);
			// When a second builder is given, it gets the same delimiters, so both texts stay
			// aligned.
			if (_text2 != null)
				_text2.Append(_delimiter);
		}

		public bool IsFirstField
		{
			get { return _is_first_field; }
		}
	}
}
