/*
 * Collects the ladder value references that are not constant and have a shown name, and tracks how
 * strongly each address of the current device's base types is occupied. ResetOccupied builds one
 * occupancy table per device base type, plus a combined view over all of them. Visit needs those
 * tables in place, because it only records occupancy for base types that already have a table.
 * Clear empties the item list and rebuilds the tables. Export writes the items to a CSV file on a
 * background task while a progress object counts the rows.
 */
namespace Draverio.Core.Programs.Values
{
    using System;
    using System.Linq;

    using System.Collections.Generic;

    using System.Threading.Tasks;

    using System.ComponentModel;

    using Draverio.Common;
    using Draverio.Common.Collection;
    using Draverio.Common.IO;
    using Draverio.Common.Programs.Values;
    using Draverio.Common.Programs.Devices;

    using Draverio.Core.Programs.Ladders;
    using Draverio.Core.Progresses;

    using Draverio.Common.Properties;

    public class Interaction : IInteraction
    {
        private Project parent;
        private List<InteractionItem> items;
        /// <summary>
        /// Stays null until ResetOccupied runs with a device present, so GetOccupiedAll returns
        /// null before then.
        /// </summary>
        private InteractionOccupiedAll occupiedall;
        private Dictionary<Enum_IValBaseType, InteractionOccupied> occupieds;
        /// <summary>
        /// Starts true at construction; going through the property setter also raises
        /// PropertyChanged.
        /// </summary>
        private bool waitcompile;

        public Interaction(Project _parent)
        {
            this.parent = _parent;
            this.items = new List<InteractionItem>();
            this.occupieds = new Dictionary<Enum_IValBaseType, InteractionOccupied>();
            this.waitcompile = true;
        }

        /// <summary>
        /// The collections are set to null here, so the object cannot be used after Dispose.
        /// </summary>
        public void Dispose()
        {
            this.items?.Dispose();
            this.items?.Clear();
            this.occupiedall?.Dispose();
            this.occupieds?.Values?.Dispose();
            this.occupieds?.Clear();
            this.items = null;
            this.occupiedall = null;
            this.occupieds = null;
        }

        public Project Parent => this.parent;
        IProject IInteraction.Parent => this.Parent;
        public bool WaitCompile { get => this.waitcompile; set => this._SetWaitCompile(value); }

        public int Count => this.items.Count();
        /// <summary>
        /// Out-of-range ids return null instead of throwing; with three items, ids -1 and 3 both
        /// give null.
        /// </summary>
        public IInteractionItem this[int id] => id < 0 || id >= this.Count ? null : this.items[id];

        protected void _SetWaitCompile(bool value)
        {
            this.waitcompile = value;
            this.IvProp(nameof(this.WaitCompile));
        }

        public IInteractionOccupied GetOccupiedAll() => this.occupiedall;

        /// <summary>
        /// A null type is looked up under the NULL key. A type with no table for the current device
        /// gives null.
        /// </summary>
        public IInteractionOccupied GetOccupied(IValBaseType valtype)
        {
            var key = Enum_IValBaseType.NULL;
            var occupied = (InteractionOccupied)null;
            if (valtype != null) key = valtype.E;
            this.occupieds.TryGetValue(key, out occupied);
            return occupied;
        }

        public void ResetOccupied()
        {
            var device = this.parent.Device;
            // With no device, the existing tables and the combined view are left unchanged.
            if (device == null) return;
            this.occupieds.Clear();
            foreach (var valtype in device.Vals)
            {
                // Dictionary.Add throws if device.Vals holds two base types with the same E.
                this.occupieds.Add(valtype.E, new InteractionOccupied(valtype));
            }
            // The combined view is rebuilt over the new tables and replaces the old one.
            this.occupiedall = new InteractionOccupiedAll(this.occupieds.Values);
        }

        /// <summary>
        /// Without a device, ResetOccupied returns early, so only the items are cleared and the old
        /// occupancy is kept.
        /// </summary>
        public void Clear()
        {
            this.items.Clear();
            this.ResetOccupied();
        }

