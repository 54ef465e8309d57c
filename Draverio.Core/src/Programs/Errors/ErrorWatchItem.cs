/*
 * Describes one watched error condition as a kind, a numeric id and an ordered list of values,
 * each tying a role tag to a store in the project's value system. SystemError and PIDError build
 * their items from a kind and an id. Initialize then turns that pair into concrete relay (SM) and
 * word (SD) addresses and fetches each store through ValSystem, which walks from the parent to its
 * project and then to VS. Count and the indexer give the item's own list view over those values,
 * and IvProp lets code in the same assembly raise PropertyChanged for a named property.
 */
using Draverio.Common.Collection;
using Draverio.Common.Programs.Errors;
using Draverio.Common.Programs.Values;
using Draverio.Core.Programs.Values;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace Draverio.Core.Programs.Errors
{
    /**
     * Implementationクラス。
     * */
    public class ErrorWatchItem : IErrorWatchItem, IQList<IErrorWatchValue>, INotifyPropertyChanged
    {
        private ErrorWatchSystem parent;
        /// <summary>
        /// The kind that Initialize switches on; it decides how many values the item gets and which
        /// addresses they read.
        /// </summary>
        private Enum_ErrorWatchItem e;
        /// <summary>
        /// The slot or channel number that most kinds add into their address; SystemError,
        /// MathmaticError, MemoryAccessViolation, FOR_NEXT_Overflow and PIDError ignore it.
        /// </summary>
        private int id;
        /// <summary>
        /// Order matters: position 0 is the first value added by Initialize, and SystemError reads
        /// that position through this item's indexer.
        /// </summary>
        private List<ErrorWatchValue> values;

        public ErrorWatchItem(ErrorWatchSystem _parent, Enum_ErrorWatchItem _e, int _id)
        {
            this.parent = _parent;
            this.e = _e;
            this.id = _id;
            // Starts empty and is filled by Initialize, so Count is 0 before it runs unless a
            // caller adds through Values.
            this.values = new List<ErrorWatchValue>();
        }
        public ErrorWatchSystem Parent
        {
            get
            {
                return this.parent;
            }
        }

        /// <summary>
        /// Null when the item has no parent or that parent has no project; Initialize calls
        /// GetStore on it without a check, so both links and a VS must be in place before it runs.
        /// </summary>
        public Common.Programs.Values.IValSystem ValSystem { get { return this.parent?.Parent?.VS; } }

        // --- --- --- インターフェースの実装

        IErrorWatchSystem IErrorWatchItem.Parent
        {
            get
            {
                return this.parent;
            }
        }

        public Enum_ErrorWatchItem E
        {
            get
            {
                return this.e;
            }
        }

        public int ID
        {
            get
            {
                return this.id;
            }
        }

        public string Name
        {
            get
            {
                return string.Empty;
            }
        }

        public string Message
        {
            get
            {
                return string.Empty;
            }
        }

        public bool IsError
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Hands out the live list, not a copy, so additions through it change Count and the
        /// indexer.
        /// </summary>
        public IList<ErrorWatchValue> Values
        {
            get
            {
                return this.values;
            }
        }

        // --- ---

        public int Count
        {
            get
            {
                // Number of values added so far; an initialized HardwareError item holds 10, a
                // PulseError item 3.
                return this.values.Count();
            }
        }

        public IErrorWatchValue this[int id]
        {
            get
            {
                // Out-of-range ids, negatives included, give null instead of throwing, so on an
                // item with no values even index 0 is null.
                if (id < 0 || id >= this.Count)
                    return null;
                else
                    return this.values[id];
            }
        }

        // --- --- ---

        private void Initialize()
        {
            // Each case appends its values in a fixed order, Enable first, then Index, then Code,
            // skipping any role the kind lacks; unknown kinds hit default and leave the list
            // empty. Nothing clears the list first, so running this twice duplicates every value.
            switch (this.e)
            {
                default:
                    break;

                // This is a fixed relay and the id is ignored. Every SystemError item watches
                // SM400.
                case Enum_ErrorWatchItem.SystemError:
                    this.values.Add(
                        new ErrorWatchValue(
                            this,
                            Enum_ErrorWatchValue.Enable,
                            ValSystem.GetStore(
                                "SM400", ValDataType.Bool)));
                    break;

                // One word per item, addressed directly by id: id 3 reads SD3.
                case Enum_ErrorWatchItem.SystemErrorMessage:
                    this.values.Add(
                        new ErrorWatchValue(
                            this,
                            Enum_ErrorWatchValue.Code,
                            ValSystem.GetStore(
                                "SD" + this.id.ToString(), ValDataType.Word)));
                    break;

                // Ten consecutive words starting at SD510 + 10 × id; for id 2 the loop runs i =
                // 530 to 539, adding SD530 to SD539 as Code values.
                case Enum_ErrorWatchItem.HardwareError:
                    for (int i = 510 + this.id * 10; i < 520 + this.id * 10; i++)
                    {
                        this.values.Add(
                            new ErrorWatchValue(
                                this,
                                Enum_ErrorWatchValue.Code,
                                ValSystem.GetStore(
                                    "SD" + i.ToString(), ValDataType.Word)));
                    }
                    break;

                // Fixed addresses independent of id: the flag SM420 and the code word SD570.
                case Enum_ErrorWatchItem.MathmaticError:
                    this.values.Add(
                        new ErrorWatchValue(
                            this,
                            Enum_ErrorWatchValue.Enable,
                            ValSystem.GetStore(
                                "SM420", ValDataType.Bool)));
                    this.values.Add(
                        new ErrorWatchValue(
                            this,
                            Enum_ErrorWatchValue.Code,
                            ValSystem.GetStore(
                                "SD570", ValDataType.Word)));
                    break;

                // Same layout as MathmaticError, one address up: SM421 and SD571.
                case Enum_ErrorWatchItem.MemoryAccessViolation:
                    this.values.Add(
                        new ErrorWatchValue(
                            this,
                            Enum_ErrorWatchValue.Enable,
                            ValSystem.GetStore(
                                "SM421", ValDataType.Bool)));
                    this.values.Add(
                        new ErrorWatchValue(
                            this,
                            Enum_ErrorWatchValue.Code,
                            ValSystem.GetStore(
                                "SD571", ValDataType.Word)));
                    break;

                // Flag only, no code word.
                case Enum_ErrorWatchItem.FOR_NEXT_Overflow:
                    this.values.Add(
                        new ErrorWatchValue(
                            this,
                            Enum_ErrorWatchValue.Enable,
                            ValSystem.GetStore(
                                "SM422", ValDataType.Bool)));
                    break;

                // Flag only; PIDError's check item uses this kind.
                case Enum_ErrorWatchItem.PIDError:
                    this.values.Add(
                        new ErrorWatchValue(
                            this,
                            Enum_ErrorWatchValue.Enable,
                            ValSystem.GetStore(
                                "SM423", ValDataType.Bool)));
                    break;

                // One code word per loop at SD580 + id, so loop 5 reads SD585.
                case Enum_ErrorWatchItem.PIDLoopError:
                    this.values.Add(
                        new ErrorWatchValue(
                            this,
                            Enum_ErrorWatchValue.Code,
                            ValSystem.GetStore(
                                "SD" + (580 + id).ToString(), ValDataType.Word)));
                    break;

                // Each expansion slot owns four flags from SM440 + 10 × id, with type, config,
                // comm and CPU at offsets 0 to 3, so slot 1 reads SM450 to SM453. These four cases
                // tag their single flag as Index, not Enable.
                case Enum_ErrorWatchItem.ExpansionTypeError:
                    this.values.Add(
                        new ErrorWatchValue(
                            this,
                            Enum_ErrorWatchValue.Index,
                            ValSystem.GetStore(
                                "SM" + (440 + 10 * this.id), ValDataType.Bool)));
                    break;

                case Enum_ErrorWatchItem.ExpansionConfigError:
                    this.values.Add(
                        new ErrorWatchValue(
                            this,
                            Enum_ErrorWatchValue.Index,
                            ValSystem.GetStore(
                                "SM" + (441 + 10 * this.id), ValDataType.Bool)));
                    break;

                case Enum_ErrorWatchItem.ExpansionCommError:
                    this.values.Add(
                        new ErrorWatchValue(
                            this,
                            Enum_ErrorWatchValue.Index,
                            ValSystem.GetStore(
                                "SM" + (442 + 10 * this.id), ValDataType.Bool)));
                    break;

                case Enum_ErrorWatchItem.ExpansionCpuError:
                    this.values.Add(
                        new ErrorWatchValue(
                            this,
                            Enum_ErrorWatchValue.Index,
                            ValSystem.GetStore(
                                "SM" + (443 + 10 * this.id), ValDataType.Bool)));
                    break;

                // Read and write use four words per slot from SD600 + 10 × id. Slot 1 reads SD610
                // and SD611 here, and SD612 and SD613 for write. The first word is tagged
                // Index and the second Code.
                case Enum_ErrorWatchItem.ExpansionReadError:
                    this.values.Add(
                        new ErrorWatchValue(
                            this,
                            Enum_ErrorWatchValue.Index,
                            ValSystem.GetStore(
                                "SD" + (600 + 10 * this.id), ValDataType.Word)));
                    this.values.Add(
                        new ErrorWatchValue(
                            this,
                            Enum_ErrorWatchValue.Code,
                            ValSystem.GetStore(
                                "SD" + (601 + 10 * this.id), ValDataType.Word)));
                    break;

                case Enum_ErrorWatchItem.ExpansionWriteError:
                    this.values.Add(
                        new ErrorWatchValue(
                            this,
                            Enum_ErrorWatchValue.Index,
                            ValSystem.GetStore(
                                "SD" + (602 + 10 * this.id), ValDataType.Word)));
                    this.values.Add(
                        new ErrorWatchValue(
                            this,
                            Enum_ErrorWatchValue.Code,
                            ValSystem.GetStore(
                                "SD" + (603 + 10 * this.id), ValDataType.Word)));
                    break;

                // A flag at SM660 + id and a code word at SD760 + 2 × id; id 3 reads SM663 and
                // SD766.
                case Enum_ErrorWatchItem.HighCounterError:
                    this.values.Add(
                        new ErrorWatchValue(
                            this,
                            Enum_ErrorWatchValue.Enable,
                            ValSystem.GetStore(
                                "SM" + (660 + this.id), ValDataType.Bool)));
                    this.values.Add(
                        new ErrorWatchValue(
                            this,
                            Enum_ErrorWatchValue.Code,
                            ValSystem.GetStore(
                                "SD" + (760 + this.id * 2), ValDataType.Word)));
                    break;

                // Per channel, a flag at SM680 + id and two of the three words from SD800 + 3 ×
                // id; id 2 gives SM682, SD806 tagged Index and SD807 tagged Code.
                case Enum_ErrorWatchItem.PulseError:
                    this.values.Add(
                        new ErrorWatchValue(
                            this,
                            Enum_ErrorWatchValue.Enable,
                            ValSystem.GetStore(
                                "SM" + (680 + this.id), ValDataType.Bool)));
                    this.values.Add(
                        new ErrorWatchValue(
                            this,
                            Enum_ErrorWatchValue.Index,
                            ValSystem.GetStore(
                                "SD" + (800 + this.id * 3), ValDataType.Word)));
                    this.values.Add(
                        new ErrorWatchValue(
                            this,
                            Enum_ErrorWatchValue.Code,
                            ValSystem.GetStore(
                                "SD" + (801 + this.id * 3), ValDataType.Word)));
                    break;

                // Same scheme as PulseError, based at SM700 and SD850: id 1 gives SM701, SD853 and
                // SD854.
                case Enum_ErrorWatchItem.ContactMotionError:
                    this.values.Add(
                        new ErrorWatchValue(
                            this,
                            Enum_ErrorWatchValue.Enable,
                            ValSystem.GetStore(
                                "SM" + (700 + this.id), ValDataType.Bool)));
                    this.values.Add(
                        new ErrorWatchValue(
                            this,
                            Enum_ErrorWatchValue.Index,
                            ValSystem.GetStore(
                                "SD" + (850 + this.id * 3), ValDataType.Word)));
                    this.values.Add(
                        new ErrorWatchValue(
                            this,
                            Enum_ErrorWatchValue.Code,
                            ValSystem.GetStore(
                                "SD" + (851 + this.id * 3), ValDataType.Word)));
                    break;
            }
        }

        /// <summary>
        /// Raised only through IvProp.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        internal void IvProp(string name)
        {
            // The null-conditional invoke skips the call when there are no subscribers; the sender
            // is this item and the name is passed through unchecked.
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }
}
