using System.Collections;

namespace Contact.NHiber
{
	/// <summary>
	/// Compose many IEnumerables to single IEnumerable
	/// </summary>
    class EnumerableComposition : IEnumerable
    {
        protected IEnumerable[] _e;

		/// <summary>
		/// переносит все IEnumerable в один
		/// </summary>
		/// <param name="e">массив перечислителей</param>
        public EnumerableComposition(IEnumerable[] e)
        {
            _e = e;
        }

		/// <summary>
		/// переносит все IEnumerable в один
		/// </summary>
		/// <param name="e1">первый перечислитель</param>
		/// <param name="e2">второй перечислитель</param>
        public EnumerableComposition(IEnumerable e1, IEnumerable e2)
        {
            _e = new IEnumerable[] { e1, e2 };
        }

		/// <summary>
		/// переносит все IEnumerable в один
		/// </summary>
		/// <param name="e1">первый перечислитель</param>
		/// <param name="e2">второй перечислитель</param>
		/// <param name="e3">третий перечислитель</param>
        public EnumerableComposition(IEnumerable e1, IEnumerable e2, IEnumerable e3)
        {
            _e = new IEnumerable[] { e1, e2, e3 };
        }

		/// <summary>
		/// возвращает IEnumerator
		/// </summary>
		/// <returns>IEnumerator</returns>
        public IEnumerator GetEnumerator()
        {
            IEnumerator[] e = new IEnumerator[_e.Length];
            int k = 0;
            foreach (IEnumerable ee in _e)
                e[k++] = ee.GetEnumerator();
            return new EnumeratorComposition(e);
        }
    }
}
