/*
 * Holds the WPF FlowDocument shown by one print preview tab.
 */
using System.ComponentModel;
using System.Windows.Documents;

namespace Draverio.Common.Printers
{
    public interface IPrinterPreviewTabItem : INotifyPropertyChanged
    {
        FlowDocument Document { get; set; }
    }
}
