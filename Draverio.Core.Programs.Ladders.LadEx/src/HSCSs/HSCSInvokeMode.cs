/*
 * Wraps an Enum_HSCSInvokeMode value, fixed at construction and read back through E, so that
 * ToString gives the resource text for Single or Cycle invocation.
 */
using System;
using Draverio.Common.Programs.Ladders;

namespace Draverio.Core.Programs.Ladders.LadExs.HSCSs
{
    /// <summary>
    /// 高速カウンタ 呼び出しモード
    /// </summary>
    public class HSCSInvokeMode
    {
        private Enum_HSCSInvokeMode e;
        public HSCSInvokeMode(Enum_HSCSInvokeMode _e)
        {
            this.e = _e;
        }
        public Enum_HSCSInvokeMode E
        {
            get { return this.e; }
        }

        public override string ToString()
        {
            switch (this.e)
            {
            case Enum_HSCSInvokeMode.Single: return Draverio.Common.Properties.Resources.HSCS_InvokeMode_Single;
            case Enum_HSCSInvokeMode.Cycle: return Draverio.Common.Properties.Resources.HSCS_InvokeMode_Cycle;
            // Any other enum value falls back to object's ToString, which returns the type's full
            // name instead of a mode label.
            default: return base.ToString();
            }
        }
    }
}
