/*
 * Object dictionary of a profile: Objects enumerates its IObjectType entries, GetObjectType takes
 * a HexDecValue key, the type of IObjectType.Index, and GetDataType takes a name.
 */
using Draverio.Common.MotionControls.Parser.ESI.Base;
using System;
using System.Collections;
using System.Collections.Generic;

#pragma warning disable CS1591
namespace Draverio.Common.MotionControls.Parser.ESI
{
    /// <summary>
    /// aka ObjectDictionary, ObjectDic
    /// </summary>
    public interface IObjectDictionary : IDisposable, ICloneable
    {
        IEnumerable<IObjectType> Objects { get; }

        IDataType GetDataType(string name);

        IObjectType GetObjectType(HexDecValue key);
    }
}
#pragma warning restore
