using System;
using GALRIRIX.Common.DataMap;
using Contact.Interface;
using Nullables;

namespace Contact.NHiber
{
	[Serializable]
		internal class Letter : Printeable, ILetter
	{
		public	virtual System.Guid LetterId
		{
			get{return _LetterId;}
			set{_LetterId = value;}
		}

		public	virtual bool NeedNotification
		{
			get{return _NeedNotification;}
			set{_NeedNotification = value;}
		}

		public	virtual IEconomicMember From
		{
			get{return _From;}
			set{_From=value;}
		}

		private	IEconomicMember _From;

		public	virtual int PostRegisterNumber
		{
			get{return _PostRegisterNumber;}
			set{_PostRegisterNumber = value;}
		}

		private int _PostRegisterNumber = 0;

		/// <summary>
		/// Reading an unset date gives DateTime.MinValue, and assigning DateTime.MinValue clears
		/// the stored date again, so MinValue works as the "not dispatched" marker in both
		/// directions.
		/// </summary>
		public	DateTime DateDispatched
		{
			get 
			{
				// A stored value equal to the DBNull-converted value counts as empty; any other
				// value is copied through its ticks into a plain DateTime.
				if(_DateDispatched != 
					(NullableDateTime)System.DBNull.Value)
				{
					return new DateTime(_DateDispatched.Value.Ticks);
				}
				else
				{
					return DateTime.MinValue;
				}			
			}
			set 
			{
				if(value==DateTime.MinValue)
					_DateDispatched=NullableDateTime.Default;
				else
					_DateDispatched = value;
			}
		}

		/// <summary>
		/// The mapped view of the same field; PostRegisterFO filters on this name through
		/// DateDispatchedNHiber.
		/// </summary>
		public	virtual NullableDateTime DateDispatchedNHiber
		{
			get{return _DateDispatched;}
			set{_DateDispatched = value;}
		}

		public	DateTime DateCanceled
		{
			get 
			{
				if(_DateCanceled != 
					(NullableDateTime)System.DBNull.Value)
				{
					return new DateTime(_DateCanceled.Value.Ticks);
				}
				else
				{
					return DateTime.MinValue;
				}			
			}
			set 
			{
				if(value==DateTime.MinValue)
					_DateCanceled=NullableDateTime.Default;
				else
					_DateCanceled = value;
			}
		}

		public	virtual NullableDateTime DateCanceledNHiber
		{
			get{return _DateCanceled;}
			set{_DateCanceled = value;}
		}

		public	virtual IAddress Address
		{
			get{return _Address;}
			set{_Address=value;}
		}

		private	IAddress _Address;

		public	DateTime DateCreated
		{
			get 
			{
				if(_DateCreated != 
					(NullableDateTime)System.DBNull.Value)
				{
					return new DateTime(_DateCreated.Value.Ticks);
				}
				else
				{
					return DateTime.MinValue;
				}			
			}
			set 
			{
				if(value==DateTime.MinValue)
					_DateCreated=NullableDateTime.Default;
				else
					_DateCreated = value;
			}
		}

		public	virtual NullableDateTime DateCreatedNHiber
		{
			get{return _DateCreated;}
			set{_DateCreated = value;}
		}

		public	virtual bool DeliveryIsCanceled
		{
			get{return _DeliveryIsCanceled;}
			set{_DeliveryIsCanceled=value;}
		}

		public	virtual DateTime DatePrinted
		{
			get 
			{
				if(_DatePrinted != 
					(NullableDateTime)System.DBNull.Value)
				{
					return new DateTime(_DatePrinted.Value.Ticks);
				}
				else
				{
					return DateTime.MinValue;
				}			
			}
			set 
			{
				if(value==DateTime.MinValue)
					_DatePrinted=NullableDateTime.Default;
				else
					_DatePrinted = value;
			}
		}

		public	virtual NullableDateTime DatePrintedNHiber
		{
			get{return _DatePrinted;}
			set{_DatePrinted = value;}
		}

		public	virtual string NameTo
		{
			get{return _NameTo;}
			set{_NameTo = value;}
		}

		public virtual NullableDateTime DateConfirmationNHiber
		{
			get{return _DateConfirmation;}
			set{_DateConfirmation=value;}
		}


