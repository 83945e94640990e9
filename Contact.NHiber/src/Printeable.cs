/*
 * Base for printable entities; both print operations currently throw NotImplementedException when
 * called.
 */
using System;
using Contact.Interface;

namespace Contact.NHiber
{
	/// <summary>
	/// Printeable
	/// </summary>
	[Serializable]
	internal class Printeable : IPrinteable 
	{
		public void PrintPreview()
		{
			throw new NotImplementedException("PrintPreview method not implemented yet");
		}

		public void Print()
		{
			throw new NotImplementedException("Print method not implemented yet");
		}
	}
}
