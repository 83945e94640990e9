/*
 * A unit of work, ended by Commit to keep its changes or Rollback to discard them.
 */
namespace Contact.Interface
{
	public interface ITransaction
	{
		void Commit();
		void Rollback();
	}
}
