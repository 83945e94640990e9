/*
 * Values for IElement.Kind, with AUTO fixed at 0 and USER at 1.
 */
namespace GALRIRIX.ReportLib
{
	public enum ElementKind : int
	{
		AUTO=0,
		USER=1,
		DOCUMENT,
		BEGIN_END
	}            
}
