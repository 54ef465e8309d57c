using Draverio.Common.MotionControls.Parser.ESI.Base;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Media;

#pragma warning disable CS1591
namespace Draverio.Common.MotionControls.Parser.ESI
{
    /// <summary>
    /// Configuration infomation of Module, aka Module
    /// </summary>
    public interface IModule : ICloneable, IDisposable
    {
        /// <summary>
        /// Value that slots list in ModuleIdents to allow this module.
        /// </summary>
        HexDecValue ModuleIdent { get; }

        /// <summary>
        /// Class name matched against IModuleClass.Class in slot definitions.
        /// </summary>
        string ModuleClass { get; }

        // Subdevice type, display only
        string Type { get; }

        // Text will appear while selecting
        IList<NameType> Names { get; }

        /// <summary>
        /// Same Rx/Tx split as on a device; Pdos joins both.
        /// </summary>
        IList<IPdoType> RxPdos { get; }

        IList<IPdoType> TxPdos { get; }

        IEnumerable<IPdoType> Pdos { get; }

        /// <summary>
        /// Null when the module has no mailbox of its own.
        /// </summary>
        IMailBox MailBox { get; }

        // To determine the profile type
        IProfileType Profile { get; }
        
        /// <summary>
        /// Name of the DC operation mode this module uses; should match an IOpModeType.Name of the
        /// device.
        /// </summary>
        string DcOpModeName { get; }

        /// <summary>
        /// Image for the module node in the device tree.
        /// </summary>
        ImageSource Icon { get; }
    }
}
#pragma warning restore
