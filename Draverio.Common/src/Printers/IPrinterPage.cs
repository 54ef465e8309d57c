/*
 * Page setup for printing, with a paper chosen from PaperList, a rotate flag, a read-only WPF
 * Thickness margin, and XElement save and load. IPrinterPaper gives each paper's name, width and
 * height.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Xml.Linq;

namespace Draverio.Common.Printers
{
    public interface IPrinterPage : INotifyPropertyChanged
    {
        Thickness Margin { get; }
        IPrinterPaper Paper { get; set; }
        IList<IPrinterPaper> PaperList { get; }
        bool IsRotate { get; set; }

        void Save(XElement xe);
        void Load(XElement xe);
    }

    public interface IPrinterPaper
    {
        string Name { get; }
        double Width { get; }
        double Height { get; }
    }
}
