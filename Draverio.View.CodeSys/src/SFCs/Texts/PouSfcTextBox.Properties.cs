/*
 * Declares the dependency properties of the SFC text box. Each one registers a static callback
 * that checks the instance type and forwards to a protected virtual hook that subclasses can
 * override. Changes to Mode and Core rerun LoadText, which refills Text from the bound SFC object.
 * Changes to Tick, TickList, TickMax, RectOut, RectIn and IsFreezed rerun UpdateTick, which
 * recomputes opacity, visibility and placement. The Text and List hooks are empty, so changing
 * those two properties triggers nothing in this class.
 */
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using Draverio.Common.Programs.CodeSys.SFCs;

namespace Draverio.View.CodeSys.SFCs.Texts
{
    /// <summary>
    /// プロパティ説明
    /// </summary>
    public partial class PouSfcTextBox
    {
        #region プロパティ/Mode

        /// <summary>プロパティ定義/Mode</summary>
        public static readonly DependencyProperty ModeProperty = DependencyProperty.Register(
            "Mode", typeof(Enum_PouSfcTextBox), typeof(PouSfcTextBox),
            new PropertyMetadata(Enum_PouSfcTextBox.EditText, OnPropertyChanged_Mode));
        /// <summary>プロパティ実装/Mode</summary>
        public Enum_PouSfcTextBox Mode
        {
            // Default is EditText. The value decides which member of Core LoadText copies into
            // Text.
            get { return (Enum_PouSfcTextBox)GetValue(ModeProperty); }
            set { SetValue(ModeProperty, value); }
        }
        /// <summary>プロパティ変更通知/Mode</summary>
        private static void OnPropertyChanged_Mode(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // The type check stops the cast from throwing if the callback is ever invoked with a
            // DependencyObject of another type.
            if (d is PouSfcTextBox)
                ((PouSfcTextBox)d).OnModeChanged(e);
        }
        /// <summary>プロパティ変更通知/Mode</summary>
        protected virtual void OnModeChanged(DependencyPropertyChangedEventArgs e)
        {
            // Switching mode reloads Text right away. For example, on an action, going from
            // EditText to EditFlag replaces its Name with its Flag. WriteValue has no case in
            // LoadText, so Text keeps its current value.
            LoadText();
        }


        #endregion

        #region プロパティ/Tick

        /// <summary>プロパティ定義/Tick</summary>
        public static readonly DependencyProperty TickProperty = DependencyProperty.Register(
            "Tick", typeof(int), typeof(PouSfcTextBox),
            new PropertyMetadata(0, OnPropertyChanged_Tick));
        /// <summary>プロパティ実装/Tick</summary>
        public int Tick
        {
            // Tick is the numerator of the opacity in UpdateTick, and a value of 0 also hides the
            // control.
            get { return (int)GetValue(TickProperty); }
            set { SetValue(TickProperty, value); }
        }
        /// <summary>プロパティ変更通知/Tick</summary>
        private static void OnPropertyChanged_Tick(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is PouSfcTextBox)
                ((PouSfcTextBox)d).OnTickChanged(e);
        }
        /// <summary>プロパティ変更通知/Tick</summary>
        protected virtual void OnTickChanged(DependencyPropertyChangedEventArgs e)
        {
            // Every Tick change reruns the full layout pass, unless IsFreezed is true, in which
            // case UpdateTick returns before changing anything.
            UpdateTick();
        }

        #endregion

        #region プロパティ/TickList

