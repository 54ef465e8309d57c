/*
 * Holds a device profile read from XML: profile number, additional info, channel count, channel
 * infos and an offline object dictionary. Load reads the direct children by local name. It adds
 * one ChannelInfo per ChannelInfo child and replaces the constructor's empty dictionary when a
 * Dictionary child is present. Dispose and Clone act on the channel info list through Dispose and
 * Clone extension calls from Draverio.Common.Collection. Clone also clones the dictionary through
 * ICloneable.
 */
using Draverio.Common.Collection;
using Draverio.Common.MotionControls.Parser.ESI;
using Draverio.Common.MotionControls.Parser.ESI.Base;
using System;
using System.Collections.Generic;
using System.Xml.Linq;

namespace Draverio.Core.MotionControls.Parser.ESI
{
    /// <summary>
    /// Profile Type クラスの定義を提供します。
    /// </summary>
    public class ProfileType : IProfileType, ICloneable, IDisposable
    {
        private int? profileno;
        private int? addinfo;
        private int? channelcount;
        private List<IChannelInfo> channelinfos;
        private IObjectDictionary offlinedictionary;

        /// <summary>
        /// Profile Type クラスのインスタンスを初期化します。
        /// </summary>
        public ProfileType() : base()
        {
            channelinfos = new List<IChannelInfo>();
            // An empty dictionary is created up front, so OfflineDictionary is not null even when
            // the XML has no Dictionary child.
            offlinedictionary = new ObjectDictionary();
        }


        public void Dispose()
        {
            channelinfos.Dispose();
            channelinfos.Clear();
            offlinedictionary.Dispose();
        }
        /// <summary>
        /// プロファイルNoを取得します。
        /// </summary>
        public int? ProfileNo
        {
            get { return profileno; }
        }

        /// <summary>
        /// 補足情報を取得します。
        /// </summary>
        public int? AddInfo
        {
            get { return addinfo; }
        }

        /// <summary>
        /// チャンネルのカウントを取得します。
        /// </summary>
        public int? ChannelCount
        {
            get { return channelcount; }
        }

        /// <summary>
        /// チャンネル情報のリストを取得します。
        /// </summary>
        public IList<IChannelInfo> ChannelInfos
        {
            get { return channelinfos; }
        }

        /// <summary>
        /// オフラインディクショナリを取得します。
        /// </summary>
        public IObjectDictionary OfflineDictionary
        {
            get { return offlinedictionary; }
        }


        /// <summary>
        /// xmlからProfileを読み込みます。
        /// </summary>
        /// <param name="xe"></param>
        /// <returns></returns>
        public static ProfileType Load(XElement xe)
        {
            var v = new ProfileType();

            foreach (var e in xe.Elements())
            {
                switch (e.Name.LocalName)
                {
                    case "ProfileNo":
                        // int.Parse throws FormatException on non-integer text, so a bad
                        // ProfileNo, AddInfo or ChannelCount ends the load.
                        v.profileno = int.Parse(e.Value);
                        break;
                    case "AddInfo":
                        v.addinfo = int.Parse(e.Value);
                        break;
                    // ChannelCount is stored as given; it is not compared with the number of
                    // ChannelInfo children.
                    case "ChannelCount":
                        v.channelcount = int.Parse(e.Value);
                        break;
                    case "ChannelInfo":
                        v.channelinfos.Add(ChannelInfo.Load(e));
                        break;
                    case "Dictionary":
                        // A later Dictionary child replaces an earlier one.
                        v.offlinedictionary = ObjectDictionary.Load(e);
                        break;
                }
            }

            return v;
        }


        public ProfileType Clone()
        {
            var v = new ProfileType()
            {
                profileno = this.profileno,
                addinfo = this.addinfo,
                channelcount = this.channelcount,
            };
            v.channelinfos.AddRange(channelinfos.Clone());
            // The cast throws if the dictionary does not implement ICloneable. The
            // null-conditional only skips a null dictionary, and "as" yields null when the clone
            // is not an IObjectDictionary.
            v.offlinedictionary = ((ICloneable)offlinedictionary)?.Clone() as IObjectDictionary;
            return v;
        }
        object ICloneable.Clone()
        {
            return this.Clone();
        }
    }
}
