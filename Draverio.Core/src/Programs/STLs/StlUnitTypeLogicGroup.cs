/*
 * Pairs one ladder unit type with STL unit types stored by logic enum value, growing the list on
 * write and reading null outside it.
 */
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.STLs;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Draverio.Core.Programs.STLs
{
    public class StlUnitTypeLogicGroup
    {
        private ILadUnitType from;
        private List<IStlUnitType> tos;

        public StlUnitTypeLogicGroup(ILadUnitType _from)
        {
            from = _from;
            tos = new List<IStlUnitType>();
        }

        public ILadUnitType From { get { return from; } }
        public IList<IStlUnitType> Tos { get { return tos; } }

        public IStlUnitType this[Enum_StlLogicType logic]
        {
            get
            {
                // Reads outside the list give null; with three entries, logic value 3 returns
                // null.
                if ((long)logic < 0 || (long)logic >= tos.Count())
                {
                    return null;
                }
                return tos[(int)logic];
            }
            set
            {
                // Pads with nulls, so setting value 4 on an empty list leaves slots 0 to 3 null.
                while (tos.Count() <= (int)logic)
                {
                    tos.Add(null);
                }
                tos[(int)logic] = value;
            }
        }
    }
}
