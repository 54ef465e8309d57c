/*
 * Keeps the user's choice of communication way, the auto-check flag and four download/upload
 * options, and raises PropertyChanged on every set so a bound view refreshes. Save writes each
 * value onto an XElement, with enums written by name. Load reads them back through Get, and Reset
 * restores fixed defaults. Load and Reset both assign through the property setters, so each of
 * them raises one change notice per property, even for values that did not change.
 */
using System;
using System.ComponentModel;
using System.Xml.Linq;
using Draverio.Common.Comm;
using Draverio.Common.Comm.Downloads;
using Draverio.Common.Comm.Uploads;

namespace Draverio.Comm
{
    /// <summary>
    /// 上位机交互：用户选择的通信线路、自动检测与上下载选项，保存在 XML 中
    /// </summary>
    public class CommUserInterface : ICommUserInterface, INotifyPropertyChanged
    {
        private Enum_CommWay way;
        private bool isautocheck;
        private Enum_DownloadSelect downloadselect;
        private Enum_DownloadConfig downloadconfig;
        private Enum_UploadSelect uploadselect;
        private Enum_UploadConfig uploadconfig;

        public Enum_CommWay Way { get { return way; } set { way = value; IvProp("Way"); } }
        public bool IsAutoCheck { get { return isautocheck; } set { isautocheck = value; IvProp("IsAutoCheck"); } }
        public Enum_DownloadSelect DownloadSelect { get { return downloadselect; } set { downloadselect = value; IvProp("DownloadSelect"); } }
        public Enum_DownloadConfig DownloadConfig { get { return downloadconfig; } set { downloadconfig = value; IvProp("DownloadConfig"); } }
        public Enum_UploadSelect UploadSelect { get { return uploadselect; } set { uploadselect = value; IvProp("UploadSelect"); } }
        public Enum_UploadConfig UploadConfig { get { return uploadconfig; } set { uploadconfig = value; IvProp("UploadConfig"); } }

        public void Save(XElement xe)
        {
            // Enums are stored by member name, for example Serial as "Serial", which is the form
            // Enum.TryParse reads back in Load.
            xe.SetV("Way", Way.ToString());
            xe.SetB("IsAutoCheck", IsAutoCheck);
            xe.SetV("DownloadSelect", DownloadSelect.ToString());
            xe.SetV("DownloadConfig", DownloadConfig.ToString());
            xe.SetV("UploadSelect", UploadSelect.ToString());
            xe.SetV("UploadConfig", UploadConfig.ToString());
        }

        /// <summary>
        /// A missing or unknown value keeps the current one.
        /// </summary>
        public void Load(XElement xe)
        {
            // Assigning to Way rather than to the field raises PropertyChanged even when the
            // parsed value equals the current one.
            Way = Get(xe, "Way", Way);
            IsAutoCheck = xe.GetB("IsAutoCheck", IsAutoCheck);
            DownloadSelect = Get(xe, "DownloadSelect", DownloadSelect);
            DownloadConfig = Get(xe, "DownloadConfig", DownloadConfig);
            UploadSelect = Get(xe, "UploadSelect", UploadSelect);
            UploadConfig = Get(xe, "UploadConfig", UploadConfig);
        }

        public void Reset()
        {
            // Only Way gets a named member; the other enums take default(...), which is their zero
            // value.
            Way = Enum_CommWay.Serial;
            IsAutoCheck = false;
            DownloadSelect = default(Enum_DownloadSelect);
            DownloadConfig = default(Enum_DownloadConfig);
            UploadSelect = default(Enum_UploadSelect);
            UploadConfig = default(Enum_UploadConfig);
        }

        private static T Get<T>(XElement xe, string name, T current) where T : struct
        {
            T value;
            // TryParse here is case-sensitive and also accepts a numeric string such as "3",
            // giving that value whether or not a member has it. Text that fails to parse yields
            // current.
            return Enum.TryParse(xe.GetV(name), out value) ? value : current;
        }

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// With no subscribers the null-conditional call does nothing. The name passed must match
        /// the property name exactly for bindings to refresh.
        /// </summary>
        protected void IvProp(string name) { PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name)); }
    }
}
