/*
 * Checks the text of WinForms input controls against rules such as required, numeric ranges,
 * dates, times, percentages, currency, phone numbers and Russian tax and registration numbers.
 * Each failing control gets a tinted background and a tooltip message. A form creates the context,
 * calls Initialize to switch checking on, and calls StartValidation before each pass to restore
 * colors and drop old tooltips. It then runs the Validate methods it needs and reads Validated.
 * Failing controls go into one shared list, which drives both Validated and the summary from
 * GetNotValidCtlNameList. Every check skips disabled controls, and most let empty text pass.
 */
using System;
using System.Collections;
using System.Data.SqlTypes;
using System.Drawing;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using System.Threading;

namespace GALRIRIX.Common
{
	/// <summary>
	/// Validates input controls and marks the invalid ones with a color and a tooltip.
	/// </summary>
	public class ValidationContext
	{
		/// <summary>
		/// Holds the controls marked since the last StartValidation, in marking order. A control
		/// appears once per failed check, and Validated is true only while this list is empty.
		/// </summary>
		private ArrayList _controls;
		private ToolTip _toolTip;
		private Color _colorBad;
		/// <summary>
		/// While this is false, MarkError, MarkValid and every Validate method return without
		/// effect. Init sets it false and only Initialize sets it true.
		/// </summary>
		private bool _validationEnabled;

		public ValidationContext()
		{
			Init(new ToolTip());
		}

		public ValidationContext(ToolTip toolTip)
		{
			Init(toolTip);
		}

		/// <summary>
		/// Shared setup for both constructors. It starts with no errors, clears any tooltips
		/// already on the given ToolTip, computes the error color once from the current window
		/// color, and leaves checking off.
		/// </summary>
		private void Init(ToolTip toolTip)
		{
			_controls = new ArrayList();
			_toolTip = toolTip;
			_toolTip.RemoveAll();
			_colorBad = GetBadValueColor();
			_validationEnabled = false;
		}

		/// <summary>
		/// Вычисление цвета фона эл-тов ввода при НЕкорректном вводе
		/// </summary>
		public static Color GetBadValueColor()
		{
			// Derives the error tint from the system window color. A bright window (R+G+B above
			// 382, since 3*255/2 is integer division) keeps red and scales green by 0.867 and blue
			// by 0.77, so 255,255,255 becomes 255,221,196. Otherwise red rises by 100, so 30,30,30
			// becomes 130,30,30.
			Color c = SystemColors.Window;
			if (c.R + c.G + c.B > 3 * 255 / 2)
			{
				// dark
				return Color.FromArgb(
					c.R,
					(int)(c.G * 0.867),
					(int)(c.B * 0.77));
			}
			else
			{
				// light
				int r = c.R + 100;
				// Keeps red within FromArgb's 0..255 range; red 200 would give 300 and is cut to
				// 255.
				if (r > 255)
				{
					r = 255;
				}
				return Color.FromArgb(r, c.G, c.B);
			}
		}

		/// <summary>
		/// Writes each distinct non-empty Parent.Tag once, after ParentTab and followed by a colon,
		/// at the point it is first met. Every marked control's Tag follows on its own line after
		/// CtlTab. Entries are not grouped: A and C under P1 with B under P2 give P1, A, P2, B, C.
		/// Each marked control needs a Parent and a non-null Tag, since both are dereferenced.
		/// </summary>
		public string GetNotValidCtlNameList(string CtlTab, string ParentTab)
		{
			System.Text.StringBuilder stb = new System.Text.StringBuilder();
			String sParent;
			ArrayList parents = new ArrayList();
			foreach (Control ctl in _controls)
			{
				sParent = ctl.Parent.Tag == null? "":ctl.Parent.Tag.ToString();
				if (!parents.Contains(sParent) && sParent != "")
				{
					parents.Add(sParent);
					stb.Append(ParentTab).Append(sParent).Append(":\n");
				}
				// A control marked by several failed checks is listed once per mark.
				stb.Append(CtlTab).Append(ctl.Tag.ToString()).Append("\n");
			}
			return stb.ToString();
		}

		/// <summary>
		/// Initializes the validation process
		/// </summary>
		public void Initialize()
		{
			// Until this runs, every check and marker call returns at once and leaves colors and
			// tooltips untouched.
			_validationEnabled = true;
		}


