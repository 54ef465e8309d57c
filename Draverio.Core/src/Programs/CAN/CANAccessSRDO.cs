/*
 * Wraps an SRDO access enum value in a struct whose ToString returns the enum name; unlike its
 * siblings it has no Parse.
 */
using Draverio.Common.Programs.CAN;

namespace Draverio.Core.Programs.CAN
{
    public struct CANAccessSRDO : ICANAccessSRDO
    {
        public CANAccessSRDO(Enum_CANAccessSRDO _e)
        {
            this.e = _e;
        }

        private Enum_CANAccessSRDO e;

        public override string ToString()
        {
            return this.e.ToString();
        }

        public Enum_CANAccessSRDO E { get { return this.e; } }
    }
}
