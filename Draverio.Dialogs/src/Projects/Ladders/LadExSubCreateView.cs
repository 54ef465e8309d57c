/*
 * Displays one sub-create item. LadExSubCreateDialog creates one of these per item and sets Core,
 * whose change callback forwards to an overridable hook that is empty here.
 */
using Draverio.Common;
using Draverio.Common.Programs.Ladders;
using System.Windows;
using System.Windows.Controls;

namespace Draverio.Dialogs.Projects.Ladders
{
    public partial class LadExSubCreateView : UserControl
    {
        public LadExSubCreateView() => this.InitializeComponent();

        /// <summary>コア 依存関係プロパティ
        /// </summary>
        public static readonly DependencyProperty CoreProperty = DependencyProperty.Register("Core", typeof(ILadExSubCreate), typeof(LadExSubCreateView), new PropertyMetadata(default(ILadExSubCreate), OnPropertyChanged_Core));
        /// <summary>コア プロパティ
        /// </summary>
        public ILadExSubCreate Core
        {
            // Returns null until the dialog assigns an item.
            get => (ILadExSubCreate)this.GetValue(CoreProperty);
            set => this.SetValue(CoreProperty, value);
        }
        /// <summary>ILadExSubCreate 依存関係プロパティ プロパティ値が変更されたときに呼び出されます。
        /// </summary>
        /// <param name="d">プロパティが変更された依存関係オブジェクト</param>
        /// <param name="e">プロパティの変更点に関する情報。</param>
        static void OnPropertyChanged_Core(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Static callback shared by all instances; it casts d back, ignores any other object,
            // then calls the per-instance hook.
            if (!(d is LadExSubCreateView t)) return;
            t.OnCoreChanged(e);
        }
        /// <summary>コア 依存関係プロパティ が変更されたときに呼び出されます。
        /// </summary>
        /// <param name="e">このプロパティの変更を補助する情報。</param>
        protected virtual void OnCoreChanged(DependencyPropertyChangedEventArgs e)
        {
        }
    }
}
