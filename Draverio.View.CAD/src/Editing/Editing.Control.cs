/*
 * Shows the inputs of the current CAD editing step as a row of value boxes, and passes typed
 * values and key commands back to the step and the editing session. AttachStep builds the row from
 * the step's input type list. UpdateInput copies the step's current values into the boxes and
 * focuses the box at the current input index, and ApplyInput parses the boxes back and hands the
 * result to the step. Keys pressed in any box drive decide, cancel, undo, moving to the next input
 * and opening one shared context menu. That menu lists either the step's named choices or
 * alternative mouse action steps. While a step is attached, the name label sits at child 0, so
 * value boxes start at child 1.
 */
using Draverio.Common.Maths.Geometries;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Draverio.Core.CAD;
using Draverio.Common.Properties;
using Draverio.GL;
using Draverio.View.CAD.Editing.Steps;


namespace Draverio.View.CAD.Editing {
    public class CADEditingTextBox : UserControl {
        private CADEditing editing;
        /// <summary>
        /// Step whose inputs are shown; null while nothing is attached, which UpdateInput treats as
        /// no values and ApplyInput as nothing to do.
        /// </summary>
        private CADEditingStep step;

        private CADEditingName editingname;
        private StackPanel stackpanel;
        private ContextMenu inputselectmenu;

        /// <summary>
        /// Set when Ctrl was held together with another key since the last Ctrl press, so releasing
        /// Ctrl then raises no CtrlUp.
        /// </summary>
        private bool iscombinedwithctrlkey;
        /// <summary>
        /// Zero-based index of the value box being edited, counted from the first box after the
        /// name label; the box itself is child inputingindex + 1.
        /// </summary>
        private int inputingindex;

        public CADEditingTextBox(CADEditing _editing) {
            this.editing = _editing;
            this.editingname = new CADEditingName();
            this.stackpanel = new StackPanel();
            this.inputselectmenu = new ContextMenu();
            this.iscombinedwithctrlkey = false;
            this.inputingindex = 0;

            this.stackpanel.Orientation = Orientation.Horizontal;
            

            // The shared menu opens just below this control, both for the named choices and for
            // the optional step list.
            this.inputselectmenu.PlacementTarget = this;
            this.inputselectmenu.Placement = System.Windows.Controls.Primitives.PlacementMode.Bottom;

            // A null background leaves empty areas of the control out of WPF hit testing;
            // Focusable lets UpdateInput fall back to focusing the control itself when no box is
            // at the current index.
            this.Background = null;
            this.Content = this.stackpanel;
            this.Focusable = true;
        }

        public CADEditing Editing {
            get { return editing; }
        }

