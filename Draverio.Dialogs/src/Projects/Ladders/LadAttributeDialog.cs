/*
 * Shows the attributes of one ladder and lets the user confirm or cancel with the Yes and No
 * events. Setting Lad recomputes two flags from its Sfc part: IsSfc tells whether the ladder has
 * one, and IsSfcAutoActiveStart copies that part's auto-start setting. Both flags are dependency
 * properties whose change callbacks only forward to empty overridable hooks. Nothing in this class
 * writes them back to Lad, so a handler of Yes has to read the flags from the dialog.
 */
using System.Windows;
using System.Windows.Controls;
using M = Draverio.Common.Properties.Resources;
using System;
using Draverio.Common;
using Draverio.Common.Dialogs;
using Draverio.Common.Programs;
using Draverio.Common.Programs.Ladders;

namespace Draverio.Dialogs.Projects.Ladders
{
    public partial class LadAttributeDialog : UserControl, IDialog
    {
        public LadAttributeDialog() => this.InitializeComponent();

        /// <summary>ラダー 依存関係プロパティ
        /// </summary>
        public static readonly DependencyProperty LadProperty = DependencyProperty.Register("Lad", typeof(ILad), typeof(LadAttributeDialog), new PropertyMetadata(default(ILad), OnPropertyChanged_Lad));
        /// <summary>ラダー プロパティ
        /// </summary>
        public ILad Lad
        {
            get => (ILad)this.GetValue(LadAttributeDialog.LadProperty);
            set => this.SetValue(LadAttributeDialog.LadProperty, value);
        }
        /// <summary>ILad 依存関係プロパティ プロパティ値が変更されたときに呼び出されます。
        /// </summary>
        /// <param name="d">プロパティが変更された依存関係オブジェクト</param>
        /// <param name="e">プロパティの変更点に関する情報。</param>
        static void OnPropertyChanged_Lad(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (!(d is LadAttributeDialog t)) return;
            // Forwarding to a virtual method lets a subclass that overrides OnLadChanged act on a
            // new Lad, and the flag update runs only if the override calls the base.
            t.OnLadChanged(e);
        }
        /// <summary>ラダー 依存関係プロパティ が変更されたときに呼び出されます。
        /// </summary>
        /// <param name="e">このプロパティの変更を補助する情報。</param>
        protected virtual void OnLadChanged(DependencyPropertyChangedEventArgs e)
        {
            // A null Lad and a Lad with no Sfc both give false, so IsSfc is true only when an Sfc
            // object exists.
            this.IsSfc = (this.Lad?.Sfc is not null);
            // Comparing with true turns the null from a missing Lad or Sfc into false; for
            // example, a Lad whose Sfc is null sets the flag to false instead of keeping the
            // previous ladder's value.
            this.IsSfcAutoActiveStart = this.Lad?.Sfc?.IsAutoActiveStart == true;
        }

        /// <summary>SFC である否か 依存関係プロパティ
        /// </summary>
        public static readonly DependencyProperty IsSfcProperty = DependencyProperty.Register("IsSfc", typeof(bool), typeof(LadAttributeDialog), new PropertyMetadata(false, OnPropertyChanged_IsSfc));
        /// <summary>SFC である否か プロパティ
        /// </summary>
        public bool IsSfc
        {
            // Stays false until a Lad with an Sfc part is set.
            get => (bool)this.GetValue(LadAttributeDialog.IsSfcProperty);
            set => this.SetValue(LadAttributeDialog.IsSfcProperty, value);
        }
        /// <summary>Boolean 依存関係プロパティ プロパティ値が変更されたときに呼び出されます。
        /// </summary>
        /// <param name="d">プロパティが変更された依存関係オブジェクト</param>
        /// <param name="e">プロパティの変更点に関する情報。</param>
        static void OnPropertyChanged_IsSfc(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Static callback shared by all instances; it casts d back to this type, ignores other
            // objects and hands off to the per-instance hook.
            if (!(d is LadAttributeDialog t)) return;
            t.OnIsSfcChanged(e);
        }
        /// <summary>SFC である否か 依存関係プロパティ が変更されたときに呼び出されます。
        /// </summary>
        /// <param name="e">このプロパティの変更を補助する情報。</param>
        protected virtual void OnIsSfcChanged(DependencyPropertyChangedEventArgs e)
        {
        }

        /// <summary>SFC のステップ 0 が自動で始動するか否か 依存関係プロパティ
        /// </summary>
        public static readonly DependencyProperty IsSfcAutoActiveStartProperty = DependencyProperty.Register("IsSfcAutoActiveStart", typeof(bool), typeof(LadAttributeDialog), new PropertyMetadata(false, OnPropertyChanged_IsSfcAutoActiveStart));
        /// <summary>SFC のステップ 0 が自動で始動するか否か プロパティ
        /// </summary>
        public bool IsSfcAutoActiveStart
        {
            // Recomputed on every Lad change, so a value the user has changed is overwritten if
            // Lad is assigned again before the dialog is read.
            get => (bool)this.GetValue(LadAttributeDialog.IsSfcAutoActiveStartProperty);
            // Setting the same value as before raises no change callback, since WPF compares the
            // old and new values first.
            set => this.SetValue(LadAttributeDialog.IsSfcAutoActiveStartProperty, value);
        }
        /// <summary>Boolean 依存関係プロパティ プロパティ値が変更されたときに呼び出されます。
        /// </summary>
        /// <param name="d">プロパティが変更された依存関係オブジェクト</param>
        /// <param name="e">プロパティの変更点に関する情報。</param>
        static void OnPropertyChanged_IsSfcAutoActiveStart(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (!(d is LadAttributeDialog t)) return;
            t.OnIsSfcAutoActiveStartChanged(e);
        }
        /// <summary>SFC のステップ 0 が自動で始動するか否か 依存関係プロパティ が変更されたときに呼び出されます。
        /// </summary>
        /// <param name="e">このプロパティの変更を補助する情報。</param>
        protected virtual void OnIsSfcAutoActiveStartChanged(DependencyPropertyChangedEventArgs e)
        {
        }

        /// <inheritdoc cref="Draverio.Common.Dialogs.IDialog.Title"/>
        public object Title => App.LS[@"Dialog.Ladders.Attributes"];

        /// <inheritdoc cref="Draverio.Common.Dialogs.IDialog.Yes"/>
        public event RoutedEventHandler Yes;
        /// <inheritdoc cref="Draverio.Common.Dialogs.IDialog.No"/>
        public event RoutedEventHandler No;

        /// <summary>「はい」ボタンクリック時に呼ばれます
        /// </summary>
        /// <param name="sender">イベント発生原因のオブジェクト</param>
        /// <param name="e">イベント時引数</param>
        void BN_Yes_Click(object sender, RoutedEventArgs e) => this.Yes?.Invoke(this, e);
        /// <summary>「いいえ」ボタンクリック時に呼ばれます
        /// </summary>
        /// <param name="sender">イベント発生原因のオブジェクト</param>
        /// <param name="e">イベント時引数</param>
        void BN_No_Click(object sender, RoutedEventArgs e) => this.No?.Invoke(this, e);
    }
}
