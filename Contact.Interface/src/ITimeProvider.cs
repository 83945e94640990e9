/*
 * Supplies the current time; implementations return real, fixed or stepping values.
 */
namespace Contact.Interface
{
  using System;

  public interface ITimeProvider
	{
		//Собственно время
		DateTime Now{ get;}
	}
}
