/*
 * Time source that always reports the instant given to its constructor, so time-based code repeats
 * exactly.
 */
namespace Contact.Interface
{
	using System;

	public class FixedTimeProvider: ITimeProvider
	{
		private DateTime time;
		public FixedTimeProvider(DateTime t)
		{
			this.time = t;
		}

		public DateTime Now
		{
			get
			{
				return time;
			}
		}
	}
}
