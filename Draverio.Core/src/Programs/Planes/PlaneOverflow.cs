/*
 * Wraps each overflow enum value in an object with a localized display name. List holds one
 * instance per enum value, built once when the class is first used, and PlaneSystem offers it as
 * OverflowList.
 */
using Draverio.Common.Programs.Planes;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Draverio.Core.Programs.Planes
{
    public class PlaneOverflow : IPlaneOverflow
    {
        public static readonly List<IPlaneOverflow> List = Enum.GetValues(typeof(Enum_IPlaneOverflow)).Cast<Enum_IPlaneOverflow>().Select(e => new PlaneOverflow(e)).Cast<IPlaneOverflow>().ToList();

        private Enum_IPlaneOverflow e;

        public PlaneOverflow(Enum_IPlaneOverflow _e)
        {
            e = _e;
        }

        public override string ToString()
        {
            switch (e)
            {
                case Enum_IPlaneOverflow.None:
                    return Draverio.Common.Properties.Resources.PlaneOverflow_None;
                case Enum_IPlaneOverflow.Stop:
                    return Draverio.Common.Properties.Resources.PlaneOverflow_Stop;
                // A value without its own resource string falls back to the object's default text,
                // which is the type name.
                default:
                    return base.ToString();
            }
        }

        public Enum_IPlaneOverflow E { get { return e; } }
    }
}
