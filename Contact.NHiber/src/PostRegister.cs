/*
 * Holds a postal register: its number, id, dispatch date and list of letters, exposed both as
 * plain properties and as NHibernate-mapped ones. The dispatch date is kept as a NullableDateTime.
 * DateDispatched turns its empty state into DateTime.MinValue and back, while DateDispatchedNHiber
 * passes it through unchanged. Dispatch and SetUnDispatched set or clear the register's own date,
 * then make the same call on each letter in the list.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using Nullables;
using GALRIRIX.Common;
using GALRIRIX.Common.DataMap;
using GALRIRIX.Filters.Interface;

using Contact.Interface;

namespace Contact.NHiber
{
	/// <summary>
	/// Summary description for PostRegister.
	/// </summary>
	[Serializable]
	class PostRegister : Printeable, IPostRegister
	{
		private string _NumberRegister = "";
		
		private System.Guid _PostRegisterId;
		private NullableDateTime _DateDispatched;
		private IList _Letters;

		public PostRegister()
		{
			_Letters = new ArrayList();
			_DateDispatched = NullableDateTime.Default;
		}

		/// <summary>
		/// property mapping for NumberRegister
		/// </summary>
		public virtual string NumberRegister
		{
			get {return _NumberRegister;}
			set {_NumberRegister = value;}
		}

		public System.DateTime DateDispatched
		{
			get
			{
				// An empty date comes back as DateTime.MinValue, so callers of this property test
				// for MinValue rather than null.
				if ( _DateDispatched != (NullableDateTime)(System.DBNull)null )
					return new System.DateTime( _DateDispatched.Value.Ticks );
				return System.DateTime.MinValue;
			}
			set
			{
				// This mirrors the getter: assigning MinValue clears the date instead of storing
				// year 1.
				if (value == System.DateTime.MinValue) _DateDispatched = NullableDateTime.Default;
				else _DateDispatched = value;
			}
		}

		/// <summary>
		/// DateDispatched mapping
		/// </summary>
		public virtual Nullables.NullableDateTime DateDispatchedNHiber
		{
			get	{return _DateDispatched;}
			set	{_DateDispatched = value;}
		}

		/// <summary>
		/// Letters mapping
		/// </summary>
		public virtual System.Collections.IList Letters
		{
			get	{return _Letters;}
			set {_Letters = value;}
		}

		/// <summary>
		/// PostRegisterId mapping
		/// </summary>
		public virtual System.Guid PostRegisterId
		{
			get	{return _PostRegisterId;}
			set {_PostRegisterId = value;}
		}


		#region IPostRegister Members

		public void Dispatch(System.DateTime date_dispatched)
		{
			_DateDispatched = date_dispatched;
			foreach (ILetter l in _Letters) l.Dispatch(date_dispatched);
		}

		public void SetUnDispatched()
		{
			_DateDispatched = NullableDateTime.Default;
			foreach (ILetter l in _Letters) l.SetUnDispatched();
		}


		#endregion
	}
}
