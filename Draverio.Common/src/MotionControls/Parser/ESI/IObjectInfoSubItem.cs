/*
 * A named child of IObjectInfo whose own Info may carry further SubItems, so info nests
 * recursively.
 */
using Draverio.Common.MotionControls.Parser.ESI.Base;
using System;

#pragma warning disable CS1591
namespace Draverio.Common.MotionControls.Parser.ESI
{
    /// <summary>
    /// aka ObjectInfoSubItem, SubItem.
    /// </summary>
    public interface IObjectInfoSubItem : IDisposable, ICloneable
    {
        string Name { get; }

        IObjectInfo Info { get; }
    }
}
#pragma warning restore
