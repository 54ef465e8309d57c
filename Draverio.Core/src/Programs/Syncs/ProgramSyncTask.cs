/*
 * Holds the inputs of one program sync: the task kind, the old and new program types, the ladder,
 * command, SFC and POU objects, progress reporting, start and end actions, a net range limit and
 * an AI generation context. The kind and the device are fixed when the object is built; every
 * other value is set through plain read-write properties.
 */
using Draverio.Common.Programs.Ladders;
using System;

namespace Draverio.Core.Programs.Syncs
{
    public partial class ProgramSyncTask : Draverio.Common.Programs.Syncs.IProgramSyncTask, IDisposable
    {
        /// <summary>
        /// Taken from the currently open project when the task is built, so it is null if no
        /// project is loaded at that moment; Dev exposes it read-only.
        /// </summary>
        private Draverio.Common.Programs.Devices.IDevice dev;

        /// <summary>
        /// Fixed by the constructor and exposed read-only through E.
        /// </summary>
        private Draverio.Common.Programs.Syncs.Enum_IProgramSyncTask e;

        /// <summary>
        /// Nullable, so a task can leave the previous program type unset, while newprogtype holds
        /// its enum default until assigned.
        /// </summary>
        private Nullable<Enum_ProgramType> oldprogtype;
        private Enum_ProgramType newprogtype;
        private ILad lad;
        private ILadCmd cmd;
        private Draverio.Common.Programs.SFCs.ISfcCmd sfccmd;
        private Draverio.Common.Programs.CodeSys.IPouCmd poucmd;
        private Draverio.Common.Programs.SFCs.ISfcUnit sfcunit;

        private Draverio.Common.IProjectProgress progress;
        private Draverio.Common.Programs.Syncs.IProgramSyncAction startaction;
        private Draverio.Common.Programs.Syncs.IProgramSyncAction endaction;
        private NetRangeLimit netrange;
        private AIGeneContext aigen;

        public ProgramSyncTask(Draverio.Common.Programs.Syncs.Enum_IProgramSyncTask _e)
        {
            this.e = _e;
            this.dev = Common.App.MC.Pro?.Device;
        }

        /// <summary>
        /// Clears only lad, cmd and dev; the other references stay set, and a second call does
        /// nothing new.
        /// </summary>
        public void Dispose()
        {
            this.lad = null;
            this.cmd = null;
            this.dev = null;
        }

        public Common.Programs.Devices.IDevice Dev { get { return dev; } }
        public Common.Programs.Syncs.Enum_IProgramSyncTask E { get { return this.e; } }

        public Nullable<Enum_ProgramType> OldProgType { get { return oldprogtype; } set { this.oldprogtype = value; } }
        public Enum_ProgramType NewProgType { get { return newprogtype; } set { this.newprogtype = value; } }
        public ILad Lad { get { return lad; } set { this.lad = value; } }
        public ILadCmd Cmd { get { return cmd; } set { this.cmd = value; } }
        public Common.Programs.SFCs.ISfcCmd SfcCmd { get { return sfccmd; } set { this.sfccmd = value; } }
        public Common.Programs.CodeSys.IPouCmd PouCmd { get { return poucmd; } set { this.poucmd = value; } }
        public Common.Programs.SFCs.ISfcUnit SfcUnit { get { return sfcunit; } set { this.sfcunit = value; } }

        public Common.IProjectProgress Progress { get { return progress; } set { this.progress = value; } }
        public Common.Programs.Syncs.IProgramSyncAction StartAction { get { return startaction; } set { this.startaction = value; } }
        public Common.Programs.Syncs.IProgramSyncAction EndAction { get { return endaction; } set { this.endaction = value; } }
        public NetRangeLimit NetRange { get { return netrange; } set { this.netrange = value; } }
        public AIGeneContext AIGen { get { return aigen; } set { this.aigen = value; } }
    }
}
