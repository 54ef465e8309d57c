using Draverio.Common.Programs.Authorizes;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Draverio.Dialogs.Authorizes
{
    public partial class RemoteAuthorizeEditDialog : UserControl, Common.Dialogs.IDialog
    {
        /// <summary>
        /// The order matters. Selecting the first type can replace Core, and OnCoreChanged then
        /// sets the visibility of named controls, which exist only after InitializeComponent.
        /// </summary>
        public RemoteAuthorizeEditDialog()
        {
            this.InitializeComponent();
            // With the default TypeList, which holds only Download, this selects Download, so
            // OnSelectedTypeChanged gives a new dialog a fresh DownloadAuthorize as Core.
            this.SelectedType = this.TypeList.FirstOrDefault();
        }

        /// <summary>
        /// [属性]远程认证对象
        /// </summary>
        public RemoteAuthorize Core
        {
            get { return (RemoteAuthorize)this.GetValue(CoreProperty); }
            set { this.SetValue(CoreProperty, value); }
        }
        /// <summary>
        /// [依赖属性]远程认证对象
        /// </summary>
        public static readonly DependencyProperty CoreProperty =
            DependencyProperty.Register("Core", typeof(RemoteAuthorize), typeof(RemoteAuthorizeEditDialog),
                new PropertyMetadata(null, new PropertyChangedCallback(OnPropertyChanged_Core)));
        /// <summary>
        /// [依赖属性改变事件捕获]远程认证对象
        /// </summary>
        private static void OnPropertyChanged_Core(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is RemoteAuthorizeEditDialog source)
            {
                source.OnCoreChanged(e);
            }
        }
        /// <summary>
        /// 远程认证对象发生改变后触发
        /// </summary>
        /// <param name="e">内含远程认证对象改变前和改变后的数值</param>
        protected virtual void OnCoreChanged(DependencyPropertyChangedEventArgs e)
        {
            // Download authorizations show the download-time controls and force the type to Download.
            // Any other Core, including null, hides those controls.
            if (this.Core is DownloadAuthorize source)
            {
                this.CK_DownloadTime.Visibility = Visibility.Visible;
                this.VX_DownloadTime.Visibility = Visibility.Visible;
                // Reassigning Download re-enters OnSelectedTypeChanged, but Core is already a
                // DownloadAuthorize by then, so no new Core is created and the calls do not loop.
                if(this.SelectedType is null || this.SelectedType.E != Enum_RemoteAuthorizeType.Download)
                {
                    // If TypeList has no Download entry, this sets SelectedType to null.
                    this.SelectedType = this.TypeList.FirstOrDefault(_type => _type.E == Enum_RemoteAuthorizeType.Download);
                }
            }
            else
            {
                this.CK_DownloadTime.Visibility = Visibility.Collapsed;
                this.VX_DownloadTime.Visibility = Visibility.Collapsed;
            }
        }


        /// <summary>
        /// [属性]是否为新建
        /// </summary>
        public bool IsNew
        {
            get { return (bool)this.GetValue(IsNewProperty); }
            set { this.SetValue(IsNewProperty, value); }
        }
        /// <summary>
        /// [依赖属性]是否为新建
        /// </summary>
        public static readonly DependencyProperty IsNewProperty =
            DependencyProperty.Register("IsNew", typeof(bool), typeof(RemoteAuthorizeEditDialog),
                new PropertyMetadata(false, new PropertyChangedCallback(OnPropertyChanged_IsNew)));
        /// <summary>
        /// [依赖属性改变事件捕获]是否为新建
        /// </summary>
        private static void OnPropertyChanged_IsNew(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is RemoteAuthorizeEditDialog source)
            {
                source.OnIsNewChanged(e);
            }
        }
        /// <summary>
        /// [属性]是否为新建发生改变后触发
        /// </summary>
        /// <param name="e">内含是否为新建改变前和改变后的数值</param>
        protected virtual void OnIsNewChanged(DependencyPropertyChangedEventArgs e)
        {
            // The type combo box is editable only while creating; an existing authorization keeps
            // its type.
            this.CB_Type.IsEnabled = this.IsNew;
        }


        /// <summary>
        /// [属性]替换的索引
        /// </summary>
        public int ReplacedIndex
        {
            get { return (int)this.GetValue(ReplacedIndexProperty); }
            set { this.SetValue(ReplacedIndexProperty, value); }
        }
        /// <summary>
        /// [依赖属性]替换的索引
        /// </summary>
        public static readonly DependencyProperty ReplacedIndexProperty =
            DependencyProperty.Register("ReplacedIndex", typeof(int), typeof(RemoteAuthorizeEditDialog),
                new PropertyMetadata(-1, new PropertyChangedCallback(OnPropertyChanged_ReplacedIndex)));
        /// <summary>
        /// [依赖属性改变事件捕获]替换的索引
        /// </summary>
        private static void OnPropertyChanged_ReplacedIndex(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is RemoteAuthorizeEditDialog source)
            {
                source.OnReplacedIndexChanged(e);
            }
        }
        /// <summary>
        /// [属性]替换的索引发生改变后触发
        /// </summary>
        /// <param name="e">内含替换的索引改变前和改变后的数值</param>
        protected virtual void OnReplacedIndexChanged(DependencyPropertyChangedEventArgs e)
        {
        }


        /// <summary>
        /// [属性]可选的远程认证类型列表
        /// </summary>
        public IList<RemoteAuthorizeType> TypeList
        {
            // The default list comes from the property metadata, so it is the same array instance
            // for every dialog that does not set its own list.
            get { return (IList<RemoteAuthorizeType>)this.GetValue(TypeListProperty); }
            set { this.SetValue(TypeListProperty, value); }
        }
        
        /// <summary>
        /// [依赖属性]可选的远程认证类型列表
        /// </summary>
        public static readonly DependencyProperty TypeListProperty =
            DependencyProperty.Register("TypeList", typeof(IList<RemoteAuthorizeType>), typeof(RemoteAuthorizeEditDialog),
                new PropertyMetadata(new RemoteAuthorizeType[] { new RemoteAuthorizeType(Enum_RemoteAuthorizeType.Download) },
                    new PropertyChangedCallback(OnPropertyChanged_TypeList)));
        /// <summary>
        /// [依赖属性改变事件捕获]可选的远程认证类型列表
        /// </summary>
        private static void OnPropertyChanged_TypeList(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is RemoteAuthorizeEditDialog source)
            {
                source.OnTypeListChanged(e);
            }
        }
        /// <summary>
        /// [属性]可选的远程认证类型列表发生改变后触发
        /// </summary>
        /// <param name="e">内含可选的远程认证类型列表改变前和改变后的数值</param>
        protected virtual void OnTypeListChanged(DependencyPropertyChangedEventArgs e)
        {
        }

        
        /// <summary>
        /// [属性]当前选取的远程认证类型
        /// </summary>
        public RemoteAuthorizeType SelectedType
        {
            get { return (RemoteAuthorizeType)this.GetValue(SelectedTypeProperty); }
            set { this.SetValue(SelectedTypeProperty, value); }
        }
        
        /// <summary>
        /// [依赖属性]当前选取的远程认证类型
        /// </summary>
        public static readonly DependencyProperty SelectedTypeProperty =
            DependencyProperty.Register("SelectedType", typeof(RemoteAuthorizeType), typeof(RemoteAuthorizeEditDialog),
                new PropertyMetadata(null, new PropertyChangedCallback(OnPropertyChanged_SelectedType)));
        /// <summary>
        /// [依赖属性改变事件捕获]当前选取的远程认证类型
        /// </summary>
        private static void OnPropertyChanged_SelectedType(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is RemoteAuthorizeEditDialog source)
            {
                source.OnSelectedTypeChanged(e);
            }
        }
        /// <summary>
        /// [属性]当前选取的远程认证类型发生改变后触发
        /// </summary>
        /// <param name="e">内含当前选取的远程认证类型改变前和改变后的数值</param>
        protected virtual void OnSelectedTypeChanged(DependencyPropertyChangedEventArgs e)
        {
            // Choosing Download replaces any Core that is not a DownloadAuthorize with a new empty
            // one, and the previous object is dropped. Other types leave Core unchanged.
            if(this.SelectedType?.E == Enum_RemoteAuthorizeType.Download && !(this.Core is DownloadAuthorize))
            {
                // Setting Core runs OnCoreChanged, which shows the download-time controls.
                this.Core = new DownloadAuthorize();
            }
        }


        /// <summary>
        /// The title is looked up from the localized string table each time it is read.
        /// </summary>
        public object Title { get => Common.App.LS["Dialog.RemoteAuthorize.Edit"]; }

        /// <summary>
        /// “确认”事件句柄，负责响应用户按下“确认”按钮后产生的事件
        /// </summary>
        public event RoutedEventHandler Yes;
        /// <summary>
        /// "取消"事件句柄，负责响应用户按下”取消“按钮后产生的事件
        /// </summary>
        public event RoutedEventHandler No;


        /// <summary>
        /// 执行1次“确认”事件触发操作
        /// </summary>
        private void BN_Yes_Click(object sender, RoutedEventArgs e)
        {
            // The dialog itself is the sender, so handlers read Core, SelectedType and IsNew from
            // it.
            Yes?.Invoke(this, e);
        }

        /// <summary>
        /// 执行1次“取消”事件触发操作
        /// </summary>
        private void BN_No_Click(object sender, RoutedEventArgs e)
        {
            // The dialog itself is the sender; Core is not reset here.
            No?.Invoke(this, e);
        }
    }
}