		/// <summary>
		/// Invokes at the beginning of the validation process
		/// </summary>
		public void StartValidation()
		{
			// ClearAllMarkers resets the colors of the old entries before emptying the list. The
			// tooltips are removed here afterwards, because MarkValid only recolors.
			ClearAllMarkers();
			_toolTip.RemoveAll();
		}

		/// <summary>
		/// True if validated fine, false otherwise
		/// </summary>
		public bool Validated
		{
			get
			{
				// Counts marks, not distinct controls, but any single mark makes this false.
				return _controls.Count == 0;
			}
		}

		#region Helpers

		private void ClearAllMarkers()
		{
			foreach (Control ctl in _controls)
			{
				// MarkValid returns early while checking is off, yet the list below is cleared
				// either way.
				MarkValid(ctl);
			}
			_controls.Clear();
		}

		private void MarkValidatedControl(Control ctl)
		{
			MarkValidatedControl(ctl, true);
		}

		private void MarkValidatedControl(Control ctl, bool okValidated)
		{
			// Disabled controls and read-only TextBoxes always get the plain control color,
			// whether the check passed or failed.
			if (
				(!ctl.Enabled) ||
				((ctl is TextBox) && ((TextBox)ctl).ReadOnly))
			{
				ctl.BackColor = SystemColors.Control;
			}
			else
			{
				Color background = SystemColors.Window;
				// Matches the exact runtime type name, so a subclass with another name keeps its
				// current background. Only these five names get the error tint or the window
				// color.
				switch (ctl.GetType().Name)
				{
					case "TextBox":
					case "ListBox":
					case "ComboBox":
					case "CheckedListBox":
					case "SmartCheckedListBox":
						ctl.BackColor = okValidated ? background : _colorBad;
						break;
				}
			}
		}

		public void MarkError(Control ctl, string message)
		{
			if (!_validationEnabled)
				return;

			// Added without a duplicate check, so each failed check adds one more entry for the
			// same control.
			_controls.Add(ctl);
			MarkValidatedControl(ctl, false);
			// SetToolTip replaces any earlier message for this control, so when several checks
			// fail the last message is shown.
			_toolTip.SetToolTip(ctl, message);
		}

		/// <summary>
		/// Only restores the background. The control stays in the error list and keeps its tooltip
		/// until StartValidation runs.
		/// </summary>
		public void MarkValid(Control ctl)
		{
			if (!_validationEnabled)
				return;

			MarkValidatedControl(ctl);
		}

		/// <summary>
		/// okInvalid being true means the caller's own condition failed, and the control is marked
		/// with message. False leaves the control untouched.
		/// </summary>
		public void ValidateIf(Control ctl, bool okInvalid, string message)
		{
			if (!_validationEnabled)
				return;

			if (!ctl.Enabled)
				return;

			if (okInvalid)
			{
				MarkError(ctl, message);
			}
		}

		#endregion

		#region Particular Validations

		public void ValidateRequired(Control ctl)
		{
			// -1 switches off the minimum-length check, leaving only the non-empty rule.
			ValidateRequired(ctl, -1);
		}

		public void ValidateRequiredEnglish(Control ctl)
		{
			if (!_validationEnabled)
				return;

			if (!ctl.Enabled)
				return;

			// Whitespace-only text counts as empty because it is trimmed before the comparison.
			if (ctl.Text.Trim() == string.Empty)
			{
				MarkError(ctl, "The field can not be empty.");
			}
		}

		public void ValidateRequired(Control ctl, int minWidth)
		{
			if (!_validationEnabled)
				return;

			if (!ctl.Enabled)
				return;

			if (ctl.Text.Trim() == string.Empty)
			{
				MarkError(ctl, "Поле не может быть пустым");
			}
			else if (minWidth > 0)
			{
				// The length test uses the untrimmed text, so with minWidth 3 the text "ab "
				// passes while "ab" fails.
				if (ctl.Text.Length < minWidth)
				{
					MarkError(ctl, string.Format("Значение слишком мало — минимум {0} символов", minWidth));
				}
			}
		}

		public void ValidateRegEx(Control ctl, string pattern, string message)
		{
			if (!_validationEnabled)
				return;

			if (!ctl.Enabled)
				return;

			// Only exactly empty text is skipped; text with only spaces still goes through the
			// pattern.
			if (ctl.Text == string.Empty)
				return;

			// The Regex is built from the caller's pattern on every call. An invalid pattern
			// throws here instead of marking the control.
			Regex reg = new Regex(pattern);
			if (!reg.IsMatch(ctl.Text))
			{
				MarkError(ctl, message);
			}
		}

