/*
 * Objects that can be sent to print or shown as a print preview.
 */
namespace Contact.Interface
{
	public interface IPrinteable
	{
		void Print();
		void PrintPreview();
	}
}
