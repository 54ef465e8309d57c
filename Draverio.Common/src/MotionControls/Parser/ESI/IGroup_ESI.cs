using Draverio.Common.MotionControls.Parser.ESI.Base;
using System;
using System.Collections.Generic;
using System.Windows.Media;

#pragma warning disable CS1591
namespace Draverio.Common.MotionControls.Parser.ESI
{
    /// <summary>
    /// Group info of Device, aka Group
    /// </summary>
    public interface IGroup_ESI : IComparable<IGroup_ESI>, ICloneable, IDisposable
    {
        // No use in template
        int Order { get; }

        /// <summary>
        /// Key matching IESIFile.Groups and IDevice_ESI.Group.
        /// </summary>
        string Type { get; }

        /// <summary>
        /// Names per language, shown when grouping devices.
        /// </summary>
        IList<NameType> Names { get; }

        // Comment field for developer, no actual meanings.
        IList<NameType> Comments { get; }

        /// <summary>
        /// Image for the group node in the device tree.
        /// </summary>
        ImageSource Icon { get; }
    }
}
#pragma warning restore
