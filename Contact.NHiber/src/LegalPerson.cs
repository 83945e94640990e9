using System;
using System.Collections;

using Contact.Interface;

namespace Contact.NHiber
{
	/// <summary>
	/// Summary description for LegalPerson.
	/// </summary>
	[Serializable]
	class LegalPerson : EconomicMember, ILegalPerson
	{
		private System.Guid _legalpersonid;
		private string _name;
		private string _shortname;
		private IList _letters;
		
		public LegalPerson() {}

		public LegalPerson( string name, string shortname )
		{
			_name = name;
			_shortname = shortname;
        }

		public string GlobalName { get { return _shortname + " " + _name; } }

		/// <summary>
		/// property mapping for LegalPersonId
		/// </summary>
		public virtual System.Guid LegalPersonId
		{
			get {return _legalpersonid;}
			set {_legalpersonid = value;}
		}
		/// <summary>
		/// property mapping for Name
		/// </summary>
		public virtual string Name
		{
			get {return _name;}
			set {_name = value;}
		}
		/// <summary>
		/// property mapping for ShortName
		/// </summary>
		public virtual string ShortName
		{
			get {return _shortname;}
			set {_shortname = value;}
		}
		/// <summary>
		/// property mapping for Letters
		/// </summary>
		public virtual IList Letters
		{
			get {return _letters;}
			set {_letters = value;}
		}
	}
}
