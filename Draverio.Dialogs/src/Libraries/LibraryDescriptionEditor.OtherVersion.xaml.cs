/*
 * User control that keeps a library object in the Core dependency property, which starts as null.
 * Each change of that property goes through a static callback to a virtual hook that does nothing
 * by default.
 */
using System.Windows;
using System.Windows.Controls;
using Draverio.Common;
using Draverio.Common.Mains.Configs;
using Draverio.Common.Mains.Languages;
using Draverio.Common.Mains.LanguageTexts;
using Draverio.Common.Mains.References;
using Draverio.Common.Utilitys.ConstGeneratorUtilitys.CConvert;
using Draverio.Common.Utilitys.InputUtility;
using Draverio.Common.Utilitys.LanguageUtility;
using Draverio.Common.Utilitys.PropertyUtility;

namespace Draverio.Dialogs.Libraries
{
    /// <summary>
    /// LibraryDescriptionEditor.xaml 的交互逻辑
    /// </summary>
    public partial class LibraryDescriptionEditor : UserControl
    {
        public static readonly DependencyProperty CoreProperty =
            DependencyProperty.Register(nameof(Core), typeof(ILibrary), typeof(LibraryDescriptionEditor), new PropertyMetadata(null, OnPropertyChanged_Core));
        public ILibrary Core { get { return (ILibrary)GetValue(CoreProperty); } set { SetValue(CoreProperty, value); } }
        /// <summary>
        /// PropertyMetadata needs a static callback. This one forwards to the instance hook
        /// OnICoreChanged, and the type check skips any other object.
        /// </summary>
        private static void OnPropertyChanged_Core(DependencyObject d, DependencyPropertyChangedEventArgs e) { if (d is LibraryDescriptionEditor) (d as LibraryDescriptionEditor).OnICoreChanged(e); }
        /// <summary>
        /// Override this to react when a different library is bound. As written, it ignores both
        /// the old and the new value.
        /// </summary>
        protected virtual void OnICoreChanged(DependencyPropertyChangedEventArgs e) { }


        public LibraryDescriptionEditor()
        {
            InitializeComponent();
        }
    }
}
