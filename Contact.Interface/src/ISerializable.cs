/*
 * Saves to a named file and reads a list back from one.
 */
namespace Contact.Interface
{
	using System.Collections;

	public interface ISerializable
	{
		void Serialize(string FileName);
		IList DeSerialize(string FileName);
	}
}
