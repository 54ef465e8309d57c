/*
 * User-facing communication choices: link way, auto check, and the download and upload selection
 * and config flags. These can be saved to and loaded from an XML element, reset, and they raise
 * change notices.
 */
using Draverio.Common.Comm.Downloads;
using Draverio.Common.Comm.Uploads;
using System.ComponentModel;
using System.Xml.Linq;

namespace Draverio.Common.Comm
{
    public interface ICommUserInterface : INotifyPropertyChanged
    {
        Enum_CommWay Way { get; set; }
        bool IsAutoCheck { get; set; }
        Enum_DownloadSelect DownloadSelect { get; set; }
        Enum_DownloadConfig DownloadConfig { get; set; }
        Enum_UploadSelect UploadSelect { get; set; }
        Enum_UploadConfig UploadConfig { get; set; }

        void Save(XElement xe);
        void Load(XElement xe);
        void Reset();
    }
}