		public void ValidateInteger(Control ctl)
		{
			// int.MinValue and int.MaxValue mean "no bound" in the overload below, so this call
			// only checks that the text parses.
			ValidateInteger(ctl, int.MinValue, int.MaxValue);
		}

		public void ValidateInteger(Control ctl, int minValue, int maxValue)
		{
			if (!_validationEnabled)
				return;

			if (!ctl.Enabled)
				return;

			if (ctl.Text == string.Empty)
				return;

			int value;
			try
			{
				// int.Parse throws for letters, for values outside the int range and for fractions
				// like "1.5"; each case gets the not-a-number message.
				value = int.Parse(ctl.Text);
			}
			catch
			{
				MarkError(ctl, "Введенное значение не является числом");
				return;
			}

			// A bound equal to its sentinel is ignored, so only the bounds the caller actually set
			// are tested.
			if ((minValue != int.MinValue && value < minValue)
				|| (maxValue != int.MaxValue && value > maxValue))
			{
				string message = string.Empty;
				// The message names whichever bounds are set. With min 1 and max 10, "12" gets the
				// range message; with only min 1, "0" gets the minimum message.
				if (minValue != int.MinValue && maxValue != int.MaxValue)
				{
					message = string.Format("Значение должно быть в диапазоне: {0} .. {1}", minValue, maxValue);
				}
				else
				{
					if (minValue != int.MinValue)
					{
						message = string.Format("Неверное значение. Минимальное значение: {0}", minValue);
					}
					else
					{
						if (maxValue != int.MaxValue)
						{
							message = string.Format("Неверное значение. Максимальное значение: {0}", maxValue);
						}
					}
				}
				MarkError(ctl, message);
			}
		}

		public void ValidateDecimal(Control ctl)
		{
			// Decimal.MinValue and Decimal.MaxValue mean no bound, the same sentinel scheme as
			// ValidateInteger.
			ValidateDecimal(ctl, Decimal.MinValue, Decimal.MaxValue);
		}

		public void ValidateDecimal(Control ctl, Decimal minValue, Decimal maxValue)
		{
			if (!_validationEnabled)
				return;

			if (!ctl.Enabled)
				return;

			if (ctl.Text == string.Empty)
				return;

			// StringUtil.IsNumeric screens the text first, and decimal.Parse can still fail
			// afterwards; both failures give the same message.
			if (!StringUtil.IsNumeric(ctl.Text))
			{
				MarkError(ctl, "Введенное значение не является числом");
				return;
			}

			Decimal value;
			try
			{
				value = decimal.Parse(ctl.Text);
			}
			catch
			{
				MarkError(ctl, "Введенное значение не является числом");
				return;
			}

			if ((minValue != Decimal.MinValue && value < minValue)
				|| (maxValue != Decimal.MaxValue && value > maxValue))
			{
				string message = string.Empty;
				if (minValue != Decimal.MinValue && maxValue != Decimal.MaxValue)
				{
					message = string.Format("Значение поля должно быть между {0} .. {1}", minValue, maxValue);
				}
				else
				{
					if (minValue != Decimal.MinValue)
					{
						message = string.Format("Слишком маленькое значение. Значение должно быть больше или равно {0}", minValue);
					}
					else
					{
						if (maxValue != Decimal.MaxValue)
						{
							message = string.Format("Слишком большое значение. Значение должно быть меньше или равно {0}", maxValue);
						}
					}
				}
				MarkError(ctl, message);
			}
		}

		public void ValidateDouble(Control ctl)
		{
			ValidateDouble(ctl, double.MinValue, double.MaxValue);
		}

