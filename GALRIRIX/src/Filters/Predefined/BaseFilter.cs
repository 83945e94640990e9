/*
 * Base for predefined filter sets: subclasses fill m_All, exposed as All, and override Filters,
 * which otherwise returns null.
 */
using System.Collections;
using GALRIRIX.Filters.Interface;
namespace GALRIRIX.Filters.Predefined
{
	public class BaseFilter
	{
		protected NamedCustomDBFilter m_All = null;
		public BaseFilter()
		{
		}
		public NamedCustomDBFilter All 
		{
			get { return m_All; }
		}
		public virtual ICollection Filters
		{
			get { return null; }
		}
	}
}
