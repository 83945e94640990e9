/*
 * Lets enum members carry a text label and reads it back. GetDescription finds the member named
 * like the given enum value and returns its first DescriptionAttribute's text, or an empty string
 * when the member has none.
 */
using System;
using System.Reflection;

namespace GALRIRIX.Common.DataMap
{
	[AttributeUsage( AttributeTargets.All )]
	public class DescriptionAttribute : System.Attribute
	{
		private string _description;

		public DescriptionAttribute (string description) 
		{
			_description = description;
		}

		public static string GetDescription(object ct)
		{
			MemberInfo[] mi= ct.GetType ().GetMember (Enum.GetName (ct.GetType(), ct)); 

			if (mi.Length> 0) 
			{
				object[] obj= mi[0].GetCustomAttributes(typeof(DescriptionAttribute), true);
				if (obj.Length > 0)
					return ((DescriptionAttribute)obj[0])._description;
			}
			return string.Empty;
		}

	}
}
