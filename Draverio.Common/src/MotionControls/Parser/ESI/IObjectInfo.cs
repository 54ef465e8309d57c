/*
 * Limits and default for an object, each optional and given two ways, as HexData and as
 * HexDecValue; SubItems nests further IObjectInfo through IObjectInfoSubItem.Info, forming a tree.
 */
using Draverio.Common.MotionControls.Parser.ESI.Base;
using System;
using System.Collections.Generic;

#pragma warning disable CS1591
namespace Draverio.Common.MotionControls.Parser.ESI
{
    /// <summary>
    /// aka Info, ObjectInfo
    /// </summary>
    public interface IObjectInfo : ICloneable, IDisposable
    {
        HexData? MinData { get; }

        HexData? MaxData { get; }

        HexData? DefaultData { get; }

        HexDecValue? MinValue { get; }

        HexDecValue? MaxValue { get; }

        HexDecValue? DefaultValue { get; }

        IList<IObjectInfoSubItem> SubItems { get; }
    }
}
#pragma warning restore
