/*
 * Carries a wrapper reference together with a maximum size and a position, which default to 200
 * and 0.
 */
using GALRIRIX.Common;

namespace GALRIRIX.BLL.Interface
{
	public class QuerySpecificator
	{
		public IWrapper Wrapper;
		public int MaxSize;
		public int Position;
		/// <summary>
		/// default конструктор
		/// </summary>
		public QuerySpecificator()
		{
			this.Wrapper = null;
			this.MaxSize = 200;
			this.Position = 0;
		}
		/// <summary>
		/// стнадартный конструктор
		/// </summary>
		public QuerySpecificator(IWrapper w, int p, int m) {
			this.Wrapper  = w;
			this.MaxSize  = m;
			this.Position = p;
		}
		public void All() {
			this.MaxSize  = 0;
			this.Position = -1;
		}
		/// <summary>
		/// Built with position 0 and maximum size -1, the reverse of the pair All() sets; this one
		/// instance is shared by every caller.
		/// </summary>
		public static QuerySpecificator GetAll = new QuerySpecificator(null, 0, -1);
	}
}
