/*
 * Holds fixed text for printed forms (blank underscore fields of set widths, a date placeholder, a
 * non-breaking space) and a helper that passes a string or integer value into a report attribute
 * through its Eval method.
 */
using GALRIRIX.ReportLib;


namespace Templates
{
    //Перечень таких символов представлен в таблице в подразделлее 10.1. Юникод.
    //Пробельные символы-разделители (неразрывающиеся и ширины)
    //00A0    	NO-BREAK SPACE            (неразрывный пробел-разделитель)
    sealed class FormTemplates
    {

        /// <summary>
        /// Unicode U+00A0, which keeps neighbouring words on the same line.
        /// </summary>
        public const char NonBreakingSpace = '\u00A0';

        //Константные строки
        public const string Empty = "";
        /// <summary>
        /// Day as two underscores in quotes, month as five, then a year with its last digit left
        /// blank.
        /// </summary>
        public const string DateTemplate = "\"__\" _____ 200_ г.";
        public const string YearSuffix = "200_ г.";
        public const string MonthYearTemplate = "г. ______";

        public const string Dash = "-";
        public const string ShortBlank = "__";
        public const string Blank4 = "____";
        public const string Blank8 = "________";
        public const string Blank12 = "____________";
        public const string Blank16 = "________________";
        public const string Blank24 = "________________________";

        /// <summary>
        /// Private constructor, so the constants are only reached through the class name.
        /// </summary>
        private FormTemplates()
        {
        }

    }
	sealed class AttributeWriter
	{
		public static void Assign(IAttribute attr, string value)
		{
			attr.Eval(value);
		}

        public static void Assign(IAttribute attr, int value)
        {
            // The integer becomes text via ToString, so both overloads end in the same string Eval
            // call.
            attr.Eval(value.ToString());
        }
    }
}
