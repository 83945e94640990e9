/*
 * Base for the filter holders: subclasses fill the protected list with named filters, and
 * PredefinedFilters exposes that list to callers.
 */
using System.Collections;
using GALRIRIX.Common.DataMap;
using GALRIRIX.Filters.Interface;
using Contact.NHiber;

namespace Contact.NHiber.FO
{
	/// <summary>
	/// Summary description for BaseFO.
	/// </summary>
	public abstract class BaseFO
	{
		protected BaseFO()
		{
		}
		public virtual ArrayList PredefinedFilters 
		{
			get {return m_PredefinedFilters;}
		}
		protected ArrayList m_PredefinedFilters = new ArrayList();

		protected NamedCustomDBFilter AllFilter;
	}
}
