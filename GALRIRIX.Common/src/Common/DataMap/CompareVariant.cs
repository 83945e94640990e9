/*
 * Tags enum members with a name, a description, a query where-condition and an optional format for
 * the parameter value. Each getter reads one of these back from an enum value through its member's
 * first CompareVariant attribute. GetName and GetDescription return an empty string when the
 * attribute is missing. GetWhereCondition and GetFormatParameterValue return null in that case,
 * which stays distinct from an empty condition.
 */
using System;
using System.Reflection;

namespace GALRIRIX.Common.DataMap
{
	[AttributeUsage( AttributeTargets.All )]
	public class CompareVariant : System.Attribute
	{
		private string _description;
		private string _name;
		private string _whereCondition;
		private string _formatParameterValue;

		public CompareVariant (string name, string description, string whereCondition, string formatParameterValue) 
		{
			_name = name;
			_description = description;
			_whereCondition = whereCondition;
			_formatParameterValue = formatParameterValue;
		}

		/// <summary>
		/// Without a format argument _formatParameterValue stays null, so GetFormatParameterValue
		/// returns null for members that use this overload.
		/// </summary>
		public CompareVariant (string name, string description, string whereCondition) 
		{
			_name = name;
			_description = description;
			_whereCondition = whereCondition;
		}

		public static string GetName(object cv)
		{
			// Enum.GetName gives null when cv matches no named member, and GetMember then throws
			// ArgumentNullException before the empty-string return is reached.
			MemberInfo[] mi= cv.GetType().GetMember (Enum.GetName(cv.GetType(), cv)); 
			if (mi.Length> 0) 
			{
				object[] obj= mi[0].GetCustomAttributes(typeof(CompareVariant), true);
				if (obj.Length > 0)
					return ((CompareVariant)obj[0])._name;
			}
			return string.Empty;
		}

		public static string GetDescription(object cv)
		{
			MemberInfo[] mi= cv.GetType().GetMember (Enum.GetName(cv.GetType(), cv)); 
			if (mi.Length> 0) 
			{
				object[] obj= mi[0].GetCustomAttributes(typeof(CompareVariant), true);
				if (obj.Length > 0)
					return ((CompareVariant)obj[0])._description;
			}
			return string.Empty;
		}

		public static string GetWhereCondition(object cv)
		{
			MemberInfo[] mi= cv.GetType().GetMember (Enum.GetName(cv.GetType(), cv)); 
			if (mi.Length> 0) 
			{
				object[] obj= mi[0].GetCustomAttributes(typeof(CompareVariant), true);
				if (obj.Length > 0)
					return ((CompareVariant)obj[0])._whereCondition;
			}
			return null;
		}

		public static string GetFormatParameterValue(object cv)
		{
			MemberInfo[] mi= cv.GetType().GetMember (Enum.GetName(cv.GetType(), cv)); 
			if (mi.Length> 0) 
			{
				object[] obj= mi[0].GetCustomAttributes(typeof(CompareVariant), true);
				if (obj.Length > 0)
					return ((CompareVariant)obj[0])._formatParameterValue;
			}
			return null;
		}
	}
}
