/*
 * Describes one named data type: bit size, base type name, sub-items, array infos, properties and
 * comments; IObjectDictionary.GetDataType returns one of these for a given name.
 */
using Draverio.Common.MotionControls.Parser.ESI.Base;
using System;
using System.Collections;
using System.Collections.Generic;

#pragma warning disable CS1591
namespace Draverio.Common.MotionControls.Parser.ESI
{
    /// <summary>
    /// aka DataType, IIDataType_Device
    /// </summary>
    public interface IDataType : ICloneable, IDisposable
    {
        string Name { get; }
        
        IList<NameType> Comments { get; }

        int BitSize { get; }

        string BaseType { get; }

        IList<DataTypeSubItem> SubItems { get; }

        IList<ArrayInfo> ArrayInfos { get; }

        IList<PropertyType> Properties { get; }
    }
}
#pragma warning restore
