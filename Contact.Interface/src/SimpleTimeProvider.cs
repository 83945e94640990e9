/*
 * Reports the real local clock through DateTime.Now on every read.
 */
namespace Contact.Interface
{
	public class SimpleTimeProvider: ITimeProvider
	{
		public System.DateTime Now
		{
			get
			{
				return System.DateTime.Now;
			}
		}
	}
}
