/*
 * Provides a print-preview control with a Document property, and a FlowDocumentPageViewer subclass
 * that wraps its page view. When the template is applied, the subclass puts the page into a
 * scrollable grey area, centred on a white sheet with a dark border. PrinterPreviewTabItem wraps a
 * FlowDocument for a tab, raises a notification when its Document is replaced, and uses the
 * localised print-preview title as its display text.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Threading;
using System.Printing;

using Draverio.Common;
using Draverio.Common.Printers;
using Draverio.Dock;

namespace Draverio.View.Mains.Printers
{
  /// <summary>
  /// PrinterPreview.xaml 的交互逻辑
  /// </summary>
  public partial class PrinterPreview : UserControl
  {
    public static readonly DependencyProperty DocumentProperty = DependencyProperty.Register(
      "Document", typeof(FlowDocument), typeof(PrinterPreview), new PropertyMetadata(null, OnPropertyChanged_Document) );
    public FlowDocument Document
    {
      get { return (FlowDocument)GetValue(DocumentProperty); }
      set { SetValue( DocumentProperty, value ); }
    }
    private static void OnPropertyChanged_Document( DependencyObject d, DependencyPropertyChangedEventArgs e )
    {
      if ( d is PrinterPreview )
        ((PrinterPreview)d).OnDocumentChanged( e );
    }
    protected virtual void OnDocumentChanged( DependencyPropertyChangedEventArgs e )
    {

    }

    public PrinterPreview()
    {
      InitializeComponent();
    }
  }

  public class PrinterPreviewPageViewer : System.Windows.Controls.FlowDocumentPageViewer
  {
    public override void OnApplyTemplate()
    {
      base.OnApplyTemplate();

      // Looks up the page view by its template part name. A missing part, or a parent that is not
      // an AdornerDecorator, makes the method leave the template unchanged.
      DocumentPageView pageView = GetTemplateChild( "28_T" ) as DocumentPageView;
      AdornerDecorator adornerDecorator = pageView?.Parent as AdornerDecorator;
      if ( adornerDecorator == null )
        return;

      ScrollViewer scrollViewer1 = new ScrollViewer();
      Border border1 = new Border();
      scrollViewer1.VerticalScrollBarVisibility = ScrollBarVisibility.Auto;
      scrollViewer1.HorizontalScrollBarVisibility = ScrollBarVisibility.Auto;
      scrollViewer1.VerticalAlignment = VerticalAlignment.Stretch;
      scrollViewer1.HorizontalAlignment = HorizontalAlignment.Stretch;
      scrollViewer1.Background = new SolidColorBrush( Color.FromArgb( 255, 192, 192, 192 ) );
      // Each brush is frozen, so it cannot be changed afterwards.
      scrollViewer1.Background.Freeze();
      border1.VerticalAlignment = VerticalAlignment.Center;
      border1.HorizontalAlignment = HorizontalAlignment.Center;
      border1.Background = new SolidColorBrush( Color.FromArgb( 255, 255, 255, 255 ) );
      border1.Background.Freeze();
      border1.BorderBrush = new SolidColorBrush( Color.FromArgb( 255, 64, 64, 64 ) );
      border1.BorderBrush.Freeze();
      border1.BorderThickness = new Thickness( 1.0 );
      // Replacing the decorator's child detaches pageView first. That must happen before pageView
      // is placed in border1, because an element can have only one parent.
      adornerDecorator.Child = scrollViewer1;
      scrollViewer1.Content = border1;
      border1.Child = pageView;
    }
  }

  /// <summary>
  /// Binds a tab to a FlowDocument. Replacing Document raises PropertyChanged so that bound views
  /// update.
  /// </summary>
  public class PrinterPreviewTabItem : IPrinterPreviewTabItem, INotifyPropertyChanged
  {
    private FlowDocument document;

    public PrinterPreviewTabItem( FlowDocument _document )
    {
      document = _document;
    }
    /// <summary>
    /// The tab shows the localised print-preview title as its text.
    /// </summary>
    public override string ToString()
    {
      return Draverio.Common.Properties.Resources.PrintPreview;
    }
    public FlowDocument Document
    {
      get { return document; }
      set { document = value; IvProp( "Document" ); }
    }

    // INotifyPropertyChanged
    public event PropertyChangedEventHandler PropertyChanged;
    public void IvProp( string name )
    {
      PropertyChanged?.Invoke( this, new PropertyChangedEventArgs( name ) );
    }
  }
}
