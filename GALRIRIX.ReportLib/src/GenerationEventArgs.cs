/*
 * Carries the step count for GenerationEventHandler progress events; it is read-only once
 * constructed.
 */
using System;

namespace GALRIRIX.ReportLib
{
	public class GenerationEventArgs : EventArgs
	{
		private int _count;
		
		public GenerationEventArgs(int count)
		{
			_count=count;
		}

		public int Count
		{
			get { return _count; }
		}
	}
}
