using Draverio.Common.MotionControls.Parser.ESI.Base;
using System;
using System.Collections;
using System.Collections.Generic;

#pragma warning disable CS1591
namespace Draverio.Common.MotionControls.Parser.ESI
{
    /// <summary>
    /// aka EntryType, PdoEntryType
    /// </summary>
    public interface IEntryType : IDisposable, ICloneable
    {
        /// <summary>
        /// As a true value, communication will always use this PDO entry.
        /// </summary>
        bool Fixed { get; }

        //index in ObjectDictionary
        HexDecValue Index { get; }

        /// <summary>
        /// Null when the entry has no sub-index, such as a padding entry.
        /// </summary>
        HexDecValue? SubIndex { get; }

        //show the ObjectType
        string Index_All { get; }

        //bit count of this type, need to be calculated
        int BitSize { get; }

        //Text will appears while selecting
        IList<NameType> Names { get; }

        /// <summary>
        /// Single name chosen from Names for display.
        /// </summary>
        NameType Name { get; }

        // Comment field for developer, no actual meanings.
        string Comment { get; }

        /// <summary>
        /// Type name as written in the entry; resolve it through the object dictionary.
        /// </summary>
        string DataType { get; }
    }
}
#pragma warning restore