        public void AttachStep(CADEditingStep _step) {
            // Clearing first unhooks the handlers of the old boxes, so rebuilding for the same
            // step does not keep duplicate subscriptions.
            this.DetachStep();

            this.step = _step;
            this.inputingindex = 0;
            if (this.step != null) {
                this.editingname.Text = this.step.InputDescription;
                // Tells the label whether the step offers any named choices for the Down key menu.
                this.editingname.CanSelectMore = this.step.InputSelectList.Count() > 0;
                this.stackpanel.Children.Add(this.editingname);
                for (int i = 0; i < this.step.InputTypeList.Count(); i++) {
                    Type etype = this.step.InputTypeList[i];
                    string unit = this.step.InputNameList[i];
                    // A point takes two boxes, x then y, with no unit shown, so the fill and parse
                    // loops step over two children for each point.
                    if (etype == typeof(PointF)) {
                        CADEditingValueBox xbox = new CADEditingValueBox();
                        CADEditingValueBox ybox = new CADEditingValueBox();
                        xbox.OnlyInt = false;
                        ybox.OnlyInt = false;
                        xbox.UnitName = string.Empty;
                        ybox.UnitName = string.Empty;
                        xbox.IsVisibleChanged += this.CADEditingValueBox_IsVisibleChanged;
                        xbox.PreviewKeyDown += this.CADEditingValueBox_PreviewKeyDown;
                        xbox.PreviewKeyUp += this.CADEditingValueBox_PreviewKeyUp;
                        ybox.IsVisibleChanged += this.CADEditingValueBox_IsVisibleChanged;
                        ybox.PreviewKeyDown += this.CADEditingValueBox_PreviewKeyDown;
                        ybox.PreviewKeyUp += this.CADEditingValueBox_PreviewKeyUp;
                        this.stackpanel.Children.Add(xbox);
                        this.stackpanel.Children.Add(ybox);
                    }
                    else if (etype == typeof(float)) {
                        CADEditingValueBox ebox = new CADEditingValueBox();
                        ebox.OnlyInt = false;
                        ebox.UnitName = unit;
                        ebox.IsVisibleChanged += this.CADEditingValueBox_IsVisibleChanged;
                        ebox.PreviewKeyDown += this.CADEditingValueBox_PreviewKeyDown;
                        ebox.PreviewKeyUp += this.CADEditingValueBox_PreviewKeyUp;
                        this.stackpanel.Children.Add(ebox);
                    }
                    else if (etype == typeof(int)) {
                        CADEditingValueBox ebox = new CADEditingValueBox();
                        ebox.OnlyInt = true;
                        ebox.UnitName = unit;
                        ebox.IsVisibleChanged += this.CADEditingValueBox_IsVisibleChanged;
                        ebox.PreviewKeyDown += this.CADEditingValueBox_PreviewKeyDown;
                        ebox.PreviewKeyUp += this.CADEditingValueBox_PreviewKeyUp;
                        this.stackpanel.Children.Add(ebox);
                    }
                    else if (etype == typeof(string)) {
                        CADEditingValueBox ebox = new CADEditingValueBox();
                        ebox.UnitName = unit;
                        ebox.IsVisibleChanged += this.CADEditingValueBox_IsVisibleChanged;
                        ebox.PreviewKeyDown += this.CADEditingValueBox_PreviewKeyDown;
                        ebox.PreviewKeyUp += this.CADEditingValueBox_PreviewKeyUp;
                        this.stackpanel.Children.Add(ebox);
                    }
                }
            }
            // Fills the new boxes from the step and focuses box zero, since inputingindex was
            // reset above.
            this.UpdateInput();
        }
        /// <summary>
        /// Leaves the stack panel empty, name label included, and resets the step and the index.
        /// </summary>
        public void DetachStep() {
            foreach (UIElement e in this.stackpanel.Children) {
                if (e is CADEditingValueBox) {
                    CADEditingValueBox tb = (CADEditingValueBox)e;
                    tb.IsVisibleChanged -= this.CADEditingValueBox_IsVisibleChanged;
                    tb.PreviewKeyDown -= this.CADEditingValueBox_PreviewKeyDown;
                    tb.PreviewKeyUp -= this.CADEditingValueBox_PreviewKeyUp;
                }
            }
            this.stackpanel.Children.Clear();
            this.step = null;
            this.inputingindex = 0;
        }
        