        /// <summary>プロパティ定義/TickList</summary>
        public static readonly DependencyProperty TickListProperty = DependencyProperty.Register(
            "TickList", typeof(int), typeof(PouSfcTextBox),
            new PropertyMetadata(0, OnPropertyChanged_TickList));
        /// <summary>プロパティ実装/TickList</summary>
        public int TickList
        {
            // Default 0. Only its change notification is used here: it reruns UpdateTick.
            get { return (int)GetValue(TickListProperty); }
            set { SetValue(TickListProperty, value); }
        }
        /// <summary>プロパティ変更通知/TickList</summary>
        private static void OnPropertyChanged_TickList(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is PouSfcTextBox)
                ((PouSfcTextBox)d).OnTickListChanged(e);
        }
        /// <summary>プロパティ変更通知/TickList</summary>
        protected virtual void OnTickListChanged(DependencyPropertyChangedEventArgs e)
        {
            // Setting TickList to an equal value raises no callback, because dependency properties
            // notify only when the value actually changes.
            UpdateTick();
        }

        #endregion

        #region プロパティ/TickMax

        /// <summary>プロパティ定義/TickMax</summary>
        public static readonly DependencyProperty TickMaxProperty = DependencyProperty.Register(
            "TickMax", typeof(int), typeof(PouSfcTextBox),
            new PropertyMetadata(10, OnPropertyChanged_TickMax));
        /// <summary>プロパティ実装/TickMax</summary>
        public int TickMax
        {
            // TickMax is the divisor of the opacity. With the default of 10, a Tick of 5 gives an
            // opacity of 0.5 and a Tick of 10 gives full opacity.
            get { return (int)GetValue(TickMaxProperty); }
            set { SetValue(TickMaxProperty, value); }
        }
        /// <summary>プロパティ変更通知/TickMax</summary>
        private static void OnPropertyChanged_TickMax(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is PouSfcTextBox)
                ((PouSfcTextBox)d).OnTickMaxChanged(e);
        }
        /// <summary>プロパティ変更通知/TickMax</summary>
        protected virtual void OnTickMaxChanged(DependencyPropertyChangedEventArgs e)
        {
            UpdateTick();
        }

        #endregion

        #region プロパティ/RectOut

        /// <summary>プロパティ定義/RectOut</summary>
        public static readonly DependencyProperty RectOutProperty = DependencyProperty.Register(
            "RectOut", typeof(Rect), typeof(PouSfcTextBox),
            new PropertyMetadata(new Rect(0, 0, 100, 100), OnPropertyChanged_RectOut));
        /// <summary>プロパティ実装/RectOut</summary>
        public Rect RectOut
        {
            // RectOut is the outer frame in parent coordinates. X and Y are the requested
            // position, and Width and Height size GD_Main. The default is a 100 by 100 square at
            // the origin.
            get { return (Rect)GetValue(RectOutProperty); }
            set { SetValue(RectOutProperty, value); }
        }
        /// <summary>プロパティ変更通知/RectOut</summary>
        private static void OnPropertyChanged_RectOut(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is PouSfcTextBox)
                ((PouSfcTextBox)d).OnRectOutChanged(e);
        }
        /// <summary>プロパティ変更通知/RectOut</summary>
        protected virtual void OnRectOutChanged(DependencyPropertyChangedEventArgs e)
        {
            // Moving or resizing the frame re-clamps it against the parent and may flip the popup
            // side and horizontal alignment.
            UpdateTick();
        }

        #endregion

        #region プロパティ/RectIn

        /// <summary>プロパティ定義/RectIn</summary>
        public static readonly DependencyProperty RectInProperty = DependencyProperty.Register(
            "RectIn", typeof(Rect), typeof(PouSfcTextBox),
            new PropertyMetadata(new Rect(0, 0, 100, 100), OnPropertyChanged_RectIn));
        /// <summary>プロパティ実装/RectIn</summary>
        public Rect RectIn
        {
            // RectIn is the input field's rectangle relative to RectOut. UpdateTick turns it into
            // TB_Text margins.
            get { return (Rect)GetValue(RectInProperty); }
            set { SetValue(RectInProperty, value); }
        }
        /// <summary>プロパティ変更通知/RectIn</summary>
        private static void OnPropertyChanged_RectIn(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is PouSfcTextBox)
                ((PouSfcTextBox)d).OnRectInChanged(e);
        }
        /// <summary>プロパティ変更通知/RectIn</summary>
        protected virtual void OnRectInChanged(DependencyPropertyChangedEventArgs e)
        {
            // Because the margins depend on both rectangles, a change to either one reruns the
            // same update.
            UpdateTick();
        }

        #endregion

        #region プロパティ/Core

        /// <summary>プロパティ定義/Core</summary>
        public static readonly DependencyProperty CoreProperty = DependencyProperty.Register(
            "Core", typeof(IPouSfcObj), typeof(PouSfcTextBox),
            new PropertyMetadata(null, OnPropertyChanged_Core));
        /// <summary>プロパティ実装/Core</summary>
        public IPouSfcObj Core
        {
            // Core is the SFC object being edited. It defaults to null. LoadText only acts when
            // Core matches one of the checked interfaces, so with null Text stays unchanged.
            get { return (IPouSfcObj)GetValue(CoreProperty); }
            set { SetValue(CoreProperty, value); }
        }
        /// <summary>プロパティ変更通知/Core</summary>
        private static void OnPropertyChanged_Core(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is PouSfcTextBox)
                ((PouSfcTextBox)d).OnCoreChanged(e);
        }
        /// <summary>プロパティ変更通知/Core</summary>
        protected virtual void OnCoreChanged(DependencyPropertyChangedEventArgs e)
        {
            // Assigning a new object reloads Text from it according to the current Mode.
            LoadText();
        }

        #endregion

        #region プロパティ/Text

        /// <summary>プロパティ定義/Text</summary>
        public static readonly DependencyProperty TextProperty = DependencyProperty.Register(
            "Text", typeof(string), typeof(PouSfcTextBox),
            new PropertyMetadata(string.Empty, OnPropertyChanged_Text));
        /// <summary>プロパティ実装/Text</summary>
        public string Text
        {
            // Defaults to an empty string. It is written by LoadText, by TB_Text_TextChanged as
            // the user types, from the preview buffer when the control appears, and reset to empty
            // when it hides.
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }
        /// <summary>プロパティ変更通知/Text</summary>
        private static void OnPropertyChanged_Text(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is PouSfcTextBox)
                ((PouSfcTextBox)d).OnTextChanged(e);
        }
        /// <summary>プロパティ変更通知/Text</summary>
        protected virtual void OnTextChanged(DependencyPropertyChangedEventArgs e)
        {

        }

        #endregion

        #region プロパティ/List

        /// <summary>プロパティ定義/List</summary>
        public static readonly DependencyProperty ListProperty = DependencyProperty.Register(
            "List", typeof(IList), typeof(PouSfcTextBox),
            new PropertyMetadata(new List<object>(), OnPropertyChanged_List));
        /// <summary>プロパティ実装/List</summary>
        public IList List
        {
            // The default list is created once, at registration, so every instance that never sets
            // List returns that same object.
            get { return (IList)GetValue(ListProperty); }
            set { SetValue(ListProperty, value); }
        }
        /// <summary>プロパティ変更通知/List</summary>
        private static void OnPropertyChanged_List(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is PouSfcTextBox)
                ((PouSfcTextBox)d).OnListChanged(e);
        }
        /// <summary>プロパティ変更通知/List</summary>
        protected virtual void OnListChanged(DependencyPropertyChangedEventArgs e)
        {

        }

        #endregion

        #region プロパティ/IsFreezed

        /// <summary>プロパティ定義/IsFreezed</summary>
        public static readonly DependencyProperty IsFreezedProperty = DependencyProperty.Register(
            "IsFreezed", typeof(bool), typeof(PouSfcTextBox),
            new PropertyMetadata(false, OnPropertyChanged_IsFreezed));
        /// <summary>プロパティ実装/IsFreezed</summary>
        public bool IsFreezed
        {
            // While true, UpdateTick returns immediately, so opacity, visibility, size and
            // position stay as they were.
            get { return (bool)GetValue(IsFreezedProperty); }
            set { SetValue(IsFreezedProperty, value); }
        }
        /// <summary>プロパティ変更通知/IsFreezed</summary>
        private static void OnPropertyChanged_IsFreezed(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is PouSfcTextBox)
                ((PouSfcTextBox)d).OnIsFreezedChanged(e);
        }
        /// <summary>プロパティ変更通知/IsFreezed</summary>
        protected virtual void OnIsFreezedChanged(DependencyPropertyChangedEventArgs e)
        {
            // Setting IsFreezed back to false reruns UpdateTick, which applies any Tick or
            // rectangle changes made while the control was frozen. Setting it to true also calls
            // UpdateTick, but that call returns at once.
            UpdateTick();
        }

        #endregion

    }
}
