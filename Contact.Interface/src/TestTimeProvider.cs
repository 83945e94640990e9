/*
 * Returns a fixed start date plus one more day on each read of Now; Reset restarts the sequence.
 */
namespace Contact.Interface
{
	using System;

	public class TestTimeProvider : ITimeProvider
	{
		public int count = 0;

		public void Reset()
		{
			this.count = 0;
		}

		public System.DateTime Now
		{
			get
			{
				return System.DateTime.Parse("03.02.1976").AddDays(count++);
			}
		}
	}
}
