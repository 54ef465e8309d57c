/*
 * Shows up to two value boxes for one ladder unit and reports which value is selected. Whenever
 * Core is replaced or the current unit's Type changes, Reset takes the unit's first two values,
 * shows a box for each one present and collapses the rest. It then raises LadValSelected for the
 * first value. A box that gains keyboard focus raises the same event for the value it holds.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Draverio.Common;
using Draverio.Common.Programs.Ladders;

namespace Draverio.Dialogs.Projects.Ladders {
    public partial class LadUnitIOWidget : UserControl {
        /// <summary>Coreプロパティの依存プロパティ</summary>
        public static readonly DependencyProperty CoreProperty =
            DependencyProperty.Register(nameof(Core), typeof(ILadUnit), typeof(LadUnitIOWidget),
                new PropertyMetadata(null, OnPropertyChanged_Core));

        public LadUnitIOWidget() {
            InitializeComponent();
        }

        /// <summary>Coreプロパティ</summary>
        public ILadUnit Core {
            get { return (ILadUnit)GetValue(CoreProperty); }
            set { SetValue(CoreProperty, value); }
        }
        /// <summary>CoreプロパティのDependencyPropertyChangedイベントリスナ</summary>
        private static void OnPropertyChanged_Core(DependencyObject d, DependencyPropertyChangedEventArgs e) {
            if (d is LadUnitIOWidget ladunit) ladunit.OnCoreChanged(e);
        }
        /// <summary>CoreプロパティのDependencyPropertyChangedイベントハンドラ</summary>
        protected void OnCoreChanged(DependencyPropertyChangedEventArgs e) {
            // Moves the PropertyChanged subscription from the old unit to the new one, so only the
            // current unit can trigger Reset.
            if (e.OldValue is ILadUnit o) o.PropertyChanged -= OnUnitPropertyChanged;
            if (e.NewValue is ILadUnit n) n.PropertyChanged += OnUnitPropertyChanged;
            Reset();
        }

        /// <summary>初期化して表示を更新</summary>
        protected void Reset() {
            ILadVal first = null;
            ILadVal second = null;
            if (Core != null) {
                // All three shapes take the same first two values; a null or any other shape
                // leaves both null, so both boxes collapse.
                switch (Core.Type?.Shape?.E) {
                    case Enum_ILadUnitShape.Input: {
                        // The Count checks guard the indexer: a unit with one value fills only the
                        // first box, and a unit with none shows no boxes.
                        if (Core.Count >= 1) first = Core[0];
                        if (Core.Count >= 2) second = Core[1];
                        break;
                    }
                    case Enum_ILadUnitShape.Output: {
                        if (Core.Count >= 1) first = Core[0];
                        if (Core.Count >= 2) second = Core[1];
                        break;
                    }
                    case Enum_ILadUnitShape.HLine: {
                        if (Core.Count >= 1) first = Core[0];
                        if (Core.Count >= 2) second = Core[1];
                        break;
                    }
                }
            }
            if (first != null) {
                UI_Value0.LadVal = first;
                UI_Value0.Visibility = Visibility.Visible;
            } else {
                // The old value is cleared as well as hidden, so a collapsed box keeps nothing
                // from a previous unit.
                UI_Value0.LadVal = null;
                UI_Value0.Visibility = Visibility.Collapsed;
            }
            if (second != null) {
                UI_Value1.LadVal = second;
                UI_Value1.Visibility = Visibility.Visible;
            } else {
                UI_Value1.LadVal = null;
                UI_Value1.Visibility = Visibility.Collapsed;
            }
            // Selection is announced on every Reset that finds a first value, so listeners learn
            // of it without a box being focused; nothing is raised when there is no first value.
            if (first != null) LadValSelected?.Invoke(this, new LadValSelectedEventArgs(first));
        }
        /// <summary>ラベルが選択されたイベント</summary>
        public event LadValSelectedEventHandler LadValSelected;

        /// <summary>UI 値0がフォーカスを得たときのハンドラ</summary>
        private void UI_Value0_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e) {
            // Only an MLadValBox that holds a value raises the event; an empty box, such as one
            // Reset has cleared, stays silent.
            if (!(sender is Common.UI.MLadValBox box)) return;
            if (box.LadVal == null) return;
            LadValSelected?.Invoke(this, new LadValSelectedEventArgs(box.LadVal));
        }
        /// <summary>UI 値1がフォーカスを得たときのハンドラ</summary>
        private void UI_Value1_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e) {
            if (!(sender is Common.UI.MLadValBox box)) return;
            if (box.LadVal == null) return;
            LadValSelected?.Invoke(this, new LadValSelectedEventArgs(box.LadVal));
        }

        private void OnUnitPropertyChanged(object sender, PropertyChangedEventArgs e) {
            // Only Type changes call Reset, because the shape that decides which values are shown
            // is read from Type.
            switch (e.PropertyName) {
                case nameof(ILadUnit.Type): {
                    Reset();
                    break;
                }
            }
        }
    }
}
