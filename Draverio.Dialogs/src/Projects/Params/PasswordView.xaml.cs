using System.Windows;
using System.Windows.Controls;
using Draverio.Common.Params;
using Draverio.Common.Collection;

namespace Draverio.Dialogs.Projects.Params {
    /// <summary>
    /// The project, download, upload and monitor passwords, each typed twice.
    /// </summary>
    public partial class PasswordView : UserControl {
        public static readonly DependencyProperty CoreProperty =
            DependencyProperty.Register("Core", typeof(IPasswordParams), typeof(PasswordView), new PropertyMetadata(null));
        public IPasswordParams Core {
            get { return (IPasswordParams)GetValue(CoreProperty); }
            set { SetValue(CoreProperty, value); }
        }

        public static readonly DependencyProperty ProjectPasswordEnsureProperty =
            DependencyProperty.Register("ProjectPasswordEnsure", typeof(MD5String), typeof(PasswordView), new PropertyMetadata(null));
        /// <summary>The project password typed a second time; the dialog compares it with the first.</summary>
        public MD5String ProjectPasswordEnsure {
            get { return (MD5String)GetValue(ProjectPasswordEnsureProperty); }
            set { SetValue(ProjectPasswordEnsureProperty, value); }
        }

        public static readonly DependencyProperty DownloadPasswordEnsureProperty =
            DependencyProperty.Register("DownloadPasswordEnsure", typeof(MD5String), typeof(PasswordView), new PropertyMetadata(null));
        /// <summary>The download password typed a second time; the dialog compares it with the first.</summary>
        public MD5String DownloadPasswordEnsure {
            get { return (MD5String)GetValue(DownloadPasswordEnsureProperty); }
            set { SetValue(DownloadPasswordEnsureProperty, value); }
        }

        public static readonly DependencyProperty UploadPasswordEnsureProperty =
            DependencyProperty.Register("UploadPasswordEnsure", typeof(MD5String), typeof(PasswordView), new PropertyMetadata(null));
        /// <summary>The upload password typed a second time; the dialog compares it with the first.</summary>
        public MD5String UploadPasswordEnsure {
            get { return (MD5String)GetValue(UploadPasswordEnsureProperty); }
            set { SetValue(UploadPasswordEnsureProperty, value); }
        }

        public static readonly DependencyProperty MonitorPasswordEnsureProperty =
            DependencyProperty.Register("MonitorPasswordEnsure", typeof(MD5String), typeof(PasswordView), new PropertyMetadata(null));
        /// <summary>The monitor password typed a second time; the dialog compares it with the first.</summary>
        public MD5String MonitorPasswordEnsure {
            get { return (MD5String)GetValue(MonitorPasswordEnsureProperty); }
            set { SetValue(MonitorPasswordEnsureProperty, value); }
        }

        public PasswordView() {
            InitializeComponent();
        }
    }
}
