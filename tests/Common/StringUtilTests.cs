/*
 * Checks parsing and formatting of dates, numbers, money and percents, plus text helpers. The
 * results expect a comma decimal separator and day-first dates, while the group separator comes
 * from the current culture.
 */
using System;
using System.Globalization;
using System.Windows.Forms;
using GALRIRIX.Common;
using GALRIRIX.Commons;
using Xunit;

namespace Tests.Common
{
	public class StringUtilTests
	{
		static readonly string Group = NumberFormatInfo.CurrentInfo.NumberGroupSeparator;

		[Fact]
		public void DatesNumbersMoneyAndPercentsConvertBothWays()
		{
			DateTime date = new DateTime(2012, 3, 5);
			Assert.Equal(date, StringUtil.ParseDate(StringUtil.FormatDate(date)));
			// A single-digit day and month and a two-digit year are accepted.
			Assert.Equal(date, StringUtil.ParseDate("5.3.12"));
			Assert.Equal(DateTime.MinValue, StringUtil.ParseDate(StringUtil.FormatDate(DateTime.MinValue)));
			Assert.Throws<FormatException>(() => StringUtil.ParseDate("2012-03-05"));
			// With the second argument true, an impossible day yields MinValue instead of an
			// exception.
			Assert.Equal(DateTime.MinValue, StringUtil.ParseDate("32.1.2012", true));
			Assert.Equal("5 марта 2012 г.", StringUtil.FormatDateLong(date));

			Assert.Equal("1" + Group + "234" + Group + "567,50", StringUtil.FormatCurrency(1234567.5));
			Assert.Equal(1234567.5m, StringUtil.ParseCurrency(StringUtil.FormatCurrency(1234567.5m)));
			Assert.Equal(15.5m, StringUtil.ParsePercent("15,5%"));
			Assert.Equal("15,50%", StringUtil.FormatPercent(15.5m));
			Assert.Equal(0, StringUtil.ParseInt(StringUtil.FormatInt(0)));
			Assert.True(StringUtil.IsNumeric("-1,5e3"));
			Assert.False(StringUtil.IsCurrency("12a"));
		}

		[Fact]
		public void TextHelpersCutPadAndCleanStrings()
		{
			// The last name is trimmed and put first, followed by the first name and the middle
			// initial.
			Assert.Equal("Smith, Ann B.", StringUtil.FullName("Ann", "B.", " Smith "));
			// Mid is 1-based: start 2 and length 3 of abcdef give bcd, and without a length it
			// runs to the end.
			Assert.Equal("bcd", StringUtil.Mid("abcdef", 2, 3));
			Assert.Equal("ef", StringUtil.Mid("abcdef", 5));
			Assert.Equal("ab", StringUtil.Left("abcdef", 2));
			Assert.Equal("ef", StringUtil.Right("abcdef", 2));
			// Outer spaces are trimmed; ':' and '?' become '_', and '<' and '>' become '-'.
			Assert.Equal("a_b_-c-", StringUtil.NormalizeFileName(" a:b?<c> "));
			// The number is right-aligned with spaces to width 5.
			Assert.Equal("   42", StringUtil.NormalizeNumber(42, 5));
			// пятница + 1 рабочий день = понедельник
			Assert.Equal(new DateTime(2012, 3, 12), StringUtil.DateAddWorkDays(new DateTime(2012, 3, 9), 1));
			Assert.Equal(new[] { "Normal", "Minimized", "Maximized" }, StringUtil.GetNamesFromEnum(typeof(FormWindowState)).ToArray());
		}

		[Fact]
		public void FormatProvidersLeaveEmptyValuesBlank()
		{
			// DateTime.MinValue and zero money both format as empty text.
			Assert.Equal("", string.Format(DateFormatProvider.Instance, "{0:dd/MM/yyyy}", DateTime.MinValue));
			Assert.Equal("05.03.2012", string.Format(DateFormatProvider.Instance, "{0:dd/MM/yyyy}", new DateTime(2012, 3, 5)));
			Assert.Equal("", string.Format(MoneyFormatProvider.Instance, "{0:C}", 0m));
			Assert.Equal("1" + Group + "234,50", string.Format(MoneyFormatProvider.Instance, "{0:C}", 1234.5m));
		}
	}
}
