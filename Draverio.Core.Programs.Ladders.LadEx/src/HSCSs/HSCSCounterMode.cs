/*
 * Wraps an Enum_HSCSCounterMode value, fixed at construction and read back through E, so that
 * ToString gives that mode's resource text.
 */
namespace Draverio.Core.Programs.Ladders.LadExs.HSCSs
{
    /// <summary>
    /// 高速カウンタ_カウンタモード
    /// </summary>
    public class HSCSCounterMode
    {
        private Enum_HSCSCounterMode e;
        public HSCSCounterMode(Enum_HSCSCounterMode _e)
        {
            this.e = _e;
        }
        public Enum_HSCSCounterMode E
        {
            get { return this.e; }
        }

        public override string ToString()
        {
            switch (this.e)
            {
            case Enum_HSCSCounterMode.Absolute: return Draverio.Common.Properties.Resources.HSCS_CounterMode_Absolute;
            case Enum_HSCSCounterMode.Relative: return Draverio.Common.Properties.Resources.HSCS_CounterMode_Relative;
            // Values other than Absolute and Relative fall back to object's ToString, which
            // returns the type's full name.
            default: return base.ToString();
            }
        }
    }
}
