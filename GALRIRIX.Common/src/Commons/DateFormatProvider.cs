using System;



namespace GALRIRIX.Commons
{
	/// <summary>
	/// Форматирует даты; минимальная дата выводится как пустая строка
	/// 
	/// Реализовано по образцу и подобию MSDN
	/// </summary>
	public class DateFormatProvider: IFormatProvider, ICustomFormatter
	{

		public object GetFormat(Type argType)
		{
			// Обрабатываем только запросы ICustomFormatter.
			if(argType != typeof(ICustomFormatter)) return null;
			return(this);
		}

		public string Format(string formatString, object argToBeFormatted,IFormatProvider provider)
		{
			if ((argToBeFormatted is IFormattable) && (argToBeFormatted is DateTime))
			{
				DateTime date = (DateTime)argToBeFormatted;
				if(date != DateTime.MinValue)
					return GALRIRIX.Common.StringUtil.FormatDate(date);
				else
					return string.Empty;
			}
			else if(argToBeFormatted == null) return string.Empty;
			else return argToBeFormatted.ToString();
		}

		public static DateFormatProvider Instance = new DateFormatProvider();

	}










}
