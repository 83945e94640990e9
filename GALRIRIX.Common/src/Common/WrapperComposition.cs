/*
 * Chains two IWrapper instances so an object passes through the first and then the second.
 * SafeCreate builds such a chain, returning the non-null side alone, or null when both are null.
 */
namespace GALRIRIX.Common
{
    /// <summary>
    /// Облегчает компоновку напльзователем IWrapper
    /// </summary>
    public class WrapperComposition : IWrapper
    {
        public IWrapper w1;
        public IWrapper w2;

        public WrapperComposition(IWrapper w1, IWrapper w2)
        {
            this.w1 = w1;
            this.w2 = w2;
        }

        public object Wrap(object o)
        {
            // Order matters: w1 wraps first and its result is handed to w2.
            return w2.Wrap(w1.Wrap(o));
        }

        static public IWrapper SafeCreate(IWrapper w1, IWrapper w2)
        {
            if (w1 != null)
            {
                if (w2 != null)
                    return new WrapperComposition(w1, w2);
                else
                    return w1;
            }
            else
                return w2;

        }
    }
}
