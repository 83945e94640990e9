/*
 * Attaches a code and a description to enum members and converts between enum values, codes and
 * descriptions by reflection. Lookups from a value find the member through Enum.GetName. Lookups
 * from a code or a description walk every public member of the type and stop at the first
 * attribute whose text is equal. Duplicate codes therefore resolve to the first member reflection
 * returns. A miss gives an empty string or -1.
 */
using System;
using System.Reflection;
using System.Collections;

namespace GALRIRIX.Common.DataMap
{
	[AttributeUsage( AttributeTargets.All )]
	public class CodeAndDescriptionAttribute : System.Attribute
	{
		private string _code;
		private string _description;

		public string Code
		{
			get { return _code; }
		}
		
		public string Description
		{
			get { return _description; }
		}

		public CodeAndDescriptionAttribute (string code, string description) 
		{
			_code = code;
			_description = description;
		}

		public static string GetCode(object ct)
		{
			MemberInfo[] mi= ct.GetType ().GetMember (Enum.GetName (ct.GetType(), ct)); 

			if (mi.Length> 0) 
			{
				object[] obj= mi[0].GetCustomAttributes(typeof(CodeAndDescriptionAttribute), true);
				if (obj.Length > 0)
					return ((CodeAndDescriptionAttribute)obj[0])._code;
			}
			return string.Empty;
		}

		/// <summary>
		/// Returns the value of the first member whose code matches; the (int) cast requires an
		/// int-based enum.
		/// </summary>
		public static int GetValueByCode(Type t, string code)
		{
			MemberInfo[] mi = t.GetMembers();
			foreach (MemberInfo m in mi)
			{
				object[] obj= m.GetCustomAttributes(typeof(CodeAndDescriptionAttribute), true);
				if (obj.Length > 0 && ((CodeAndDescriptionAttribute)obj[0])._code == code)
				{
					return (int)((FieldInfo)m).GetValue(null);
				}
			}
			return -1;
		}

		/// <summary>
		/// Works like GetValueByCode, matched on the description instead of the code.
		/// </summary>
		public static int GetValueByDescription(Type t, string description)
		{
			MemberInfo[] mi = t.GetMembers();
			foreach (MemberInfo m in mi)
			{
				object[] obj = m.GetCustomAttributes(typeof(CodeAndDescriptionAttribute), true);
				if (obj.Length > 0 && ((CodeAndDescriptionAttribute)obj[0])._description == description)
				{
					return (int)((FieldInfo)m).GetValue(null);
				}
			}
			return -1;
		}

		public static string GetDescription(object ct)
		{
			MemberInfo[] mi= ct.GetType ().GetMember (Enum.GetName (ct.GetType(), ct)); 

			if (mi.Length> 0) 
			{
				object[] obj= mi[0].GetCustomAttributes(typeof(CodeAndDescriptionAttribute), true);
				if (obj.Length > 0)
					return ((CodeAndDescriptionAttribute)obj[0])._description;
			}
			return string.Empty;
		}

		public static string GetDescriptionByCode(string code, Type typeEnum)
		{
			MemberInfo[] mi= typeEnum.GetMembers();
			foreach (MemberInfo m in mi)
			{
				object[] obj= m.GetCustomAttributes(typeof(CodeAndDescriptionAttribute), true);
				if (obj.Length > 0 && ((CodeAndDescriptionAttribute)obj[0])._code == code)
				{
					return ((CodeAndDescriptionAttribute)obj[0])._description;
				}
			}

			return string.Empty;
		}

		public static string GetCodeByDescription(string description, Type typeEnum)
		{
			MemberInfo[] mi= typeEnum.GetMembers();
			foreach (MemberInfo m in mi)
			{
				object[] obj= m.GetCustomAttributes(typeof(CodeAndDescriptionAttribute), true);
				if (obj.Length > 0 && ((CodeAndDescriptionAttribute)obj[0])._description == description)
				{
					return ((CodeAndDescriptionAttribute)obj[0])._code;
				}
			}

			return string.Empty;
		}

		/// <summary>
		/// Returns descriptions in reflection order, one per member that carries the attribute; an
		/// enum with none gives an empty list.
		/// </summary>
		public static ArrayList GetDescriptions(Type typeEnum)
		{
			MemberInfo[] mi= typeEnum.GetMembers();
			ArrayList list = new ArrayList();
			foreach (MemberInfo m in mi)
			{
				object[] obj= m.GetCustomAttributes(typeof(CodeAndDescriptionAttribute), true);
				if (obj.Length > 0)
				{
					list.Add(((CodeAndDescriptionAttribute)obj[0])._description);
				}
			}
			return list;
		}
	}
}
