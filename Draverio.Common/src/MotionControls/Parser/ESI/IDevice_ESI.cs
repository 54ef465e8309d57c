using Draverio.Common.MotionControls.Parser.ESI.Base;
using System;
using System.Collections.Generic;
using System.Windows.Media;

#pragma warning disable CS1591
namespace Draverio.Common.MotionControls.Parser.ESI
{
    /// <summary>
    /// Device table for ESI, aka IDevice
    /// </summary>
    public interface IDevice_ESI : IDisposable, ICloneable
    {
        /// <summary>
        /// Back reference to the file the device was read from.
        /// </summary>
        IESIFile File { get; }

        /// <summary>
        /// Vendor and group are shared with the file, not owned per device.
        /// </summary>
        IVendor_ESI Vendor { get; }

        IGroup_ESI Group { get; }

        string Type { get; }

        /// <summary>
        /// Identity values are nullable because the file may leave them out.
        /// </summary>
        HexDecValue? ProductCode { get; }

        HexDecValue? RevisionNo { get; }

        HexDecValue? SerialNo { get; }

        // Fixed value, Echo
        bool UseLrdLwr { get; }//no meanings, legecy

        //Text will appears while selecting
        IList<NameType> Names { get; }

        // Comment field for developer, no actual meanings
        IList<NameType> Comments { get; }

        /// <summary>
        /// One link text per language, as with Names.
        /// </summary>
        IList<NameType> URLs { get; }

        //Configuration parameters for slave management
        IInfo_Device Info { get; }

        //Spercify which device communication profile is used
        IList<IProfileType> Profiles { get; }

        //Configuration for SyncManager
        IList<ISM_Device> SMs { get; }

        /// <summary>
        /// RxPdos carry outputs, TxPdos carry inputs; the names follow the slave's point of view.
        /// </summary>
        IList<IPdoType> RxPdos { get; }//output PDO

        IList<IPdoType> TxPdos { get; }//input PDO

        /// <summary>
        /// Rx and Tx PDOs together, for callers that treat both alike.
        /// </summary>
        IEnumerable<IPdoType> Pdos { get; }
        
        /// <summary>
        /// Entry total across all PDOs, so it is larger than the PDO count whenever a PDO has more
        /// than one entry.
        /// </summary>
        int PdoEntryCount { get; }

        /// <summary>
        /// Modular slots; a slot picks among the modules listed in the file.
        /// </summary>
        ISlotCollection Slots { get; }

        IMailBox MailBox { get; }

        /// <summary>
        /// Null when the device declares no distributed clock.
        /// </summary>
        IDCType DCType { get; }

        IESCNode ESC { get; }


        /// <summary>
        /// Image for the device tree; a WPF ImageSource, so create and use it on the UI thread.
        /// </summary>
        ImageSource Icon { get; }
    }
}
#pragma warning restore
