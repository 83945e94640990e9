/*
 * Tests ValidationContext's field checks. Each check runs on a fresh TextBox, and the test reads
 * back the tooltip text the check attaches to that box. A failing check must also paint the box
 * with the bad-value colour. Check gives every call its own ToolTip and runs Initialize and
 * StartValidation first, so each check starts with Validated true. The last test shows that checks
 * mark nothing before Initialize or on disabled boxes, and that StartValidation puts a marked box
 * back to the window colour.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using GALRIRIX.Common;
using Xunit;

namespace Tests.Common
{
	/// <summary>
	/// The shared collection keeps these control-creating tests from running in parallel with
	/// others in it.
	/// </summary>
	[Collection("WinForms")]
	public class ValidationContextTests
	{
		static TextBox Box(string text)
		{
			TextBox box = new TextBox();
			box.Text = text;
			return box;
		}

		// Проверяет одно поле и возвращает текст подсказки об ошибке (null, если поле верно)
		static string Check(Action<ValidationContext, Control> validate, string text)
		{
			ToolTip tip = new ToolTip();
			ValidationContext context = new ValidationContext(tip);
			// Without Initialize a check marks nothing, as the last test shows, so both calls must
			// come before the check.
			context.Initialize();
			context.StartValidation();
			TextBox box = Box(text);
			validate(context, box);
			// Only failures are checked for the bad-value colour; a passing field returns null
			// straight away.
			if (context.Validated) return null;
			Assert.Equal(ValidationContext.GetBadValueColor(), box.BackColor);
			return tip.GetToolTip(box);
		}

		[Fact]
		public void FieldsAreMarkedWithTheReason()
		{
			// Text made only of spaces counts as empty for a required field.
			Assert.Equal("Поле не может быть пустым", Check((c, t) => c.ValidateRequired(t), "  "));
			Assert.Null(Check((c, t) => c.ValidateInteger(t, 1, 10), "7"));
			// 11 is one past the upper bound of 1..10, and the message quotes both bounds.
			Assert.Equal("Значение должно быть в диапазоне: 1 .. 10", Check((c, t) => c.ValidateInteger(t, 1, 10), "11"));
			Assert.Equal("Введенное значение не является числом", Check((c, t) => c.ValidateDecimal(t), "1a"));
			// A comma is the decimal separator; two fractional digits pass, and a third makes the
			// value fail as a sum.
			Assert.Null(Check((c, t) => c.ValidateCurrency(t), "1234,56"));
			Assert.Equal("Введенное значение не является суммой", Check((c, t) => c.ValidateCurrency(t), "1234,567"));
			Assert.Null(Check((c, t) => c.ValidatePercent(t, 0, 100), "15,5%"));
			Assert.Null(Check((c, t) => c.ValidateDate(t), "05.03.2012"));
			// dd.MM.yyyy passes and a dash-separated year-first date fails; only the start of the
			// message is checked.
			Assert.StartsWith("Неправильный формат даты", Check((c, t) => c.ValidateDate(t), "2012-03-05"));
			Assert.Null(Check((c, t) => c.ValidateTime(t), "12:30"));
			Assert.StartsWith("Неправильный формат времени", Check((c, t) => c.ValidateTime(t), "25:70"));
			Assert.Null(Check((c, t) => c.ValidatePostIndex(t), "654007"));
			// Five digits fail where six pass.
			Assert.NotNull(Check((c, t) => c.ValidatePostIndex(t), "65400"));
			Assert.Null(Check((c, t) => c.ValidatePhone(t), "(383) 222-1234"));
		}

		[Fact]
		public void TaxNumbersAreCheckedByTheirControlDigits()
		{
			// Each valid number is paired with the same digits with the last one changed, which
			// must fail on the control number; both the 10- and 12-digit forms are covered.
			Assert.Null(Check((c, t) => c.ValidateINN(t), "7707083893"));
			Assert.Equal("Неправильный формат ИНН - контрольное число неверно", Check((c, t) => c.ValidateINN(t), "7707083894"));
			Assert.Null(Check((c, t) => c.ValidateINN(t), "500100732259"));
			Assert.NotNull(Check((c, t) => c.ValidateINN(t), "500100732258"));
			Assert.Equal("Неправильный формат ИНН - введите 10 или 12 цифр", Check((c, t) => c.ValidateINN(t), "12345"));
			Assert.Null(Check((c, t) => c.ValidateOGRN(t), "1027700132195"));
			Assert.Equal("Неправильный ОГРН - контрольное число неверно", Check((c, t) => c.ValidateOGRN(t), "1027700132196"));
		}

		[Fact]
		public void NothingIsMarkedBeforeInitializeOrOnDisabledFields()
		{
			// This context has no ToolTip and is not initialized, so even an empty required field
			// leaves it validated.
			ValidationContext context = new ValidationContext();
			context.ValidateRequired(Box(""));
			Assert.True(context.Validated);
			context.Initialize();
			TextBox disabled = Box("");
			disabled.Enabled = false;
			context.ValidateRequired(disabled);
			Assert.True(context.Validated);
			TextBox empty = Box("");
			empty.Tag = "Адрес";
			context.ValidateRequired(empty);
			Assert.False(context.Validated);
			// StartValidation sets the flag back to true and restores the window background of the
			// earlier marked box.
			context.StartValidation();
			Assert.True(context.Validated);
			Assert.Equal(SystemColors.Window, empty.BackColor);
		}
	}
}
