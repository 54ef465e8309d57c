/*
 * A device communication profile: number, extra info and channel count are nullable, ChannelInfos
 * lists IChannelInfo entries whose own ProfileNo is a plain int, and OfflineDictionary holds an
 * object dictionary.
 */
using Draverio.Common.MotionControls.Parser.ESI.Base;
using System;
using System.Collections;
using System.Collections.Generic;

#pragma warning disable CS1591
namespace Draverio.Common.MotionControls.Parser.ESI
{
    /// <summary>
    /// aka ProfileType
    /// </summary>
    public interface IProfileType : ICloneable, IDisposable
    {
        int? ProfileNo { get; }

        int? AddInfo { get; }

        int? ChannelCount { get; }

        IList<IChannelInfo> ChannelInfos { get; }

        IObjectDictionary OfflineDictionary { get; }
    }
}
#pragma warning restore