		/// <summary>
		/// double.MinValue and double.MaxValue are the no-bound sentinels. The screening, range
		/// test and message choice match ValidateDecimal.
		/// </summary>
		public void ValidateDouble(Control ctl, double minValue, double maxValue)
		{
			if (!_validationEnabled)
				return;

			if (!ctl.Enabled)
				return;

			if (ctl.Text == string.Empty)
				return;

			if (!StringUtil.IsNumeric(ctl.Text))
			{
				MarkError(ctl, "Введенное значение не является числом");
				return;
			}

			double value;
			try
			{
				value = double.Parse(ctl.Text);
			}
			catch
			{
				MarkError(ctl, "Введенное значение не является числом");
				return;
			}

			if ((minValue != double.MinValue && value < minValue)
				|| (maxValue != double.MaxValue && value > maxValue))
			{
				string message = string.Empty;
				if (minValue != double.MinValue && maxValue != double.MaxValue)
				{
					message = string.Format("Значение поля должно быть между {0} .. {1}", minValue, maxValue);
				}
				else
				{
					if (minValue != double.MinValue)
					{
						message = string.Format("Слишком маленькое значение. Значение должно быть больше или равно {0}", minValue);
					}
					else
					{
						if (maxValue != double.MaxValue)
						{
							message = string.Format("Слишком большое значение. Значение должно быть меньше или равно {0}", maxValue);
						}
					}
				}
				MarkError(ctl, message);
			}
		}

		public void ValidatePercent(Control ctl)
		{

			// Accepts one to four digits, an optional comma with one or two digits, and an
			// optional percent sign. "12,5%" and "100" pass, while "12.5" and "12345" fail. No
			// range is checked.
			ValidateRegEx(ctl, @"^\d{1,4}(\,\d{1,2})?\%?$", "Введенное число не является процентом");

		}

		public void ValidatePercent(Control ctl, Decimal minValue, Decimal maxValue)
		{
			if (!_validationEnabled)
				return;

			if (!ctl.Enabled)
				return;

			if (ctl.Text == string.Empty)
				return;
			// Applies the same pattern as the one-argument overload, so StringUtil.ParsePercent
			// only sees text of that shape. Its result is then range-checked with the decimal
			// sentinels.
			Regex reNumbers = new Regex(@"^\d{1,4}(\,\d{1,2})?\%?$");
			if (! reNumbers.IsMatch(ctl.Text))
			{
				MarkError(ctl, "Введенное число не является процентом");
				return;
			}

            Decimal value;
			try
			{
				value = StringUtil.ParsePercent(ctl.Text);
			}
			catch
			{
				MarkError(ctl, "Введенное число не является процентом");
				return;
			}
			if ((minValue != Decimal.MinValue && value < minValue)
				|| (maxValue != Decimal.MaxValue && value > maxValue))
			{
				string message = string.Empty;
				if (minValue != Decimal.MinValue && maxValue != Decimal.MaxValue)
				{
					message = string.Format("Значение поля должно быть между {0} .. {1}", minValue, maxValue);
				}
				else
				{
					if (minValue != Decimal.MinValue)
					{
						message = string.Format("Слишком маленькое значение. Значение должно быть больше или равно {0}", minValue);
					}
					else
					{
						if (maxValue != Decimal.MaxValue)
						{
							message = string.Format("Слишком большое значение. Значение должно быть меньше или равно {0}", maxValue);
						}
					}
				}
				MarkError(ctl, message);
			}
		}

		public void ValidateCurrency(Control ctl)
		{
			// With both sentinels passed, only the format, size and two-decimal rules apply.
			ValidateCurrency(ctl, double.MinValue, double.MaxValue);
		}

		public void ValidateCurrencyEnglish(Control ctl)
		{
			if (!_validationEnabled)
				return;

			if (!ctl.Enabled)
				return;

			if (ctl.Text == string.Empty)
				return;

			// Only the StringUtil.IsCurrency format test runs here; there is no size,
			// decimal-place or range check.
			if (!StringUtil.IsCurrency(ctl.Text))
			{
				MarkError(ctl, "Entry isn`t a currency");
				return;
			}
		}

