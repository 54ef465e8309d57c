using Draverio.Common.MotionControls.Parser.ESI.Base;
using System;
using System.Collections.Generic;

#pragma warning disable CS1591
namespace Draverio.Common.MotionControls.Parser.ESI
{
    /// <summary>
    /// aka ChannelType
    /// </summary>
    public interface IChannelInfo : IDisposable, ICloneable
    {
        /// <summary>
        /// Profile number the channel belongs to; unlike the profile's own number it is never null.
        /// </summary>
        int ProfileNo { get; }//Profile No of channel

        /// <summary>
        /// Null when the channel gives no extra profile info.
        /// </summary>
        int? AddInfo { get; }

        /// <summary>
        /// One entry per language; may hold several names for the same channel.
        /// </summary>
        IList<NameType> DisplayNames { get; }//name List which will appears while selecting
    }
}
#pragma warning restore
