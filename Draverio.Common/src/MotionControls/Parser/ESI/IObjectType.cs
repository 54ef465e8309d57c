/*
 * One object-dictionary entry keyed by its HexDecValue Index, with names, comments, type name, bit
 * size and properties; Access, Category and PdoMapping are nullable, so null stays distinct from
 * RO, O and T, each of which is 0.
 */
using Draverio.Common.MotionControls.Parser.ESI.Base;
using System;
using System.Collections;
using System.Collections.Generic;

#pragma warning disable CS1591
namespace Draverio.Common.MotionControls.Parser.ESI
{
    /// <summary>
    /// aka ObjectType
    /// </summary>
    public interface IObjectType : IDisposable, ICloneable
    {
        HexDecValue Index { get; }

        IList<NameType> Names { get; }

        // Comment field for developer, no actual meanings.
        IList<NameType> Comments { get; }

        string Type { get; }

        int BitSize { get; }

        IList<PropertyType> Properties { get; }

        Access_Flag? Access { get; }

        Category_Flag? Category { get; }

        PdoMapping_Flag? PdoMapping { get; }

        IObjectInfo Info { get; }
    }
}
#pragma warning restore
