/*
 * Gathers the watched error items of a project into one flat, indexable list. The constructor
 * builds the fixed groups: a SystemError, a HardwareError, a PIDError and sixteen ExpansionError
 * slots numbered 0 to 15. Initialize then clears Items and copies the groups' items into it in a
 * set order, so a position in this list depends on that order and on how many items each group
 * holds. Count and the indexer read that list, which stays empty until Initialize runs.
 */
using Draverio.Common;
using Draverio.Common.Collection;
using Draverio.Common.Programs.Errors;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Draverio.Core.Programs.Errors
{
    /**
     * Implementationクラス。
     * */
    public class ErrorWatchSystem : IErrorWatchSystem, IQList<IErrorWatchItem>
    {
        private Project parent;
        /// <summary>
        /// Flat list in Initialize order; index 0 is the system check item and index 1 the PID
        /// check item.
        /// </summary>
        private List<ErrorWatchItem> items;
        private SystemError systemerror;
        private HardwareError hardwareerror;
        private PIDError piderror;
        private List<ExpansionError> expansionerrors;

        public ErrorWatchSystem(Project _parent)
        {
            this.parent = _parent;
            this.items = new List<ErrorWatchItem>();
            this.systemerror = new SystemError(this);
            this.hardwareerror = new HardwareError(this);
            this.piderror = new PIDError(this);
            this.expansionerrors = new List<ExpansionError>();
            // Sixteen slots with ids 0 to 15 in ascending order; Initialize walks them in this
            // order.
            for (int i = 0; i < 16; i++)
                this.expansionerrors.Add(new ExpansionError(this, i));
        }
        public Project Parent
        {
            get
            {
                return this.parent;
            }
        }

        // --- --- --- インターフェースの実装

        IProject IErrorWatchSystem.Parent
        {
            get
            {
                return this.parent;
            }
        }

        public IList<ErrorWatchItem> Items
        {
            get
            {
                return this.items;
            }
        }

        public SystemError SystemError
        {
            get
            {
                return this.systemerror;
            }
        }

        ISystemError IErrorWatchSystem.SystemError
        {
            get
            {
                return this.systemerror;
            }
        }

        public HardwareError HardwareError
        {
            get
            {
                return this.hardwareerror;
            }
        }

        IHardwareError IErrorWatchSystem.HardwareError
        {
            get
            {
                return this.hardwareerror;
            }
        }

        public PIDError PIDError
        {
            get
            {
                return this.piderror;
            }
        }

        IPIDError IErrorWatchSystem.PIDError
        {
            get
            {
                return this.piderror;
            }
        }

        public List<ExpansionError> ExpansionErrors
        {
            get
            {
                return this.expansionerrors;
            }
        }

        IEnumerable<IExpansionError> IErrorWatchSystem.ExpansionErrors
        {
            get
            {
                return this.expansionerrors;
            }
        }

        public int Count
        {
            get
            {
                return this.items.Count();
            }
        }

        public IErrorWatchItem this[int id]
        {
            get
            {
                // Out-of-range ids, negatives included, return null rather than throwing.
                if (id < 0 || id >= this.Count)
                    return null;
                else
                    return this.items[id];
            }
        }

        // --- --- ---

        private void Initialize()
        {
            // Clearing first keeps repeated calls from duplicating entries.
            this.items.Clear();
            this.items.Add(this.systemerror.ErrorCheck);
            this.items.Add(this.piderror.ErrorCheck);
            // Six SystemErrorMessage items come next, then whatever HardwareError.Errors holds at
            // this moment (its list starts empty), then the eight PID loop items.
            foreach (var i in this.systemerror.Errors)
                this.items.Add(i);
            foreach (var i in this.hardwareerror.Errors)
                this.items.Add(i);
            foreach (var i in this.piderror.Items)
                this.items.Add(i);
            // Six items per slot, in config, comm, CPU, type, read, write order; 16 slots add 96,
            // so with the two check items, six system and eight PID items the list holds 112 plus
            // the hardware count.
            foreach (ExpansionError i in this.expansionerrors)
            {
                this.items.Add(i.ConfigError);
                this.items.Add(i.CommError);
                this.items.Add(i.CpuError);
                this.items.Add(i.TypeError);
                this.items.Add(i.ReadError);
                this.items.Add(i.WriteError);
            }
        }
    }
}
