using System.Collections;

namespace Contact.NHiber
{
	/// <summary>
	/// Сводит в единый список энумераторы 
	/// </summary>
	class EnumeratorComposition : IEnumerator
    {
        protected IEnumerator[] _e;
        protected IEnumerator _cur_e;
        protected int _cur_i;

		/// <summary>
		/// переносит все IEnumerator в один, последовательно
		/// </summary>
		/// <param name="e">массив перечислителей</param>
        public EnumeratorComposition(IEnumerator[] e)
        {
            _e = e;
            init();
        }

		/// <summary>
		/// переносит все IEnumerator в один, последовательно
		/// </summary>
		/// <param name="e1">массив перечислителей</param>
		/// <param name="e2">массив перечислителей</param>
        public EnumeratorComposition(IEnumerator e1, IEnumerator e2)
        {
            _e = new IEnumerator[] { e1, e2 };
            init();
        }

        private void init()
        {
            if (_e.Length == 0)
            {
                _cur_e = null;
                return;
            }
            _cur_i = 0;
            _cur_e = _e[0];
        }

        protected object _Current;
		/// <summary>
		/// возвращает текущий ещё тип object
		/// </summary>
        public object Current
        {
            get
            {
                return _Current;
            }
        }

		/// <summary>
		/// сбрасывает список
		/// </summary>
        public void Reset()
        {
            foreach (IEnumerator e in _e)
                e.Reset();
            init();
        }

		/// <summary>
		/// перемещается далее
		/// </summary>
		/// <returns>возвращает истину, если есть ещё следующие</returns>
        public bool MoveNext()
        {
            while (_cur_e != null)
            {
                if (_cur_e.MoveNext())
                {
                    _Current = _cur_e.Current;
                    return true;
                }
                _cur_e = null;
                if (_cur_i == _e.Length - 1)
                    return false;
                _cur_e = _e[++_cur_i];
            }
            return false;
        }
    }
}
