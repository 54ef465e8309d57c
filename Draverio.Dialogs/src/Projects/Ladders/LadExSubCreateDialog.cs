/*
 * Lists sub-creates and gives each one a name that no existing ladder and no earlier item already
 * uses, then shows one LadExSubCreateView per item; Yes and No come straight from two buttons.
 * Setting SubCreates drives everything. The change hook clears the panel, converts any non-list
 * sequence to a list and stores that list, which re-enters the hook. Only the pass that receives a
 * list renames the items and builds the views, and the renaming writes Name on the caller's own
 * items.
 */
using Draverio.Common;
using Draverio.Common.Dialogs;
using Draverio.Common.Programs.Ladders;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Draverio.Dialogs.Projects.Ladders
{
    public partial class LadExSubCreateDialog : UserControl, IDialog
    {
        public LadExSubCreateDialog() => this.InitializeComponent();

        /// <summary>ラダー 拡張生成物一覧 依存関係プロパティ
        /// </summary>
        public static readonly DependencyProperty SubCreatesProperty = DependencyProperty.Register("SubCreates", typeof(IEnumerable<ILadExSubCreate>), typeof(LadExSubCreateDialog), new PropertyMetadata(null, OnPropertyChanged_SubCreates));
        /// <summary>ラダー 拡張生成物一覧 プロパティ
        /// </summary>
        public IEnumerable<ILadExSubCreate> SubCreates
        {
            get => (IEnumerable<ILadExSubCreate>)this.GetValue(LadExSubCreateDialog.SubCreatesProperty);
            set => this.SetValue(LadExSubCreateDialog.SubCreatesProperty, value);
        }
        /// <summary>インターフェイス ILadExSubCreate の数え上げ可能コレクション 依存関係プロパティ プロパティ値が変更されたときに呼び出されます。
        /// </summary>
        /// <param name="d">プロパティが変更された依存関係オブジェクト</param>
        /// <param name="e">プロパティの変更点に関する情報。</param>
        static void OnPropertyChanged_SubCreates(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (!(d is LadExSubCreateDialog t)) return;
            t.OnSubCreatesChanged(e);
        }
        /// <summary>ラダー 拡張生成物一覧 依存関係プロパティ が変更されたときに呼び出されます。
        /// </summary>
        /// <param name="e">このプロパティの変更を補助する情報。</param>
        protected virtual void OnSubCreatesChanged(DependencyPropertyChangedEventArgs e)
        {
            // The panel is cleared first, so a null value leaves it empty and a new value never
            // adds to old views.
            this.SP_Views.Children.Clear();
            if (this.SubCreates is null) return;
            // 変換
            if (this.SubCreates is not IList<ILadExSubCreate>)
            {
                // Storing the list raises this hook again; returning here keeps the views from
                // being built twice, because the re-entered call does the work.
                this.SubCreates = this.SubCreates.ToList();
                return;
            }
            var scs = (IList<ILadExSubCreate>)this.SubCreates;
            var pro = App.MC.Pro;
            for (var i = 0; i < scs.Count(); i++)
            {
                var s = scs[i];
                var a = 0;
                var b = false;
                // Every item restarts from DefaultName, so names given by an earlier assignment
                // are dropped.
                s.Name = s.DefaultName;
                do
                {
                    b = false;
                    for (var j = 0; j < pro.LadCount; j++)
                    {
                        if (pro.GetLad(j).Name.Equals(s.Name)) b = true;
                        if (b) break;
                    }
                    // Only items before i are compared, as they already hold their final names.
                    for (var j = 0; j < i; j++)
                    {
                        if (scs[j].Name.Equals(s.Name)) b = true;
                        if (b) break;
                    }
                    // The suffix counter goes up by one for each clash, and the new name is
                    // checked again against both lists; for example, DefaultName Sub with ladders
                    // Sub and Sub_1 already present yields Sub_2.
                    if (b) s.Name = $@"{s.DefaultName}_{a += 1}";
                } while (b);
            }
            foreach (var s in scs)
            {
                var c = new LadExSubCreateView();
                c.Core = s;
                this.SP_Views.Children.Add(c);
            }
        }

        /// <inheritdoc cref="Draverio.Common.Dialogs.IDialog.Title"/>
        public object Title => App.LS[@"Dialog.LadExSubCreate"];

        /// <inheritdoc cref="Draverio.Common.Dialogs.IDialog.Yes"/>
        public event RoutedEventHandler Yes;
        /// <inheritdoc cref="Draverio.Common.Dialogs.IDialog.No"/>
        public event RoutedEventHandler No;

        /// <summary>「はい」クリック時に呼ばれます。
        /// </summary>
        /// <param name="sender">イベント発生原因</param>
        /// <param name="e">イベント引数</param>
        void BN_Yes_Click(object sender, RoutedEventArgs e) => this.Yes?.Invoke(this, e);
        /// <summary>「いいえ」クリック時に呼ばれます。
        /// </summary>
        /// <param name="sender">イベント発生原因</param>
        /// <param name="e">イベント引数</param>
        void BN_No_Click(object sender, RoutedEventArgs e) => this.No?.Invoke(this, e);
    }
}
