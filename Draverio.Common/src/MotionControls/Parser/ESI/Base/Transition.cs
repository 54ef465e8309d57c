#pragma warning disable CS1591
namespace Draverio.Common.MotionControls.Parser.ESI.Base
{
    /// <summary>
    /// EtherCAT state transitions at which init commands run. Values are stored, so keep them
    /// fixed.
    /// </summary>
    public enum Transition
    {
        /// <summary>
        /// Init to PreOp
        /// </summary>
        IP = 0,

        /// <summary>
        /// PreOp To SafeOp
        /// </summary>
        PS = 1,

        /// <summary>
        /// PreOp to Init
        /// </summary>
        PI = 2,

        /// <summary>
        /// SafeOp to PreOp
        /// </summary>
        SP = 3,

        /// <summary>
        /// SafeOp to Op
        /// </summary>
        SO = 4,

        /// <summary>
        /// SafeOp to Init
        /// </summary>
        SI = 5,

        /// <summary>
        /// OP to SafeOp
        /// </summary>
        OS = 6,

        /// <summary>
        /// OP to PreOp
        /// </summary>
        OP = 7,

        /// <summary>
        /// OP To Init
        /// </summary>
        OI = 8,

        /// <summary>
        /// At Init，BootStrap State
        /// </summary>
        IB = 9,

        /// <summary>
        /// At Init，BootStrap to Init
        /// </summary>
        BI = 10
    }

}
#pragma warning restore
