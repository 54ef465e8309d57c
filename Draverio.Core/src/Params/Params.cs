/*
 * Holds two parameter types: a per-channel filter that pairs a channel name with a selected index
 * into a filter list shared by all instances, and a filter mode that wraps an enum value and shows
 * a localized label for it. Both override ToString, so the channel name or the mode label is the
 * text that gets displayed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Draverio.Core.Params
{
    /// <summary>
    /// ターミナルのフィルタのパラメータ
    /// </summary>
    public class ExModUnitFilter : Common.Params.IExModUnitFilter
        , INotifyPropertyChanged
    {
        private string channelname;
        private int index;
        public ExModUnitFilter(string _channelname)
        {
            channelname = _channelname;
            // The index starts at 0, which is the first entry of the shared filter list.
            index = 0;
        }
        public override string ToString()
        {
            return channelname;
        }
        /// <summary>
        /// チャネルの名前
        /// </summary>
        public string ChannelName
        {
            get
            {
                return channelname;
            }
        }
        /// <summary>
        /// フィルタリストの対象
        /// </summary>
        public IList<String> List
        {
            get
            {
                // Every instance returns the same static list, so a change to it is seen by all
                // channels, and Index picks an entry from it.
                return ExModUnit.G_FilterTimes;
            }
        }
        /// <summary>
        /// インデックスコード
        /// </summary>
        public int Index
        {
            get
            {
                return index;
            }
            set
            {
                // Goes through _SetIndex so that subclasses use the same path, which raises the
                // change notification.
                _SetIndex(value);
            }
        }

        /// <summary>
        /// インデックスコードのセッター
        /// </summary>
        protected void _SetIndex(int value)
        {
            index = value;
            // Raised on every set, even when the value is unchanged, so bound views always
            // refresh.
            IvProp("Index");
        }

        public event PropertyChangedEventHandler PropertyChanged;
        protected void IvProp(string name)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }

    }
    /// <summary>
    /// フィルタモードのパラメータ
    /// </summary>
    public class ExModUnitFilterMode : Common.Params.IExModUnitFilterMode
    {
        private Common.Params.Enum_ExModUnitFilterMode e;
        public ExModUnitFilterMode(Common.Params.Enum_ExModUnitFilterMode _e)
        {
            e = _e;
        }
        public override string ToString()
        {
            switch (e)
            {
                case Common.Params.Enum_ExModUnitFilterMode.Unity:
                    return Common.Properties.Resources.ExModUnitFilterMode_Unity;
                case Common.Params.Enum_ExModUnitFilterMode.Independence:
                    return Common.Properties.Resources.ExModUnitFilterMode_Independence;
                default:
                    // Values other than the two named modes fall back to the default ToString,
                    // which gives the type's full name.
                    return base.ToString();
            }
        }
        /// <summary>
        /// 列挙型
        /// </summary>
        public Common.Params.Enum_ExModUnitFilterMode E
        {
            get
            {
                return e;
            }
        }
    }
}
