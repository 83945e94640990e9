/*
 * Envelope formats stored as byte values and usable in serialized objects.
 */
namespace Contact.Interface
{
	using System;

	[Serializable]
	public enum EnvelopeType: byte
	{
		C6		= 0,
		DL  	= 1,
		C5		= 2,
		C4		= 3,
		B4		= 4
	}
}