        public void UpdateInput() {
            // Values are matched to boxes by their runtime type, with i as the child cursor
            // starting after the label; for example values (PointF(3,4), 10f) put 3 and 4 in
            // children 1 and 2 and 10 in child 3.
            object[] values = this.step != null ? this.step.InputBack() : new object[0];
            int i = 1;
            for (int j = 0; j < values.Count(); j++) {
                object value = values[j];
                if (value is PointF) {
                    PointF point = (PointF)value;
                    // Stops filling, rather than throwing, once the row has fewer boxes than the
                    // values need.
                    if (i + 1 >= this.stackpanel.Children.Count) break;
                    CADEditingValueBox tbx = this.stackpanel.Children[i] as CADEditingValueBox;
                        CADEditingValueBox tby = this.stackpanel.Children[i + 1] as CADEditingValueBox;
                        if (tbx == null || tby == null) break;
                            tbx.SetValue(point.X);
                            tby.SetValue(point.Y);
                            i += 2;
                }
                else if (value is float) {
                    float value_float = (float)value;
                    if (i >= this.stackpanel.Children.Count) break;

                    CADEditingValueBox tb = this.stackpanel.Children[i] as CADEditingValueBox;
                        tb.SetValue(value_float);
                        i++;
                }
                else if (value is int) {
                    int value_int = (int)value;
                    if (i >= this.stackpanel.Children.Count) break;

                    CADEditingValueBox tb = this.stackpanel.Children[i] as CADEditingValueBox;
                        tb.SetValue(value_int);
                        i++;
                }
                else if (value is string) {
                    string value_string = (string)value;
                    if (i >= this.stackpanel.Children.Count) break;

                    CADEditingValueBox tb = this.stackpanel.Children[i] as CADEditingValueBox;
                        tb.Text = value_string;
                        i++;
                }
            }
            // After filling, focus goes to the box at inputingindex with its text selected so
            // typing replaces it; if the index is past the last child, the control itself takes
            // focus.
            if (this.inputingindex + 1 < this.stackpanel.Children.Count) {
                this.stackpanel.Children[this.inputingindex + 1].KeyboardFocusAsync(false);
                if (this.stackpanel.Children[this.inputingindex + 1] is CADEditingValueBox) {
                    ((CADEditingValueBox)this.stackpanel.Children[this.inputingindex + 1]).SelectAll();
                }
            }
            else {
                this.KeyboardFocusAsync(false);
            }
        }
        public void ApplyInput() {
            if (this.step == null) return;
            // Starting from the step's current values means an entry whose box fails to parse
            // keeps its previous value rather than becoming zero.
            object[] value = this.step.InputBack();
            int i = 1;
            for (int j = 0; j < value.Count(); j++) {
                // Here boxes are read by the declared input type, and the loop stops at the
                // shorter of the value and type lists.
                if (j >= this.step.InputTypeList.Count) break;
                Type etype = this.step.InputTypeList[j];
                if (etype == typeof(PointF)) {
                    if (i + 1 >= this.stackpanel.Children.Count) break;
                    CADEditingValueBox vbx = this.stackpanel.Children[i] as CADEditingValueBox;
                    CADEditingValueBox vby = this.stackpanel.Children[i + 1] as CADEditingValueBox;
                    float vx = 0f;
                    float vy = 0f;
                    
                    // The cursor advances before parsing, so a failed parse still skips this
                    // input's boxes and the next input reads its own box.
                    i += 2;
                    if (vbx != null && vby != null && vbx.TryGetFloatValue(out vx) && vby.TryGetFloatValue(out vy)) {
                        value[j] = new PointF(vx, vy);
                    }
                }
                else if (etype == typeof(float)) {
                    if (i >= this.stackpanel.Children.Count) break;
                    CADEditingValueBox vb = this.stackpanel.Children[i] as CADEditingValueBox;
                    float v = 0f;
                    i++;
                    if (vb != null && vb.TryGetFloatValue(out v)) {
                        value[j] = v;
                    }
                }
                else if (etype == typeof(int)) {
                    if (i >= this.stackpanel.Children.Count) break;
                    CADEditingValueBox vb = this.stackpanel.Children[i] as CADEditingValueBox;
                    int v = 0;
                    i++;
                    if (vb != null && vb.TryGetIntValue(out v)) {
                        value[j] = v;
                    }
                }
                else if (etype == typeof(string)) {
                    if (i >= this.stackpanel.Children.Count) break;
                    CADEditingValueBox vb = this.stackpanel.Children[i] as CADEditingValueBox;
                    i++;
                    value[j] = vb.Text;
                }
            }
            // The step receives the whole array, changed and unchanged entries alike.
            this.step.InputModify(value);
        }
        public void InputingNext() {
            // Commits what was typed before the index moves, so the value is not lost when
            // UpdateInput refills the boxes.
            this.ApplyInput();
            // Count - 1 is the number of value boxes, so the index wraps after the last box; for
            // example label, x, y and length make four children, and Tab from index 2 gives 3,
            // which wraps to 0.
            if (++this.inputingindex >= this.stackpanel.Children.Count - 1) {
                this.inputingindex = 0;
            }
            this.UpdateInput();
        }
        public void OpenInputSelectMenu() {
            // Click handlers of the previous entries are removed before clearing, whichever of the
            // two menu builders created them.
            foreach (object i in this.inputselectmenu.Items) {
                ((MenuItem)i).Click -= this.OnInputSelected;
            }
            this.inputselectmenu.Items.Clear();
            // Entries carry no Tag and are added in list order, which OnInputSelected relies on to
            // map a clicked item back to its InputSelectList index.
            foreach (string str in this.step.InputSelectList) {
                MenuItem item = new MenuItem();
                item.Header = str;
                item.Click += this.OnInputSelected;
                this.inputselectmenu.Items.Add(item);
            }
            this.inputselectmenu.IsOpen = true;
        }
        public void OpenOptionalSelectMenu(IList<Tuple<CADMouseActionStep, string>> optionals) {
            foreach (object i in this.inputselectmenu.Items) {
                ((MenuItem)i).Click -= this.OnInputSelected;
            }
            this.inputselectmenu.Items.Clear();
            foreach (Tuple<CADMouseActionStep, string> str in optionals) {
                MenuItem item = new MenuItem();
                // The Tag holds the step to switch to, which OnInputSelected checks before any
                // index lookup.
                item.Tag = str.Item1;
                item.Header = str.Item2;
                item.Click += this.OnInputSelected;
                this.inputselectmenu.Items.Add(item);
            }
            this.inputselectmenu.IsOpen = true;
        }
        public bool IsInputSelectMenuOpened() {
            return this.inputselectmenu.IsOpen;
        }
        /// <summary>
        /// Raised when Ctrl is pressed and released in a value box with no other key in between.
        /// </summary>
        public event RoutedEventHandler CtrlUp;

