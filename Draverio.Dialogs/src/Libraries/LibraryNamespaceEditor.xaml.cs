/*
 * Holds a library in the Core dependency property and sends each change to a virtual hook that
 * does nothing in this class, so any reaction to a new library is left to subclasses.
 */
using Draverio.Common;
using Draverio.Common.Libraries.Values;
using System.Windows;
using System.Windows.Controls;

namespace Draverio.Dialogs.Libraries
{
    /// <summary>
    /// LibraryNamespaceEditor.xaml 的交互逻辑
    /// </summary>
    public partial class LibraryNamespaceEditor : UserControl
    {
        /// <summary>
        /// Registered with a null default, and its static callback runs only when a different
        /// library is assigned.
        /// </summary>
        public static readonly DependencyProperty CoreProperty = DependencyProperty.Register
            ("Core", typeof(ILibrary), typeof(LibraryNamespaceEditor), new PropertyMetadata(null, OnPropertyChanged_Core));

        public LibraryNamespaceEditor()
        {
            InitializeComponent();
        }

        public ILibrary Core
        {
            get { return (ILibrary)GetValue(CoreProperty); }
            set { SetValue(CoreProperty, value); }
        }
        private static void OnPropertyChanged_Core(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is LibraryNamespaceEditor)
            {
                ((LibraryNamespaceEditor)d).OnCoreChanged(e);
            }
        }
        /// <summary>
        /// Empty hook, so overriders don't need to call the base.
        /// </summary>
        protected virtual void OnCoreChanged(DependencyPropertyChangedEventArgs e)
        {

        }
    }
}
