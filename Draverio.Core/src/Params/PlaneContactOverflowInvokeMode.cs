/*
 * Wraps one overflow-handling mode value and exposes the three available modes as a shared static
 * list. Plane contact items use that list as their choices and, when loading, search it by the
 * enum's integer value.
 */
using Draverio.Common.Collection;
using Draverio.Common.Params;
using Draverio.Common.Properties;
using System.Collections.Generic;
using System.Windows;

namespace Draverio.Core.Params
{
    public class PlaneContactOverflowInvokeMode : IPlaneContactOverflowInvokeMode
    {
        // Fields
        private Enum_PlaneContactOverflowInvokeMode e;

        // Operation
        public PlaneContactOverflowInvokeMode(Enum_PlaneContactOverflowInvokeMode _e)
        {
            this.e = _e;
        }
        public override string ToString()
        {
            // Known modes map to localized resource text; any other value falls back to object's
            // ToString, which returns the type name.
            switch(this.e)
            {
            case Enum_PlaneContactOverflowInvokeMode.SlowlyStop:
                return Resources.PlaneContactOverflowInvokeMode_SlowlyStop;
            case Enum_PlaneContactOverflowInvokeMode.SharplyStop:
                return Resources.PlaneContactOverflowInvokeMode_SharplyStop;
            case Enum_PlaneContactOverflowInvokeMode.NoneInvoke:
                return Resources.PlaneContactOverflowInvokeMode_NoneInvoke;
            default:
                return base.ToString();
            }
        }

        // Properties
        public Enum_PlaneContactOverflowInvokeMode E => this.e;
        /// <summary>
        /// The order here sets the default, because new items take the first entry, SlowlyStop.
        /// </summary>
        public static readonly List<PlaneContactOverflowInvokeMode> List = new List<PlaneContactOverflowInvokeMode>()
        {
            new PlaneContactOverflowInvokeMode(Enum_PlaneContactOverflowInvokeMode.SlowlyStop),
            new PlaneContactOverflowInvokeMode(Enum_PlaneContactOverflowInvokeMode.SharplyStop),
            new PlaneContactOverflowInvokeMode(Enum_PlaneContactOverflowInvokeMode.NoneInvoke),
        };
    }
}
