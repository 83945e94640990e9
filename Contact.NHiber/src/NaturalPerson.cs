using System;
using System.Collections;

using Contact.Interface;

namespace Contact.NHiber
{
	/// <summary>
	/// Summary description for NaturalPerson.
	/// </summary>
	[Serializable]
	class NaturalPerson : EconomicMember, INaturalPerson
	{
		private System.Guid _naturalpersonid;
		private string _firstname;
		private string _middlename;
		private string _lastname;
		private IList _letters;
		
		public NaturalPerson() {}

		public NaturalPerson( string firstname, string middlename, string lastname )
		{
			_firstname = firstname;
			_middlename = middlename;
			_lastname = lastname;
        }

		public string GlobalName { get { return _firstname + " " + _middlename + " " + _lastname; } }
		
		/// <summary>
		/// property mapping for NaturalPersonId
		/// </summary>
		public virtual System.Guid NaturalPersonId
		{
			get {return _naturalpersonid;}
			set {_naturalpersonid = value;}
		}
		/// <summary>
		/// property mapping for FirstName
		/// </summary>
		public virtual string FirstName
		{
			get {return _firstname;}
			set {_firstname = value;}
		}
		/// <summary>
		/// property mapping for MiddleName
		/// </summary>
		public virtual string MiddleName
		{
			get {return _middlename;}
			set {_middlename = value;}
		}
		/// <summary>
		/// property mapping for LastName
		/// </summary>
		public virtual string LastName
		{
			get {return _lastname;}
			set {_lastname = value;}
		}
		/// <summary>
		/// property mapping for Letters
		/// </summary>
		public virtual System.Collections.IList Letters
		{
			get {return _letters;}
			set {_letters = value;}
		}
	}
}
