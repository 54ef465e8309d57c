/*
 * User control whose List dependency property holds the error items to show. Changes to List reach
 * the virtual OnListChanged through a static callback. OnListChanged is empty here, so a subclass
 * overrides it to react to a new list.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

using Draverio.Common.Mains.ErrorLists;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.UI;
using Draverio.View.Mains.ErrorLists;

namespace Draverio.View.Mains.ErrorLists
{
    /// <summary>
    /// Excel互換エラーリスト
    /// </summary>
    public partial class ErrorListExcel : UserControl
    {
        /// <summary>
        /// The default value is one empty IErrorItem array, shared by every control that has no
        /// List set.
        /// </summary>
        public static readonly DependencyProperty ListProperty = DependencyProperty.Register
            (
                nameof(ErrorListExcel.List)
                , typeof(System.Collections.IList)
                , typeof(ErrorListExcel)
                , new PropertyMetadata(new IErrorItem[0] , new PropertyChangedCallback(ErrorListExcel.OnPropertyChanged_List))
            );

        public ErrorListExcel()
        {
            this.InitializeComponent();
        }

        #region プロパティ

        public System.Collections.IList List
        {
            get { return (System.Collections.IList)this.GetValue(ErrorListExcel.ListProperty); }
            set { this.SetValue(ErrorListExcel.ListProperty, value); }
        }

        /// <summary>
        /// WPF calls this static callback for any instance. The type check forwards the change only
        /// to ErrorListExcel objects, including subclasses.
        /// </summary>
        private static void OnPropertyChanged_List(DependencyObject d , DependencyPropertyChangedEventArgs e)
        {
            if (d is ErrorListExcel ui)
            {
                ui.OnListChanged(e);
            }
        }

        /// <summary>
        /// Receives the old and new list in e. It is an empty hook for overriding.
        /// </summary>
        protected virtual void OnListChanged(DependencyPropertyChangedEventArgs e)
        {
        }

        #endregion

    }
}