		public void ValidateCurrency(Control ctl, double minValue, double maxValue)
		{
			if (!_validationEnabled)
				return;

			if (!ctl.Enabled)
				return;

			if (ctl.Text == string.Empty)
				return;

			if (!StringUtil.IsCurrency(ctl.Text))
			{
				MarkError(ctl, "Введенное значение не является суммой");
				return;
			}

			double value;
			try
			{
				value = (double)StringUtil.ParseCurrency(ctl.Text);
			}
			catch
			{
				MarkError(ctl, "Введенное значение не является суммой");
				return;
			}

			// An amount whose absolute value exceeds 999999999999.99 is rejected before any range
			// test, whatever bounds the caller passed.
			if(Math.Abs(value) > 999999999999.99) {
				MarkError(ctl, "Введенное значение слишком мало или слишком велико");
				return;
			}

			decimal dvalue = (decimal)value;
			// Rejects more than two decimal places: the fraction is scaled by 100 and any
			// remainder is an error. For 12.345 the fraction 0.345 scales to 34.5, leaving 0.5, so
			// it fails; 12.34 scales to 34 with no remainder.
			decimal dFract = Math.Abs(dvalue) - (decimal)Math.Floor((double)Math.Abs(dvalue));
			if(dFract*100-(decimal)Math.Floor((double)(dFract*100)) > 0) {
				MarkError(ctl, "Введенное значение не является суммой");
				return;
			}

			if((minValue != double.MinValue && value < minValue)
				|| (maxValue != double.MaxValue && value > maxValue))
			{
				string message = string.Empty;
				if(minValue != double.MinValue && maxValue != double.MaxValue)
				{
					// Currency bounds in messages go through StringUtil.FormatCurrency, unlike the
					// plain numbers in the other range messages.
					message = string.Format("Значение поля должно быть между {0} .. {1}", StringUtil.FormatCurrency(minValue), StringUtil.FormatCurrency(maxValue));
				}
				else
				{
					if(minValue != double.MinValue)
					{
						message = string.Format("Слишком маленькое значение. Значение должно быть больше или равно {0}", StringUtil.FormatCurrency(minValue));
					}
					else
					{
						if(maxValue != double.MaxValue)
						{
							message = string.Format("Слишком большое значение. Значение должно быть меньше или равно {0}", StringUtil.FormatCurrency(maxValue));
						}
					}
				}
				MarkError(ctl, message);
			}
		}

		public void ValidateDate(Control ctl)
		{
			// Defaults to the SQL Server datetime range. The overload's sentinels are
			// DateTime.MinValue and DateTime.MaxValue, so these bounds are enforced, and a date
			// outside that range gets a range message.
			ValidateDate(ctl, SqlDateTime.MinValue.Value, SqlDateTime.MaxValue.Value);
		}

		public void ValidateDate(Control ctl, DateTime minValue, DateTime maxValue)
		{
			if (!_validationEnabled)
				return;

			if (!ctl.Enabled)
				return;

			if (ctl.Text == string.Empty)
				return;

			DateTime value;
			try
			{
				// Only FormatException from StringUtil.ParseDate is caught; any other exception it
				// throws reaches the caller.
				value = StringUtil.ParseDate(ctl.Text, false);
			}
			catch (FormatException)
			{
				MarkError(ctl, "Неправильный формат даты — используйте формат ДД.ММ.ГГГГ или ДД.ММ.ГГ");
				return;
			}

			// The sentinels are DateTime.MinValue and DateTime.MaxValue, and bounds in messages go
			// through StringUtil.FormatDate.
			if ((minValue != DateTime.MinValue && value < minValue)
				|| (maxValue != DateTime.MaxValue && value > maxValue))
			{
				string message = string.Empty;
				if (minValue != DateTime.MinValue && maxValue != DateTime.MaxValue)
				{
					message = string.Format("Значение поля должно быть между {0} .. {1}", StringUtil.FormatDate(minValue), StringUtil.FormatDate(maxValue));
				}
				else
				{
					if (minValue != DateTime.MinValue)
					{
						message = string.Format("Слишком маленькое значение. Значение должно быть больше или равно {0}", StringUtil.FormatDate(minValue));
					}
					else
					{
						if (maxValue != DateTime.MaxValue)
						{
							message = string.Format("Слишком большое значение. Значение должно быть меньше или равно {0}", StringUtil.FormatDate(maxValue));
						}
					}
				}
				MarkError(ctl, message);
			}
		}

		/// <summary>
		/// Marks both controls with the same message unless the start is strictly earlier than the
		/// finish, so equal dates fail too. It does nothing if either control is disabled, either
		/// text is empty, or either text fails StringUtil.IsDate.
		/// </summary>
		public void ValidateCompareDate(Control start, Control finish, string message)
		{
			if (!_validationEnabled)
				return;

			if (!start.Enabled || !finish.Enabled)
				return;

			if (start.Text == null || start.Text.Length == 0)
				return;

			if (finish.Text == null || finish.Text.Length == 0)
				return;

			if (StringUtil.IsDate(start.Text) && StringUtil.IsDate(finish.Text))
			{
				DateTime dtStart = DateTime.Parse(start.Text);
				DateTime dtFinish = DateTime.Parse(finish.Text);
				if (dtStart >= dtFinish)
				{
					MarkError(start, message);
					MarkError(finish, message);
				}
			}
		}

