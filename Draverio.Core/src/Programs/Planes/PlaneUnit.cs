/*
 * Wraps each unit enum value. List holds one instance per value in Enum.GetValues order, and both
 * ToString and Name give the enum name in lower case, so MM shows as mm.
 */
using Draverio.Common.Programs.Planes;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Draverio.Core.Programs.Planes
{
    public class PlaneUnit : IPlaneUnit
    {
        public static readonly List<IPlaneUnit> List = Enum.GetValues(typeof(Enum_IPlaneUnit)).Cast<Enum_IPlaneUnit>().Select(e => new PlaneUnit(e)).Cast<IPlaneUnit>().ToList();

        private Enum_IPlaneUnit e;

        public PlaneUnit(Enum_IPlaneUnit _e)
        {
            e = _e;
        }

        public override string ToString()
        {
            return e.ToString().ToLower();
        }

        public Enum_IPlaneUnit E { get { return e; } }
        public string Name { get { return e.ToString().ToLower(); } }
    }
}
