/*
 * Declares one method taking any object and returning an object.
 */
namespace GALRIRIX.Common
{
	public interface IWrapper
	{
		object Wrap(object o);
	}
}