		public void ValidateTime(Control ctl)
		{
			if (!_validationEnabled)
				return;

			if (!ctl.Enabled)
				return;

			if (ctl.Text == string.Empty)
				return;

			DateTime time;
			// Accepts only text that exactly matches the current culture's short or long time
			// pattern; anything else, including a full date, is marked.
			if (DateTime.TryParseExact(ctl.Text, new string[] { Thread.CurrentThread.CurrentCulture.DateTimeFormat.ShortTimePattern, Thread.CurrentThread.CurrentCulture.DateTimeFormat.LongTimePattern }, Thread.CurrentThread.CurrentCulture, System.Globalization.DateTimeStyles.None, out time))
				return;

			// The message shows the current time in short format as a sample, followed by the raw
			// pattern.
			MarkError(ctl, string.Format("Неправильный формат времени — используйте формат {0} ({1})", DateTime.Now.ToShortTimeString(), Thread.CurrentThread.CurrentCulture.DateTimeFormat.ShortTimePattern));
		}

		public void ValidatePhone(Control ctl)
		{
			if (!_validationEnabled)
				return;

			if (!ctl.Enabled)
				return;

			if (ctl.Text == string.Empty)
				return;

			// Accepts a seven-digit number like 456-7890, optionally preceded by a three-digit
			// code written as "(123)", "(123) " or "123-". So "(123) 456-7890" and "123-456-7890"
			// pass, while "1234567890" fails.
			Regex r = new Regex(@"^((\(\d{3}\) ?)|(\d{3}-))?\d{3}-\d{4}$");
			if (!r.IsMatch(ctl.Text))
				MarkError(ctl, "Неправильный формат телефонного номера");
		}

		// Проверка ИНН
		public void ValidateINN(Control ctl)
		{
			if (!_validationEnabled)
				return;

			if (!ctl.Enabled)
				return;

			if (ctl.Text == string.Empty)
				return;

			Regex r = new Regex(@"(^\d{10}$)|(^F\d{10}$)|(^\d{12}$)");	// 10 или 12 цифр или 10 цифр с буквой F вначале
			if (!r.IsMatch(ctl.Text))
			{
				MarkError(ctl, "Неправильный формат ИНН - введите 10 или 12 цифр");
				return;
			}

			string inn = ctl.Text;
			// Drops a leading F so the checksum runs on the ten digits that follow it.
			if (inn.StartsWith("F"))
			{
				inn = StringUtil.Mid(inn, 2);
			}

			// For ten digits, the first nine are weighted by coefs, and the sum mod 11 then mod 10
			// must equal the last digit. For 1234567894 the sum is 2+8+30+12+25+54+28+48+72 = 279.
			// 279 mod 11 is 4 and 4 mod 10 is 4, matching the final 4.
			if (inn.Length == 10)  // юр. лица
			{

				int[] coefs = {2, 4, 10, 3, 5, 9, 4, 6, 8};
				int iSum = 0;

				//для первых 9 цифр инн
				for (int i = 1; i <= 9; i++)
				{
					iSum += int.Parse(StringUtil.Mid(inn, i, 1)) * coefs[i - 1];
				}
				iSum = (iSum % 11) % 10;
				if (iSum.ToString() != StringUtil.Right(inn, 1))
				{
					MarkError(ctl, "Неправильный формат ИНН - контрольное число неверно");
					return;
				}

			}
			else if (inn.Length == 12)    // ипэшники
			{

				// Twelve digits carry two check digits. The first ten, weighted by coefs1, must
				// give the eleventh; then the first eleven, weighted by coefs2, must give the
				// twelfth, each via mod 11 then mod 10. The second pass runs only if the first
				// succeeds.
				int[] coefs1 = {7, 2, 4, 10, 3, 5, 9, 4, 6, 8};
				int iSum = 0;
				int i;

				//для первых 10 цифр инн
				for (i = 1; i <= 10; i++)
				{
					iSum += int.Parse(StringUtil.Mid(inn, i, 1)) * coefs1[i - 1];
				}
				iSum = (iSum % 11) % 10;
				if (iSum.ToString() != StringUtil.Mid(inn, 11, 1))
				{
					MarkError(ctl, "Неправильный формат ИНН - контрольное число неверно");
					return;
				}

				int[] coefs2 = {3, 7, 2, 4, 10, 3, 5, 9, 4, 6, 8};
				iSum = 0;
				//для первых 11 цифр инн
				for (i = 1; i <= 11; i++)
				{
					iSum += int.Parse(StringUtil.Mid(inn, i, 1)) * coefs2[i - 1];
				}
				iSum = (iSum % 11) % 10;
				if (iSum.ToString() != StringUtil.Right(inn, 1))
				{
					MarkError(ctl, "Неправильный формат ИНН - контрольное число неверно");
				}
			}
		}

