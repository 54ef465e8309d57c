using Draverio.Common.MotionControls.Parser.ESI.Base;
using System;
using System.Collections;
using System.Collections.Generic;

#pragma warning disable CS1591
namespace Draverio.Common.MotionControls.Parser.ESI
{
    /// <summary>
    /// aka PdoType
    /// </summary>
    public interface IPdoType : ICloneable, IDisposable
    {
        /// <summary>
        /// As a true value, communication will always use this PDO entry.
        /// </summary>
        bool Fixed { get; }

        /// <summary>
        /// As a true value, communication will use PDO entry, unless user ignored for some adjusting purpose.
        /// </summary>
        bool Mandatory { get; }

        /// <summary>
        /// Sync manager the PDO goes to; null when the file does not say.
        /// </summary>
        int? Sm { get; }

        /// <summary>
        /// PDO index, also the value other PDOs name in Excludes.
        /// </summary>
        HexDecValue Index { get; }

        IList<NameType> Names { get; }

        /// <summary>
        /// Single name chosen from Names for display.
        /// </summary>
        NameType Name { get; }

        /// <summary>
        /// Indexes of PDOs that cannot be used together with this one.
        /// </summary>
        IList<HexDecValue> Excludes { get; }

        /// <summary>
        /// Sync managers this PDO must not be assigned to.
        /// </summary>
        IList<int> ExcludedSm { get; }

        IList<IEntryType> Entries { get; }

        /// <summary>
        /// Sum of the entry sizes in bits.
        /// </summary>
        int BitSize { get; }
    }
}
#pragma warning restore