        /// <summary>
        /// Adds an item for a value that sits under three levels of parents, is not constant and
        /// has a Store with a non-empty ShowName. It then raises the occupancy at the value's
        /// address.
        /// </summary>
        public void Visit(Ladders.LadVal ladval)
        {
            if (ladval?.Parent?.Parent?.Parent == null) return;
            if (ladval.IsConst) return;
            if (ladval.Store == null) return;
            if (string.IsNullOrEmpty(ladval.Store.ShowName)) return;
            var ii = new InteractionItem(ladval);
            var occupied = (InteractionOccupied)null;
            // The item is added before the table lookup, so a value whose base type has no table
            // still appears in the list.
            this.items.Add(ii);
            if (ladval.Store?.Bas != null)
            {
                if (this.occupieds.TryGetValue(ladval.Store.Bas.E, out occupied))
                {
                    var idx = ladval.Store.Idx;
                    var after = Enum_InteractionOccupied.Disable;
                    // The data type sets the occupancy level, and an unlisted type stays Disable.
                    // Math.Max keeps the highest level across repeated uses, which relies on the
                    // enum's numeric order ranking the levels.
                    switch (ladval.Store.Dat?.E)
                    {
                    case Enum_IValDataType.BOOL: after = Enum_InteractionOccupied.b; break;
                    case Enum_IValDataType.WORD:
                    case Enum_IValDataType.BCD:
                    case Enum_IValDataType.DWORD:
                    case Enum_IValDataType.FLOAT: after = Enum_InteractionOccupied.F; break;
                    case Enum_IValDataType.UWORD:
                    case Enum_IValDataType.UDWORD:
                    case Enum_IValDataType.HEX:
                    case Enum_IValDataType.DHEX: after = Enum_InteractionOccupied.D; break;
                    case Enum_IValDataType.NULL: after = Enum_InteractionOccupied.W; break;
                    }
                    occupied[idx] = (Enum_InteractionOccupied)Math.Max((byte)occupied[idx], (byte)after);
                    if (ladval.IsBitWord)
                    {
                        // A bit-word access marks Idx through Idx+Arg-1; for example, Idx 10 with
                        // Arg 4 marks 10, 11, 12 and 13. Idx is marked a second time here, which
                        // Math.Max makes harmless.
                        for (var i = ladval.Store.Idx; i < ladval.Store.Idx + ladval.Store.Arg; i++)
                        {
                            occupied[i] = (Enum_InteractionOccupied)Math.Max((byte)occupied[i], (byte)after);
                        }
                    }
                    else
                    {
                        // Double-word (F and D) uses also claim the following address. For
                        // CV this applies only below index 200, so idx 199 also marks 200,
                        // but idx 200 marks only itself.
                        if (after == Enum_InteractionOccupied.F || after == Enum_InteractionOccupied.D)
                        {
                            if (ladval.Store.Bas.E != Enum_IValBaseType.CV || idx < 200)
                            {
                                // If idx+1 lies beyond the base type's range, the table's setter
                                // drops the write.
                                occupied[idx + 1] = (Enum_InteractionOccupied)Math.Max((byte)occupied[idx + 1], (byte)after);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// List.Sort is not stable, so items with equal addresses may change their relative order.
        /// </summary>
        public void SortByAddress() => this.items.Sort((i0, i1) => i0.Address.CompareTo(i1.Address));

        /// <summary>
        /// Does nothing if a progress is already running.
        /// </summary>
        public void Export(string filename)
        {
            if (this.parent.Progress != null)
                return;

            var csvwriter = (CsvWriter)null;
            // The file is opened on the calling thread, so an open failure is shown before any
            // progress starts.
            try
            {
                csvwriter = new CsvWriter(filename);
            }
            catch (Exception ex)
            {
                App.MW.ShowError(ex.Message);
                return;
            }

            var exportprog = new ExportProgress();
            // The total is set before StartProgress so the progress has its full count from the
            // start.
            exportprog.ExportCount = this.items.Count();
            this.parent.StartProgress(exportprog);

            // The loop enumerates the live item list. Changing items during an export makes the
            // enumerator throw, and the catch below reports that error.
            Task.Factory.StartNew(() =>
            {
                try
                {
                    csvwriter.Write(Resources.InteractionExcel_Address);
                    csvwriter.Write(Resources.InteractionExcel_Pou);
                    csvwriter.Write(Resources.InteractionExcel_Position);
                    csvwriter.Write(Resources.InteractionExcel_Context);
                    csvwriter.WriteLine();
                    foreach (var ii in this.items)
                    {
                        csvwriter.Write(ii.Address);
                        csvwriter.Write(ii.Pou);
                        csvwriter.Write(ii.Position);
                        csvwriter.Write(ii.Context);
                        csvwriter.WriteLine();
                        exportprog.ExportFinished++;
                    }
                }
                catch (Exception ex)
                {
                    // This runs on a worker thread, so the error is shown through the window's
                    // dispatcher.
                    App.MW.DispatcherInvoke(() => App.MW.ShowError(ex.Message));
                }
                finally
                {
                    // The nested finally ends the progress even if Close throws.
                    try
                    {
                        csvwriter.Close();
                    }
                    finally
                    {
                        App.MW.DispatcherInvoke(() => this.parent.EndProgress());
                    }
                }
            });
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void IvProp(string name)
        {
            if (this.PropertyChanged != null)
                this.PropertyChanged(this, new PropertyChangedEventArgs(name));
        }

        /// <summary>
        /// Visit, Clear and SortByAddress raise no notification themselves, so callers use this
        /// after changing the items.
        /// </summary>
        public void IvItemsChanged() => this.IvProp("Items");
    }
}