        private void CADEditingValueBox_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e) {
            // Only the box at the current index takes focus, and only when it turns visible, since
            // WPF gives no keyboard focus to an element that is not visible; this covers a box
            // that was not yet shown when UpdateInput asked for focus.
            if (!(bool)e.OldValue &&
                (bool)e.NewValue &&
                this.inputingindex + 1 < this.stackpanel.Children.Count &&
                sender == this.stackpanel.Children[this.inputingindex + 1]) {
                this.stackpanel.Children[this.inputingindex + 1].KeyboardFocusAsync(false);
            }
        }
        private void CADEditingValueBox_PreviewKeyDown(object sender, KeyEventArgs e) {
            Key key = e.Key;
            // Key.System carries keys pressed with Alt, whose real key is in SystemKey.
            if (key == Key.System) {
                key = e.SystemKey;
            }
            switch (key) {
                case Key.LeftCtrl:
                case Key.RightCtrl:
                    // A new Ctrl press starts a fresh combination; with more than one optional
                    // step, the press also opens the optional step menu.
                    this.iscombinedwithctrlkey = false;
                    if (this.step is CADMouseActionStep) {
                        CADMouseActionStep mstep = (CADMouseActionStep)this.step;
                        if (mstep.Optionals.Count > 1) {
                            this.OpenOptionalSelectMenu(mstep.Optionals);
                            return;
                        }
                    }
                    break;
                case Key.Return:
                    // With Ctrl held, Return, Escape, Tab and Down only mark the Ctrl press as
                    // combined, so they run no command and suppress the later CtrlUp.
                    if ((Keyboard.Modifiers & ModifierKeys.Control) != 0) {
                        this.iscombinedwithctrlkey = true;
                        return;
                    }
                    // Without Ctrl, Return decides, Escape cancels, Tab commits and moves to the
                    // next box, and Down opens the named choices menu.
                    this.editing.Decide();
                    return;
                case Key.Escape:
                    if ((Keyboard.Modifiers & ModifierKeys.Control) != 0) {
                        this.iscombinedwithctrlkey = true;
                        return;
                    }
                    this.editing.Cancel();
                    return;
                case Key.Tab:
                    if ((Keyboard.Modifiers & ModifierKeys.Control) != 0) {
                        this.iscombinedwithctrlkey = true;
                        return;
                    }
                    this.InputingNext();
                    return;
                case Key.Z:
                    if ((Keyboard.Modifiers & ModifierKeys.Control) != 0) {
                        this.iscombinedwithctrlkey = true;
                        // Ctrl+Z is the one Ctrl combination here that runs a command, undoing
                        // through the editing session.
                        this.editing.Undo();
                        return;
                    }
                    break;
                case Key.Down:
                    if ((Keyboard.Modifiers & ModifierKeys.Control) != 0) {
                        this.iscombinedwithctrlkey = true;
                        return;
                    }
                    this.OpenInputSelectMenu();
                    return;
                default:
                    // Any other key with Ctrl held still counts as a combination, so Ctrl+C and
                    // the like do not raise CtrlUp.
                    if ((Keyboard.Modifiers & ModifierKeys.Control) != 0) {
                        this.iscombinedwithctrlkey = true;
                    }
                    break;
            }
        }
        private void CADEditingValueBox_PreviewKeyUp(object sender, KeyEventArgs e) {
            Key key = e.Key;
            if (key == Key.System) {
                key = e.SystemKey;
            }
            switch (key) {
                case Key.LeftCtrl:
                case Key.RightCtrl:
                    // A release after a combination only clears the flag; a lone press and release
                    // raises CtrlUp with the key event arguments.
                    if (this.iscombinedwithctrlkey) {
                        this.iscombinedwithctrlkey = false;
                        return;
                    }
                    this.CtrlUp?.Invoke(this, e);
                    return;
            }
        }
        private void OnInputSelected(object sender, RoutedEventArgs e) {
            if (!(sender is MenuItem)) return;
            MenuItem m = (MenuItem)sender;
            // Items from OpenOptionalSelectMenu switch the editing session to the tagged step
            // after loading it from the current one; the as cast passes null when the current step
            // is not a mouse action step.
            if (m.Tag is CADMouseActionStep) {
                CADMouseActionStep n = (CADMouseActionStep)m.Tag;
                n.Load(this.step as CADMouseActionStep);
                this.editing.Step = n;
                return;
            }
            // Otherwise the item's position in the menu is its index in InputSelectList; base
            // point, give up and exit, matched by their localized resource text, go to the editing
            // session as SettingBasePoint, Undo and Cancel.
            for (int i = 0; i < this.inputselectmenu.Items.Count; i++) {
                if (this.inputselectmenu.Items[i] == sender) {
                    string head = this.step.InputSelectList[i];
                    if (head.Equals(Draverio.Common.Properties.Resources.MC_Base_Point)) {
                        this.editing.SettingBasePoint();
                    }
                    else if (head.Equals(Draverio.Common.Properties.Resources.MC_Give_Up)) {
                        this.editing.Undo();
                    }
                    else if (head.Equals(Draverio.Common.Properties.Resources.MC_Exit)) {
                        this.editing.Cancel();
                    }
                    else {
                        // Any other choice goes to the step, and the row is then rebuilt from the
                        // step, which resets the index to the first box.
                        this.step.InputSelect(i);
                        this.AttachStep(this.step);
                    }
                }
            }
        }
    }
}
