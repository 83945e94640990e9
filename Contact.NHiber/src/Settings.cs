/*
 * Holds one settings record that NHibernate maps: its identifier, a letter-number string, two
 * integer options and a byte array of saved filters. It is created through Home.AddSettings and
 * read back through Home.Settings. No property validates or changes the value it is given.
 */
using System;
using GALRIRIX.Common.DataMap;
using Contact.Interface;

namespace Contact.NHiber
{
	/// <summary>
	/// Summary description for Settings.
	/// </summary>
	[Serializable]
	internal class Settings : ISettings
	{
		private System.Guid _settid;



		public Settings()
		{
		
		}
	
		#region ISettings Members

		public virtual System.Guid SettId
		{
			get
			{
				return _settid;
			}
			set
			{
				_settid = value;
			}
		}

		public string LetterNumber
		{
			get
			{
				return _LetterNumber;
			}
			set
			{
				_LetterNumber = value;
			}
		}

		public int FormRegister
		{
			get
			{
				return _FormRegister;
			}
			set
			{
				_FormRegister=value;
			}
		}

		public int CountLetterReg
		{
			get
			{
				return _CountLetterReg;
			}
			set
			{
				_CountLetterReg = value;
			}
		}

		public byte[] Filters
		{
			get
			{
				return _Filters;
			}
			set
			{
				_Filters = value;
			}
		}
		private string _LetterNumber;
		private int _FormRegister;
		private int _CountLetterReg;
		private byte[] _Filters;

		#endregion
	}
}
