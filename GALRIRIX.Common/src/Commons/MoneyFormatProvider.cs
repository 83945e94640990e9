using System;

namespace GALRIRIX.Commons
{
    /// <summary>
    /// Класс провайдера для форматирования строк по критерию "money".
    /// </summary>
    public class MoneyFormatProvider : System.IFormatProvider, System.ICustomFormatter
    {

        /// <summary>
        /// Общий экземпляр класса
        /// </summary>
        public static MoneyFormatProvider Instance = new MoneyFormatProvider();
        #region IFormatProvider Members

        /// <summary>
        /// Возвращение типа class, используемого для форматирования
        /// </summary>
        /// <param name="argType">Тип</param>
        /// <returns>Class-форматер или null</returns>
        public object GetFormat(Type argType)
        {
            if (argType != typeof(System.ICustomFormatter))
                return null;

            return this;
        }

        /// <summary>
        /// Форматирование
        /// </summary>
        /// <param name="formatString">Строка форматирования</param>
        /// <param name="argToBeFormatted">Тип переменной (должен быть decimal)</param>
        /// <param name="provider">Форматер</param>
        /// <returns>Отформатированная строка</returns>
        public string Format(string formatString, object argToBeFormatted, IFormatProvider provider)
        {

            if(argToBeFormatted is IFormattable && argToBeFormatted is decimal)
            {
                decimal d = (decimal)argToBeFormatted;
                return (d == 0 ? string.Empty : d.ToString("#,##0.00"));
            }
            else if (argToBeFormatted == null)
                return string.Empty;
            else if (argToBeFormatted is IFormattable)
                return ((IFormattable)argToBeFormatted).ToString(formatString, System.Globalization.CultureInfo.CurrentCulture);
            else
                return argToBeFormatted.ToString();
        }

        #endregion
    }
}
