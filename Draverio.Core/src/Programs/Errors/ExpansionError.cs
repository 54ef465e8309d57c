/*
 * Builds and holds the six error items of one expansion slot, each a different ErrorWatchItem kind
 * made with the same parent and slot id. The concrete properties and the explicit IExpansionError
 * members return the same instances, so a caller using either view reads and subscribes to the
 * same objects. No values are filled here. Addresses resolve only when each item's Initialize
 * runs, and that needs the parent's value system to be reachable.
 */
using Draverio.Common.Programs.Errors;

namespace Draverio.Core.Programs.Errors
{
    /// <summary>
    /// One expansion slot. All six items share its id, so their addresses fall in that slot's block
    /// of ten.
    /// </summary>
    public class ExpansionError : IExpansionError
    {
        /// <summary>
        /// Passed unchanged to every item, whose ValSystem walks parent.Parent.VS, so a null here
        /// makes each item's Initialize throw.
        /// </summary>
        private ErrorWatchSystem parent;
        private int id;
        /// <summary>
        /// The four flags sit at relay offsets 0 to 3 of the slot block. For slot 2 that is type
        /// SM460, config SM461, comm SM462 and CPU SM463.
        /// </summary>
        private ErrorWatchItem typeerror;
        private ErrorWatchItem configerror;
        private ErrorWatchItem commerror;
        private ErrorWatchItem cpuerror;
        /// <summary>
        /// Read and write split the slot's first four registers. For slot 2, read takes SD620 as
        /// Index and SD621 as Code, and write takes SD622 and SD623.
        /// </summary>
        private ErrorWatchItem readerror;
        private ErrorWatchItem writeerror;

        public ExpansionError(ErrorWatchSystem _parent, int _id)
        {
            this.parent = _parent;
            // ErrorWatchSystem passes 0 to 15. The relay is 440 + 10 × id and the register is 600
            // + 10 × id, so id 4 starts at SM480 and SD640.
            this.id = _id;
            // These items are built with empty value lists, and their addresses are only read once
            // their Initialize runs.
            this.typeerror = new ErrorWatchItem(parent, Enum_ErrorWatchItem.ExpansionTypeError, id);
            // The order of construction does not change any address, because each kind fixes its
            // own offset within the slot block.
            this.configerror = new ErrorWatchItem(parent, Enum_ErrorWatchItem.ExpansionConfigError, id);
            this.commerror = new ErrorWatchItem(parent, Enum_ErrorWatchItem.ExpansionCommError, id);
            this.cpuerror = new ErrorWatchItem(parent, Enum_ErrorWatchItem.ExpansionCpuError, id);
            this.readerror = new ErrorWatchItem(parent, Enum_ErrorWatchItem.ExpansionReadError, id);
            this.writeerror = new ErrorWatchItem(parent, Enum_ErrorWatchItem.ExpansionWriteError, id);
        }
        public ErrorWatchSystem Parent
        {
            get
            {
                return this.parent;
            }
        }

        // --- --- --- インターフェースの実装

        IErrorWatchSystem IExpansionError.Parent
        {
            get
            {
                return parent;
            }
        }
        public int ID
        {
            get
            {
                return id;
            }
        }
        /// <summary>
        /// The fields are set only in the constructor, so a reference taken from any getter stays
        /// the slot's item for the object's lifetime.
        /// </summary>
        public ErrorWatchItem TypeError
        {
            get
            {
                return typeerror;
            }
        }
        IErrorWatchItem IExpansionError.TypeError
        {
            get
            {
                return typeerror;
            }
        }
        public ErrorWatchItem ConfigError
        {
            get
            {
                return configerror;
            }
        }
        IErrorWatchItem IExpansionError.ConfigError
        {
            get
            {
                return configerror;
            }
        }
        public ErrorWatchItem CommError
        {
            get
            {
                return commerror;
            }
        }
        IErrorWatchItem IExpansionError.CommError
        {
            get
            {
                return commerror;
            }
        }
        public ErrorWatchItem CpuError
        {
            get
            {
                return cpuerror;
            }
        }
        IErrorWatchItem IExpansionError.CpuError
        {
            get
            {
                return cpuerror;
            }
        }
        public ErrorWatchItem ReadError
        {
            get
            {
                return readerror;
            }
        }
        IErrorWatchItem IExpansionError.ReadError
        {
            get
            {
                return readerror;
            }
        }
        public ErrorWatchItem WriteError
        {
            get
            {
                return writeerror;
            }
        }
        IErrorWatchItem IExpansionError.WriteError
        {
            get
            {
                return writeerror;
            }
        }
    }
}
