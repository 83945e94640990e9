/*
 * Ties one NHibernate transaction to its session: the constructor begins it, and Commit or
 * Rollback ends it and closes the session. On failure the exception goes to
 * DeleteException.SafeProcess, which throws, wrapping recognised foreign-key failures in a
 * DeleteException.
 */
using System;
using NHibernate;
using Contact.Interface;

namespace Contact.NHiber
{
	/// <summary>
	/// Def trabsaction
	/// </summary>
	class Transaction : Contact.Interface.ITransaction
	{
		private NHibernate.ITransaction _transaction = null;
		internal ISession _session = null;

		public Transaction(ISession session)
		{
			_session = session;
			_transaction = _session.BeginTransaction();
		}

		#region ITransaction Members

		public void Commit()
		{
			try
			{
				_transaction.Commit();
				_transaction = null;
				_session.Close();
				_session = null;
			}
			catch(Exception ex)
			{
				DeleteException.SafeProcess(ex);
			}
		}

		public void Rollback()
		{
			try
			{
				_transaction.Rollback();
				_transaction = null;
				_session.Close();
				_session = null;
			}
			catch( Exception ex )
			{
				if (_session != null) { _session.Dispose(); _session = null; }
				DeleteException.SafeProcess(ex);
			}
		}

		#endregion
	}
}