		public	DateTime DateConfirmation
		{
			get 
			{
				if(_DateConfirmation != 
					(NullableDateTime)System.DBNull.Value)
				{
					return new DateTime(_DateConfirmation.Value.Ticks);
				}
				else
				{
					return DateTime.MinValue;
				}			
			}
			set 
			{
				if(value==DateTime.MinValue)
					_DateConfirmation=NullableDateTime.Default;
				else
					_DateConfirmation = value;
			}
		}

		public	virtual NullableDateTime DatePublicationNHiber
		{
			get{return _DatePublication;}
			set{_DatePublication = value;}
		}

		public	DateTime DatePublication
		{
			get 
			{
				if(_DatePublication != 
					(NullableDateTime)System.DBNull.Value)
				{
					return new DateTime(_DatePublication.Value.Ticks);
				}
				else
				{
					return DateTime.MinValue;
				}			
			}
			set 
			{
				if(value==DateTime.MinValue)
					_DatePublication=NullableDateTime.Default;
				else
					_DatePublication = value;
			}
		}

		public	virtual IEconomicMember To
		{
			get{return _To;}
			set{_To = value;}
		}


		public	virtual string Note
		{
			get{return _Note;}
			set{_Note = value;}
		}

		public	virtual IPostRegister PostRegister
		{
			get{return _PostRegister;}
			set{_PostRegister = value;}
		}

		public	virtual IDistribution Distribution
		{
			get{return _Distribution;}
			set{_Distribution = value;}
		}

		public	virtual string Number
		{
			get{return _Number;}
			set{_Number = value;}
		}

		private	System.Guid _LetterId;
		private	IEconomicMember _To;
		private string _NameTo;
		private	string _Note;

		private bool _NeedNotification;


		/// <summary>
		/// Public so that Home.AddLetter can overwrite the creation date set by the constructor.
		/// </summary>
		public 	NullableDateTime _DateCreated;
		private NullableDateTime _DatePublication;
		private	NullableDateTime _DatePrinted;
		private	NullableDateTime _DateDispatched;
		private	NullableDateTime _DateConfirmation;
		private	NullableDateTime _DateCanceled;
		private	bool _DeliveryIsCanceled;

		private	IPostRegister _PostRegister;
		private	IDistribution _Distribution;
		private	string _Number;

		public	void SetPublicated(DateTime date_publicated)
		{
			_DatePublication = date_publicated;
		}

		public	void SetUnPublicated()
		{
			_DatePublication=NullableDateTime.Default;
		}

		public	void SetPrinted(DateTime date_printed)
		{
			_DatePrinted = date_printed;
		}

		public	void SetUnPrinted()
		{
			_DatePrinted=NullableDateTime.Default;
		}

		public	void Dispatch(DateTime date_dispatched)
		{
			_DateDispatched = date_dispatched;
		}

		public	void SetUnDispatched()
		{
			_DateDispatched=NullableDateTime.Default;
		}

		public void Confirm(DateTime date_confirmed)
		{
			_DateConfirmation=date_confirmed;
		}

		public	void UnConfirm()
		{
			_DateConfirmation=NullableDateTime.Default;
		}

		/// <summary>
		/// Records the date and raises the DeliveryIsCanceled flag together; Home.LettersToPack
		/// filters on that flag, not on the date.
		/// </summary>
		public	void Canceled(DateTime date_canceled)
		{
			_DateCanceled = date_canceled;
			_DeliveryIsCanceled = true;
		}

		/// <summary>
		/// Clears the date and the flag together, so the letter can again qualify for packing if it
		/// has no register.
		/// </summary>
		public	void UnCanceled()
		{
			_DateCanceled=NullableDateTime.Default;
			_DeliveryIsCanceled = false;
		}

		/// <summary>
		/// A new letter gets today's date by the system clock, an empty Address, an empty number,
		/// no lifecycle dates, and no notification or cancellation.
		/// </summary>
		public	Letter()
		{
			_Address = new Address();

			_NeedNotification=false;
			_DateCreated=System.DateTime.Now.Date;
			
			_DatePublication=NullableDateTime.Default;
			
			_DatePrinted=NullableDateTime.Default;
			
			_DateDispatched=NullableDateTime.Default;
			
			_DateConfirmation=NullableDateTime.Default;
			
			_DateCanceled=NullableDateTime.Default;
			
			_DeliveryIsCanceled=false;
			_Number="";
		}
	}
}
