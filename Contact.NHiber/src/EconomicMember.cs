using System;

using Contact.Interface;

namespace Contact.NHiber
{
	/// <summary>
	/// Summary description for EconomicMember.
	/// </summary>
	[Serializable]
	class EconomicMember : IEconomicMember
	{
		private System.Guid _economicmemberid;
		private System.Guid _addressid;
		private string _note;
		private bool _sender;
		private IAddress _address;
		
		public EconomicMember()
		{
			_address = new Address();
			_sender = false;
		}

		public EconomicMember( string note, Address adr )
		{
			_note = note;
            _address = adr;
        }
		
		/// <summary>
		/// property mapping for EconomicMemberId
		/// </summary>
		public virtual System.Guid EconomicMemberId
		{
			get {return _economicmemberid;}
			set {_economicmemberid = value;}
		}
		/// <summary>
		/// property mapping for AddressId 
		/// </summary>
		public virtual System.Guid AddressId 
		{
			get {return _addressid;}
			set {_addressid = value;}
		}
		/// <summary>
		/// property mapping for Note
		/// </summary>
		public virtual string Note
		{
			get {return _note;}
			set {_note = value;}
		}
		/// <summary>
		/// property mapping for Sender
		/// </summary>
		public virtual bool Sender
		{
			get	{return _sender;}
			set {_sender = value;}
		}
		/// <summary>
		/// property mapping for Address
		/// </summary>
		public virtual IAddress Address
		{
			get {return _address;}
			set {_address = value;}
		}
	}
}
