using System;
using System.Collections.Generic;

#pragma warning disable CS1591
namespace Draverio.Common.MotionControls.Parser.ESI
{
    /// <summary>
    /// aka EtherCATInfo
    /// </summary>
    public interface IESIFile : IDisposable
    {
        /// <summary>
        /// File path where the ESI file locates
        /// </summary>
        string FileName { get; }

        /// <summary>
        /// One vendor per file, shared by all its devices.
        /// </summary>
        IVendor_ESI Vendor { get; }

        /// <summary>
        /// Keyed by group type, which each device's Group refers to.
        /// </summary>
        IDictionary<string, IGroup_ESI> Groups { get; }

        /// <summary>
        /// Devices and modules are separate lists; a device reaches modules only through its slots.
        /// </summary>
        IList<IDevice_ESI> Devices { get; }

        IList<IModule> Modules { get; }
    }
}
#pragma warning restore
