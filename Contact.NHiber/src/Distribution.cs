using System;
using System.Collections;

using Nullables;
using Contact.Interface;

namespace Contact.NHiber
{
	/// <summary>
	/// Summary description for Distribution.
	/// </summary>
	[Serializable]
	class Distribution : IDistribution
	{
		private System.Guid _distributionid;
		private string _name;
		private IEconomicMember _sender;
		private IEnvelope _envelope;
		private NullableDateTime _DatePublication;
		private IList _letters;
		private string _note;

		public Distribution()
		{
			_letters = new ArrayList();
			_DatePublication = NullableDateTime.Default;
		}

		/// <summary>
		/// property mapping for DistributionId
		/// </summary>
		public virtual System.Guid DistributionId
		{
			get {return _distributionid;}
			set {_distributionid = value;}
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
		/// property mapping for Sender
		/// </summary>
		public virtual IEconomicMember Sender
		{
			get {return _sender;}
			set {_sender = value;}
		}
		/// <summary>
		/// property mapping for Envelope
		/// </summary>
		public virtual IEnvelope Envelope
		{
			get {return _envelope;}
			set {_envelope = value;}
		}
		/// <summary>
		/// property mapping for Letters
		/// </summary>
		public virtual IList Letters
		{
			get {return _letters;}
			set {_letters = value;}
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
		/// property mapping for DatePublication
		/// </summary>
		public virtual NullableDateTime DatePublicationNHiber
		{
			get {return _DatePublication;}
			set {_DatePublication = value;}
		}

		#region IDistribution Members

		/// <summary>
		/// property mapping for DatePublication
		/// </summary>
		public System.DateTime DatePublication
		{
			get
			{
				if ( _DatePublication != (NullableDateTime)(System.DBNull)null )
					return new System.DateTime( _DatePublication.Value.Ticks );
				return System.DateTime.MinValue;
			}
		}

		public void SetPublicated(System.DateTime date_publicated)
		{
			_DatePublication = date_publicated;
			foreach (ILetter l in _letters) l.SetPublicated(date_publicated);
		}

		public void SetUnPublicated()
		{
			_DatePublication = NullableDateTime.Default;
			foreach (ILetter l in _letters) l.SetUnPublicated();
		}

		#endregion
	}
}
