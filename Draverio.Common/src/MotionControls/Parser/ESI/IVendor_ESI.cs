/*
 * A vendor record keyed by a HexDecValue ID, with names, comments, URLs and a WPF icon; vendors
 * compare with each other, and both IESIFile and IDevice_ESI refer to one.
 */
using Draverio.Common.MotionControls.Parser.ESI.Base;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Media;

#pragma warning disable CS1591
namespace Draverio.Common.MotionControls.Parser.ESI
{
    /// <summary>
    /// Vendor table for ESI, aka Vendor
    /// </summary>
    public interface IVendor_ESI : IComparable<IVendor_ESI>, ICloneable, IDisposable
    {
        HexDecValue ID { get; }

        IList<NameType> Names { get; }

        IList<NameType> Comments { get; }

        IList<NameType> Urls { get; }

        ImageSource Icon { get; }
    }
}
#pragma warning restore
