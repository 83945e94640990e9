using System;

using GALRIRIX.Common.USettings;
using Contact.Interface;

namespace Contact.NHiber
{
	/// <summary>
	/// Address
	/// </summary>
	[Serializable]
	class Address : IAddress, IAddressWithCustomProvince, IAddressWithoutProvince
	{
		private System.Guid _addressid;
		private string _addressline;
		private string _province;
		private string _city;
		private string _zipcode;
		
		public Address() {}

		public Address( string addressline, string province, string city, string zipcode )
		{
			_addressline = addressline;
			_province = province;
			_city = city;
			_zipcode = zipcode;
        }

		#region IAddress Members
		/// <summary>
		/// property mapping for AddressId
		/// </summary>
		public virtual System.Guid AddressId
		{
			get {return _addressid;}
			set {_addressid = value;}
		}
		/// <summary>
		/// property mapping for AddressLine
		/// </summary>
		public virtual string AddressLine
		{
			get {return _addressline;}
			set {_addressline = value;}
		}
		/// <summary>
		/// property mapping for Province
		/// </summary>
		public virtual string Province
		{
			get {return _province;}
			set {_province = value;}
		}
		/// <summary>
		/// property mapping for City
		/// </summary>
		public virtual string City
		{
			get {return _city;}
			set {_city = value;}
		}
		/// <summary>
		/// property mapping for ZipCode
		/// </summary>
		public virtual string ZipCode
		{
			get {return _zipcode;}
			set {_zipcode = value;}
		}

		#endregion
	}
}
