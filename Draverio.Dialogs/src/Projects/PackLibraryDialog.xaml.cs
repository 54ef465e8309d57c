/*
 * A WPF user control used as an IDialog whose Yes and No button handlers report the user's choice
 * through the Yes and No events. Namespace, Filename and Comment are string dependency properties,
 * each defaulting to "Common". Each change callback forwards to a protected virtual hook that does
 * nothing here, so a derived control reacts by overriding it. Acting on the answer is left to the
 * event subscribers.
 */
using Draverio.Common;
using Draverio.Common.Dialogs;
using System.CodeDom.Compiler;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace Draverio.Dialogs.Projects
{
    /// <summary>
    /// PackLibraryDialog.xaml の相互作用ロジック
    /// </summary>
    public partial class PackLibraryDialog : UserControl , IDialog
    {

        #region 依存プロパティ

        /// <summary>
        /// The callback runs only when the effective value changes, so the "Common" default itself
        /// never reaches OnNamespaceChanged.
        /// </summary>
        public static readonly DependencyProperty NamespaceProperty = DependencyProperty.Register( "Namespace", typeof(string), typeof(PackLibraryDialog), new PropertyMetadata("Common", new PropertyChangedCallback(OnPropertyChanged_Namespace) ));
        public string Namespace
        {
            get { return (string)GetValue( NamespaceProperty); }
            set { SetValue( NamespaceProperty,  value); }
        }
        private static void OnPropertyChanged_Namespace(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // The type test guards the cast, because the static callback receives a plain
            // DependencyObject.
            if ( d is PackLibraryDialog )
            {
                ((PackLibraryDialog)d).OnNamespaceChanged( e );
            }
        }
        /// <summary>
        /// Empty hook; override it to respond to new Namespace values.
        /// </summary>
        protected virtual void OnNamespaceChanged(DependencyPropertyChangedEventArgs e) { }

        /// <summary>
        /// Same registration pattern and "Common" default as Namespace.
        /// </summary>
        public static readonly DependencyProperty FilenameProperty = DependencyProperty.Register( "Filename", typeof(string), typeof(PackLibraryDialog), new PropertyMetadata("Common", new PropertyChangedCallback(OnPropertyChanged_Filename) ));
        public string Filename
        {
            get { return (string)GetValue( FilenameProperty); }
            set { SetValue( FilenameProperty,  value); }
        }
        private static void OnPropertyChanged_Filename(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if ( d is PackLibraryDialog )
            {
                ((PackLibraryDialog)d).OnFilenameChanged( e );
            }
        }
        protected virtual void OnFilenameChanged(DependencyPropertyChangedEventArgs e) { }

        public static readonly DependencyProperty CommentProperty = DependencyProperty.Register( "Comment", typeof(string), typeof(PackLibraryDialog), new PropertyMetadata("Common", new PropertyChangedCallback(OnPropertyChanged_Comment) ));
        public string Comment
        {
            get { return (string)GetValue( CommentProperty); }
            set { SetValue( CommentProperty,  value); }
        }
        private static void OnPropertyChanged_Comment(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if ( d is PackLibraryDialog )
            {
                ((PackLibraryDialog)d).OnCommentChanged( e );
            }
        }
        protected virtual void OnCommentChanged(DependencyPropertyChangedEventArgs e) { }



        #endregion

        #region イベント

        public event RoutedEventHandler Yes;
        public event RoutedEventHandler No;

        #endregion

        // IDialog メンバ
        public object Title
        {
            get
            {
                // Evaluated on every read, so the title is whatever App.LS returns for this key at
                // that moment.
                return App.LS["Dialog.Library.Pack"];
            }
        }

        public PackLibraryDialog()
        {
            InitializeComponent();
        }


        private void BN_Yes_Click(object sender, RoutedEventArgs e)
        {
            // The null check skips raising when nothing is subscribed; the button's
            // RoutedEventArgs are passed on with this control as sender.
            if (Yes != null) Yes(this, e);
        }

        private void BN_No_Click(object sender, RoutedEventArgs e)
        {
            if (No != null) No(this, e);
        }
    }
}
