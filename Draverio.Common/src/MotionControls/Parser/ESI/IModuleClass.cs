using Draverio.Common.MotionControls.Parser.ESI.Base;
using System;
using System.Windows.Media;

#pragma warning disable CS1591
namespace Draverio.Common.MotionControls.Parser.ESI
{
    /// <summary>
    /// aka ModuleClass
    /// </summary>
    public interface IModuleClass : IDisposable, ICloneable
    {
        /// <summary>
        /// Class name a slot accepts; compared with IModule.ModuleClass.
        /// </summary>
        string Class { get; }

        /// <summary>
        /// Null means the class is not tied to one vendor.
        /// </summary>
        HexDecValue? VendorId { get; }

        /// <summary>
        /// The tag that detected by a plc unit
        /// </summary>
        NameType? Name { get; }

        /// <summary>
        /// Image shown for this class.
        /// </summary>
        ImageSource Icon { get; }
    }
}
#pragma warning restore
