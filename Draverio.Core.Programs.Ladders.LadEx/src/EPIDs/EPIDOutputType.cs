/*
 * Wraps an Enum_EPIDOutputType (Y, D or M) and takes its address range from the device of the
 * currently open project. Each range property calls GetBaseType. GetBaseType reads
 * App.MC.Pro?.Device and returns the first value base type in the device's Vals whose E has the
 * same name as this output type. With no project, no device, no Vals or no match it returns null,
 * so Mininum, Maxinum, NumberBase and NumberLess need a loaded device with a matching base type.
 */
using Draverio.Common;
using Draverio.Common.Programs.Devices;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.Values;
using System.Collections.Generic;
using System.Linq;

namespace Draverio.Core.Programs.Ladders.LadExs.EPIDs
{
    public class EPIDOutputType
    {
        private Enum_EPIDOutputType e;

        public EPIDOutputType(Enum_EPIDOutputType _e)
        {
            this.e = _e;
        }

        public override string ToString()
        {
            switch (e)
            {
                case Enum_EPIDOutputType.Y: return Draverio.Common.Properties.Resources.EPID_OutputType_Y;
                case Enum_EPIDOutputType.D: return Draverio.Common.Properties.Resources.EPID_OutputType_D;
                case Enum_EPIDOutputType.M: return Draverio.Common.Properties.Resources.EPID_OutputType_M;
                default: return base.ToString();
            }
        }

        public Enum_EPIDOutputType E { get { return e; } }
        public int Mininum { get { return GetBaseType().Start; } }
        /// <summary>
        /// D outputs use the base type's EEnd as the upper bound, while Y and M use End.
        /// </summary>
        public int Maxinum { get { return e == Enum_EPIDOutputType.D ? GetBaseType().EEnd : GetBaseType().End; } }
        public int NumberBase { get { return GetBaseType().NBase; } }
        public int NumberLess { get { return GetBaseType().NLess; } }
        /// <summary>
        /// M and Y count as triggers; D does not.
        /// </summary>
        public bool IsTrigger { get { return e == Enum_EPIDOutputType.M || e == Enum_EPIDOutputType.Y; } }

        public IDevice GetCurrentDevice()
        {
            return App.MC.Pro?.Device;
        }

        public IValBaseType GetBaseType()
        {
            IDevice dv = GetCurrentDevice();
            if (dv == null)
                return null;

            IEnumerable<IValBaseType> vals = dv.Vals;
            if (vals == null)
                return null;

            // Any enum value not listed matches nothing, so FirstOrDefault yields null.
            return vals.FirstOrDefault(v =>
            {
                switch (e)
                {
                    case Enum_EPIDOutputType.D: return v.E == Enum_IValBaseType.D;
                    case Enum_EPIDOutputType.Y: return v.E == Enum_IValBaseType.Y;
                    case Enum_EPIDOutputType.M: return v.E == Enum_IValBaseType.M;
                    default: return false;
                }
            });
        }
    }
}
