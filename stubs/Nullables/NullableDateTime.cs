/*
 * Stand-in for Nullables (not served): NullableDateTime, a date that may be empty (NULL in the
 * database), with the members Contact.NHiber calls, and NullableDateTimeType, its NHibernate type
 * for the mappings, which reads and writes the value through NHibernate's own DateTime type.
 */
using System;
using System.Data;
using NHibernate;
using NHibernate.SqlTypes;
using NHibernate.UserTypes;

namespace Nullables
{
	[Serializable]
	public struct NullableDateTime
	{
		private readonly bool hasValue;
		private readonly DateTime value;

		public static readonly NullableDateTime Default = new NullableDateTime();

		public NullableDateTime(DateTime value)
		{
			this.hasValue = true;
			this.value = value;
		}

		public bool HasValue { get { return hasValue; } }

		public DateTime Value
		{
			get
			{
				if (!hasValue) throw new InvalidOperationException("NullableDateTime has no value");
				return value;
			}
		}

		public static implicit operator NullableDateTime(DateTime value) { return new NullableDateTime(value); }

		// DBNull (or null) is the empty date
		public static explicit operator NullableDateTime(DBNull value) { return Default; }

		public static bool operator ==(NullableDateTime x, NullableDateTime y) { return x.Equals(y); }
		public static bool operator !=(NullableDateTime x, NullableDateTime y) { return !x.Equals(y); }

		public override bool Equals(object obj)
		{
			if (!(obj is NullableDateTime)) return false;
			NullableDateTime other = (NullableDateTime)obj;
			return hasValue == other.hasValue && (!hasValue || value == other.value);
		}

		public override int GetHashCode() { return hasValue ? value.GetHashCode() : 0; }

		public override string ToString() { return hasValue ? value.ToString() : string.Empty; }
	}

	public class NullableDateTimeType : IUserType
	{
		public SqlType[] SqlTypes { get { return new SqlType[] { NHibernateUtil.DateTime.SqlType }; } }
		public Type ReturnedType { get { return typeof(NullableDateTime); } }
		public bool IsMutable { get { return false; } }

		public new bool Equals(object x, object y) { return object.Equals(x, y); }
		public int GetHashCode(object x) { return x == null ? 0 : x.GetHashCode(); }

		public object NullSafeGet(IDataReader rs, string[] names, object owner)
		{
			object o = NHibernateUtil.DateTime.NullSafeGet(rs, names[0]);
			return o == null ? NullableDateTime.Default : new NullableDateTime((DateTime)o);
		}

		public void NullSafeSet(IDbCommand cmd, object value, int index)
		{
			NullableDateTime d = value == null ? NullableDateTime.Default : (NullableDateTime)value;
			NHibernateUtil.DateTime.NullSafeSet(cmd, d.HasValue ? (object)d.Value : null, index);
		}

		public object DeepCopy(object value) { return value; }
		public object Replace(object original, object target, object owner) { return original; }
		public object Assemble(object cached, object owner) { return cached; }
		public object Disassemble(object value) { return value; }
	}
}