		// Проверка ОГРН
		public void ValidateOGRN(Control ctl)
		{
			if (!_validationEnabled)
				return;

			if (!ctl.Enabled)
				return;

			if (ctl.Text == string.Empty)
				return;

			Regex r = new Regex(@"^\d{13}$");	// 13 цифр
			if (!r.IsMatch(ctl.Text))
			{
				MarkError(ctl, "Неправильный формат ОГРН - введите 13 цифр");
				return;
			}

			string ogrn = ctl.Text;
			// The first twelve digits, read as one number, mod 11 then mod 10, must equal the
			// thirteenth digit. For example, 123456789012 mod 11 is 7, so 1234567890127 passes. A
			// long is needed because twelve digits overflow int.
			long temp = long.Parse(StringUtil.Left(ogrn, 12));
			int iC = (int)(temp % 11);
			iC = iC % 10;
			if (int.Parse(StringUtil.Right(ogrn, 1)) != iC)
			{
				MarkError(ctl, "Неправильный ОГРН - контрольное число неверно");
			}
		}

        /// <summary>
        /// Validate post index
        /// </summary>
        /// <param name="ctl">post index, exaple 654007</param>
        public void ValidatePostIndex(System.Windows.Forms.Control ctl)
        {
            // These guards repeat the ones inside ValidateRegEx, which also lets empty text pass.
            if (!_validationEnabled)
                return;

            if (!ctl.Enabled)
                return;

            ValidateRegEx(ctl, @"^\d{6}$", "Введенное значение не является почтовым индексом");
        }

        /// <summary>
        /// Validate bank account
        /// </summary>
        /// <param name="ctl">bank account, exaple 12345678901234567890</param>
        public void ValidateBankAccount(System.Windows.Forms.Control ctl)
        {
            if (!_validationEnabled)
                return;

            if (!ctl.Enabled)
                return;

            // Exactly twenty digits; a number with spaces or separators fails.
            ValidateRegEx(ctl, @"^\d{20}$", "Введенное значение не является номером банковского счета");
        }

        /// <summary>
        /// Validate passport series - первые 4 цифры номера паспорта
        /// </summary>
        /// <param name="ctl">passport series, exaple 1234</param>
        public void ValidatePassportSeries(System.Windows.Forms.Control ctl)
        {
            if (!_validationEnabled)
                return;

            if (!ctl.Enabled)
                return;

            ValidateRegEx(ctl, @"^\d{4}$", "Введенное значение не является серией паспорта — используйте формат 1234");
        }

        /// <summary>
        /// Validate passport number - последние 6 цифры номера паспорта
        /// </summary>
        /// <param name="ctl">passport number, exaple 123456</param>
        public void ValidatePassportNumber(System.Windows.Forms.Control ctl)
        {
            if (!_validationEnabled)
                return;

            if (!ctl.Enabled)
                return;
            
            ValidateRegEx(ctl, @"^\d{6}$", "Введенное значение не является номером паспорта — используйте формат 123456");
        }

		/// <summary>
		/// Validate a file name
		/// </summary>
		public void ValidateFileNameEnglish(System.Windows.Forms.Control ctl, String filename)
		{
			// Tests the filename argument, not the control's text, and marks ctl when no file
			// exists at that path. Unlike the other checks, an empty name is not skipped, so it is
			// marked.
			if (!_validationEnabled)
				return;

			if (!ctl.Enabled)
				return;

			if (!System.IO.File.Exists(filename))
				MarkError(ctl, "File don`t exist.");
		}

		#endregion
	}
}
