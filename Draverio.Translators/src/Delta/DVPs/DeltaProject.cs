using System.Collections.Generic;
using System.Linq;

namespace Draverio.Translators.Delta.DVPs
{
    /// <summary>
    /// A decoded program: its routines and the device whose ranges remap its operands.
    /// </summary>
    public class DeltaProject
    {
        private List<DeltaRoutine> routines = new List<DeltaRoutine>();

        /// <summary>
        /// The file names no device, so the first DVP model of the catalogue is taken.
        /// </summary>
        public DeltaDevice Device { get; set; } = DeltaDevice.List.First(d => d.Name.StartsWith("DVP"));

        public IList<DeltaRoutine> Routines { get { return routines; } }
    }

    /// <summary>
    /// A main program, subroutine (ID from its P label) or interrupt (ID from its I label).
    /// </summary>
    public class DeltaRoutine
    {
        private List<DeltaNetwork> networks = new List<DeltaNetwork>();

        public Enum_DeltaRoutine E { get; set; }
        public int ID { get; set; }
        public IList<DeltaNetwork> Networks { get { return networks; } }
    }

    /// <summary>
    /// An instruction-list network.
    /// </summary>
    public class DeltaNetwork
    {
        private List<DeltaUnit> units = new List<DeltaUnit>();

        public IList<DeltaUnit> Units { get { return units; } }
    }
}
