/*
 * A WPF user control for entering one program instruction as a line of text. Each change of Text
 * is re-parsed into an instruction name and a list of arguments. The name is resolved through the
 * ladder, STL and FBD unit-type parsers, and the results are published as dependency properties.
 * The same pass fills a suggestion popup that keyboard keys or PopupSelect can apply back into
 * Text. Tick, TickMax and Target drive the fade, row height and on-canvas position in UpdateTick,
 * and the Yes, No, Select and Help events hand the final decision to the host.
 */
namespace Draverio.View.Programs.Ladders
{
    using Draverio.Common;
    using Draverio.Common.Programs.Devices;
    using Draverio.Common.Programs.FBDs;
    using Draverio.Common.Programs.FuncBlocks;
    using Draverio.Common.Programs.Ladders;
    using Draverio.Common.Programs.Modbuses;
    using Draverio.Common.Programs.STLs;
    using Draverio.Common.Programs.STs;
    using Draverio.Common.Programs.Values;
    using Draverio.Common.Programs.PlsBlocks;
    using Draverio.Core.Programs.Devices;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using Draverio.Core.Programs.Ladders;
    using Draverio.Common.Collection;
    using Draverio.Core.Programs.STLs;
    using Draverio.Core.Programs.FBDs;
    using Draverio.View.Programs.Ladders.Lines;
    using static Draverio.Common.App;

    /// <summary>
    /// Interaction logic for LadTextLineBox.xaml
    /// </summary>
    public partial class LadTextLineBox : UserControl
    {
        #region Constructors

        /// <summary>
        /// 构造的方法。
        /// </summary>
        public LadTextLineBox()
        {
            // Loads the XAML part that defines TB_Text, UI_Popup, DP_Main, GD_Main, RD_0, RD_1 and
            // the buttons; every handler below refers to those elements.
            InitializeComponent();
        }

        #endregion

        #region Dependency Properties

        /// <summary>
        /// 梯形图。
        /// <para>用于读写列表。</para>
        /// </summary>
        public ILad Lad
        {
            // Parsing reads Lad.ProgType as soon as a name is completed or left unterminated, so
            // Lad must be set before any non-empty text arrives. Otherwise the resulting exception
            // is swallowed in OnTextChanged and no parse result is published.
            get { return (ILad)GetValue(LadProperty); }
            set { SetValue(LadProperty, value); }
        }
        public static readonly DependencyProperty LadProperty = DependencyProperty.Register("Lad", typeof(ILad), typeof(LadTextLineBox), new PropertyMetadata(null, OnPropertyChanged_Lad));
        /// <summary>
        /// Each property in this class uses the same pattern: the static callback checks the sender
        /// type and forwards to a virtual On...Changed hook. Subclasses react to a change by
        /// overriding that hook.
        /// </summary>
        private static void OnPropertyChanged_Lad(DependencyObject d, DependencyPropertyChangedEventArgs e) { if (d is LadTextLineBox) { ((LadTextLineBox)d).OnLadChanged(e); } }
        /// <summary>
        /// Changing Lad does not re-run the parse; the new program type only takes effect on the
        /// next Text change.
        /// </summary>
        protected virtual void OnLadChanged(DependencyPropertyChangedEventArgs e) { }

        /// <summary>
        /// 控件的拖动动画。
        /// </summary>
        public Int32 Tick
        {
            get { return (Int32)GetValue(TickProperty); }
            set { SetValue(TickProperty, value); }
        }
        public static readonly DependencyProperty TickProperty = DependencyProperty.Register("Tick", typeof(Int32), typeof(LadTextLineBox), new PropertyMetadata(0, OnPropertyChanged_Tick));
        private static void OnPropertyChanged_Tick(DependencyObject d, DependencyPropertyChangedEventArgs e) { if (d is LadTextLineBox) { ((LadTextLineBox)d).OnTickChanged(e); } }
        /// <summary>
        /// Tick, TickList, TickMax and Target all funnel into UpdateTick, so the opacity, size and
        /// position are recomputed whenever any one of them moves.
        /// </summary>
        protected virtual void OnTickChanged(DependencyPropertyChangedEventArgs e)
        {
            UpdateTick();
        }

        /// <summary>
        /// 控件的拖动道具。
        /// </summary>
        public Int32 TickList
        {
            get { return (Int32)GetValue(TickListProperty); }
            set { SetValue(TickListProperty, value); }
        }
        public static readonly DependencyProperty TickListProperty = DependencyProperty.Register("TickList", typeof(Int32), typeof(LadTextLineBox), new PropertyMetadata(0, OnPropertyChanged_TickList));
        private static void OnPropertyChanged_TickList(DependencyObject d, DependencyPropertyChangedEventArgs e) { if (d is LadTextLineBox) { ((LadTextLineBox)d).OnTickListChanged(e); } }
        protected virtual void OnTickListChanged(DependencyPropertyChangedEventArgs e)
        {
            UpdateTick();
        }

        /// <summary>
        /// 控件的拖动最大值。
        /// </summary>
        public Int32 TickMax
        {
            get { return (Int32)GetValue(TickMaxProperty); }
            set { SetValue(TickMaxProperty, value); }
        }
        /// <summary>
        /// Defaults to 10, so a Tick of 10 gives full opacity and a Tick of 0 hides the control.
        /// </summary>
        public static readonly DependencyProperty TickMaxProperty = DependencyProperty.Register("TickMax", typeof(Int32), typeof(LadTextLineBox), new PropertyMetadata(10, OnPropertyChanged_TickMax));
        private static void OnPropertyChanged_TickMax(DependencyObject d, DependencyPropertyChangedEventArgs e) { if (d is LadTextLineBox) { ((LadTextLineBox)d).OnTickMaxChanged(e); } }
        protected virtual void OnTickMaxChanged(DependencyPropertyChangedEventArgs e)
        {
            UpdateTick();
        }

        /// <summary>
        /// 选择之后，目标指定的位置。
        /// </summary>
        public Point Target
        {
            get { return (Point)GetValue(TargetProperty); }
            set { SetValue(TargetProperty, value); }
        }
        /// <summary>
        /// Target is the requested top-left corner on the parent; UpdateTick clamps it into the
        /// parent's bounds before applying it.
        /// </summary>
        public static readonly DependencyProperty TargetProperty = DependencyProperty.Register("Target", typeof(Point), typeof(LadTextLineBox), new PropertyMetadata(new Point(0, 0), OnPropertyChanged_Target));
        private static void OnPropertyChanged_Target(DependencyObject d, DependencyPropertyChangedEventArgs e) { if (d is LadTextLineBox) { ((LadTextLineBox)d).OnTargetChanged(e); } }
        protected virtual void OnTargetChanged(DependencyPropertyChangedEventArgs e)
        {
            UpdateTick();
        }

        /// <summary>
        /// 指令的输入文本内容。
        /// </summary>
        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }
        public static readonly DependencyProperty TextProperty = DependencyProperty.Register("Text", typeof(string), typeof(LadTextLineBox), new PropertyMetadata(string.Empty, OnPropertyChanged_Text));
        private static void OnPropertyChanged_Text(DependencyObject d, DependencyPropertyChangedEventArgs e) { if (d is LadTextLineBox) { ((LadTextLineBox)d).OnTextChanged(e); } }
        /// <summary>
        /// Parses Text in one pass with a small state machine over Enum_LadTextLineBox. The first
        /// token is the instruction name and each further token is an argument. It then publishes
        /// the parse result and rebuilds the suggestion list for the token being typed.
        /// </summary>
        protected virtual void OnTextChanged(DependencyPropertyChangedEventArgs e)
        {
            try
            {
                // A null Text leaves every published property unchanged; an empty string runs
                // through and resets the state to Start with a closed list.
                if (this.Text == null) { return; }

                // en moves Start → UnitTypeStart → UnitType while the name is typed, and then
                // alternates between ArgumentStart (after a separator) and Argument (inside a
                // token).
                Enum_LadTextLineBox en = Enum_LadTextLineBox.Start;
                // Counts completed arguments. After "LD X0 " it is 1, while "LD X0" leaves it at 0
                // because the last argument is still open.
                int ei = 0;

                ILadUnitType unittype = null;
                IStlUnitType stlunittype = null;
                IFbdUnitType fbdunittype = null;
                Enum_LogicalRelation logicalrelation = Enum_LogicalRelation.None;

                string unittypename = string.Empty;
                // Holds every argument token, including a final one that has not been terminated
                // by a separator.
                List<string> arguments = new List<string>();
                bool isrisingedge = false;
                
                // True between an opening and a closing double quote. Inside quotes, separators
                // are kept as text, so "a b" in quotes is one argument.
                bool isargstr = false;
                StringBuilder sb = new StringBuilder();
                // Set by a backslash, so that the next character is taken as an escape.
                bool isslash = false;

                foreach (char ch in this.Text)
                {
                    bool isadd = false;
                    
                    // Every character moves Start on, so Start survives only for empty text.
                    if (en == Enum_LadTextLineBox.Start) { en = Enum_LadTextLineBox.UnitTypeStart; }

                    // Escape rules: a backslash followed by n or t becomes a newline or tab, and
                    // any other non-separator is taken literally, so \" gives a quote and \\ a
                    // backslash. A backslash before an unquoted separator is kept as a backslash
                    // and the token ends. Quote characters themselves are never stored, and
                    // char.IsSeparator matches Unicode space, line and paragraph separators, so a
                    // tab does not split tokens.
                    if (ch == '\\' && !isslash ) { isslash = true; }
                    else if (!char.IsSeparator(ch) && isslash) { 
                        switch (ch)
                        {
                            case 'n': sb.Append('\n'); break;
                            case 't': sb.Append('\t'); break;
                            default: sb.Append(ch); break;
                        }
                        isslash = false;
                    }
                    else if (ch == '"' && !isargstr) { isargstr = true; }
                    else if (ch == '"' && isargstr) { isargstr = false; isadd = true; }
                    else if (char.IsSeparator(ch) && !isargstr) { 
                        // A trailing lone backslash such as "X0\ " keeps the backslash in the
                        // token instead of being dropped.
                        if (isslash) { sb.Append('\\'); }
                        isadd = true; isslash = false;
                    }
                    else { sb.Append(ch); }

                    // A token ends on a closing quote or an unquoted separator. Separators in
                    // UnitTypeStart or ArgumentStart have no case below, so leading and repeated
                    // spaces are ignored.
                    if (isadd)
                    {
                        switch (en)
                        {
                            // The name is complete. The unit type is chosen from the parsers, and
                            // the program type decides which of their results may apply.
                            case Enum_LadTextLineBox.UnitType:
                                unittypename = sb.ToString();
                                // The ladder and STL parsers run for every program type, while the
                                // FBD parser runs only in FBD programs. A LadType from STL then
                                // replaces the ladder result, and one from FBD replaces both.
                                unittype = LadUnitType.Parse(unittypename);
                                stlunittype = Draverio.Core.Programs.STLs.StlUnitType.Parse(unittypename);
                                if (this.Lad.ProgType == Enum_ProgramType.FBD)
                                {
                                    fbdunittype = Draverio.Core.Programs.FBDs.FbdUnitType.Parse(unittypename);
                                }
                                if (stlunittype?.LadType != null) { unittype = stlunittype.LadType; }
                                if (fbdunittype?.LadType != null) { unittype = fbdunittype.LadType; }
                                switch (stlunittype?.E)
                                {
                                    case Enum_IStlUnitType.ORB:
                                    case Enum_IStlUnitType.AND:
                                    case Enum_IStlUnitType.ANDB:
                                        logicalrelation = Enum_LogicalRelation.None;
                                        break;
                                    default:
                                        // Only an Or or And instruction sets a relation (Or and
                                        // And respectively). Everything else, including ORB, AND and
                                        // ANDB, leaves None.
                                        switch (stlunittype?.Logic)
                                        {
                                            case Enum_StlLogicType.Or: logicalrelation = Enum_LogicalRelation.Or; break;
                                            case Enum_StlLogicType.And: logicalrelation = Enum_LogicalRelation.And; break;
                                        }
                                        break;
                                }
                                // Fallback for an edge suffix, run only when no parser produced a
                                // ladder type. For "LDP", the name becomes "LD" and, in ladder
                                // programs only, is looked up by AcceptName. The match is kept
                                // only if it allows a rising edge; in other program types unittype
                                // stays null. This path runs only once the name is followed by a
                                // separator.
                                if (unittype == null && !string.IsNullOrEmpty(unittypename) && unittypename.EndsWith("P", StringComparison.CurrentCultureIgnoreCase))
                                {
                                    // The stripped name, not the typed one, is what ends up in
                                    // UnitTypeName.
                                    unittypename = unittypename.Substring(0, unittypename.Length - 1);
                                    if (this.Lad.ProgType == Enum_ProgramType.Ladder)
                                    {
                                        unittype = LadUnitType.List.FirstOrDefault(_ut => _ut.AcceptName(unittypename));
                                    }
                                    if (unittype != null)
                                    {
                                        if (unittype.CanRisingEdge)
                                        {
                                            isrisingedge = true;
                                        }
                                        else
                                        {
                                            unittype = null;
                                        }
                                    }
                                }
                                // The name token is consumed. The next non-separator character
                                // starts argument 0, and ei restarts from zero.
                                en = Enum_LadTextLineBox.ArgumentStart;
                                ei = 0;
                                sb.Clear();
                                break;
                            // An argument is complete; it is stored, and ei advances to the next
                            // argument position.
                            case Enum_LadTextLineBox.Argument:
                                arguments.Add(sb.ToString());
                                // When the argument at the unit type's KeyId position completes,
                                // GetReal replaces the unit type using that argument's text. All
                                // later argument types and counts then come from the replacement.
                                if (unittype != null && ei == unittype.KeyId)
                                {
                                    unittype = unittype.GetReal(arguments.LastOrDefault());
                                }
                                en = Enum_LadTextLineBox.ArgumentStart;
                                ei++;
                                sb.Clear();
                                break;
                        }
                    }
                    else
                    {
                        // A character that does not end a token moves a Start state into its
                        // matching in-token state, so the first character of a name or argument
                        // switches UnitTypeStart to UnitType or ArgumentStart to Argument.
                        switch (en)
                        {
                            case Enum_LadTextLineBox.UnitTypeStart:
                            case Enum_LadTextLineBox.UnitType:
                                en = Enum_LadTextLineBox.UnitType;
                                break;
                            case Enum_LadTextLineBox.ArgumentStart:
                            case Enum_LadTextLineBox.Argument:
                                en = Enum_LadTextLineBox.Argument;
                                break;
                        }
                    }
                }

                // Handles text that ends inside a token. An open name is parsed only with the
                // current program type's parser, and without the P-suffix fallback, so "LDP"
                // resolves only after a space is typed.
                switch (en)
                {
                    case Enum_LadTextLineBox.UnitType:
                        unittypename = sb.ToString();
                        if (this.Lad.ProgType == Enum_ProgramType.Ladder) { unittype = LadUnitType.Parse(unittypename); }
                        else if (this.Lad.ProgType == Enum_ProgramType.STL) { stlunittype = Draverio.Core.Programs.STLs.StlUnitType.Parse(unittypename); }
                        else if (this.Lad.ProgType == Enum_ProgramType.FBD) { fbdunittype = Draverio.Core.Programs.FBDs.FbdUnitType.Parse(unittypename); }
                        if (stlunittype?.LadType != null) { unittype = stlunittype.LadType; }
                        if (fbdunittype?.LadType != null) { unittype = fbdunittype.LadType; }
                        sb.Clear();
                        break;
                    // An open argument is added to the list, but ei is not advanced, so ei still
                    // points at the argument being edited.
                    case Enum_LadTextLineBox.Argument: arguments.Add(sb.ToString()); sb.Clear(); break;
                }

                // Results are published in this order. If an exception occurs later, for example
                // in the suggestion lookups, the catch swallows it and these values stay as set.
                this.E = en;
                this.EI = ei;
                this.UnitTypeName = unittypename;
                this.UnitType = unittype;
                this.StlUnitType = stlunittype;
                this.FbdUnitType = fbdunittype;
                this.LogicalRelation = logicalrelation;
                // The type of the argument at position ei, taken from the unit type's indexer. For
                // "LD X" it is entry 0 (being edited); for "LD X0 " it is entry 1 (next to type).
                // It stays null while still on the name.
                this.ValType = (unittype != null && (en == Enum_LadTextLineBox.Argument || en == Enum_LadTextLineBox.ArgumentStart || en == Enum_LadTextLineBox.ArgumentDone)) ? unittype[ei] : null;
                this.Arguments = arguments;
                this.IsRisingEdge = isrisingedge;

                // With no resolved instruction the Select button is offered; once an instruction
                // resolves, Help replaces it.
                if (unittype == null) { this.BN_Select.Visibility = Visibility.Visible; this.BN_Help.Visibility = Visibility.Collapsed; }
                else { this.BN_Select.Visibility = Visibility.Collapsed; this.BN_Help.Visibility = Visibility.Visible; }

                // For example, ei 0 on a two-argument instruction shows "(1/2)" followed by the
                // argument's description.
                if (this.UnitType != null && this.ValType != null) { this.TB_Msg.Text = string.Format("({0}/{1}){2}", this.EI + 1, this.UnitType.Count, ValType.Description); }
                else { this.TB_Msg.Text = Draverio.Common.Properties.Resources.LadTextLineBox_PleaseInputInstruction; }
                
                // Starts empty, so every branch that finds nothing still publishes an empty list
                // rather than null.
                IList go = new List<Object>();

                switch (this.E)
                {
                    case Enum_LadTextLineBox.UnitType:
                        // Matches the whole Text as a case-insensitive prefix of every used
                        // instruction name. Because a leading space stays in Text, " LD" matches
                        // nothing.
                        go = LadUnitType.List.Where(ut => ut.IsUsed && ut.Name.StartsWith(this.Text, StringComparison.CurrentCultureIgnoreCase)).ToList<Object>();
                        this.IsListOpened = go.Count > 0; this.List = go;
                        break;
                    case Enum_LadTextLineBox.ArgumentStart:
                    case Enum_LadTextLineBox.Argument:
                        // With no known argument type, for example an unresolved instruction or
                        // more arguments than it takes, no suggestions are shown.
                        if (this.ValType == null) 
                        {
                            this.IsListOpened = false; this.List = go;
                        }
                        else if (this.ValType.Ex == Enum_ILadValTypeEx.SubRoutine)
                        {
                            // At ArgumentStart nothing of the new argument is typed yet, so the
                            // empty prefix lists every candidate. In Argument, the partial last
                            // argument is the prefix. These name matches are culture-sensitive and
                            // case-sensitive.
                            string inputtext = (this.E == Enum_LadTextLineBox.ArgumentStart? string.Empty : this.Arguments.LastOrDefault());
                            // Only non-main programs are offered as subroutine targets.
                            go = Draverio.Common.App.MC.Pro.Lads.Where(lad => !lad.IsMain && lad.Name.StartsWith(inputtext)).ToList<Object>();
                            this.IsListOpened = go.Count > 0; this.List = go;
                        }
                        else if (this.ValType.Ex == Enum_ILadValTypeEx.FuncBlock)
                        {
                            string inputtext = (this.E == Enum_LadTextLineBox.ArgumentStart ? string.Empty : this.Arguments.LastOrDefault());
                            go = Draverio.Common.App.MC.Pro.Funcs.Where(func => func.Name.StartsWith(inputtext)).ToList<Object>();
                            this.IsListOpened = go.Count > 0; this.List = go;
                        }
                        else if (this.ValType.Ex == Enum_ILadValTypeEx.STBlock)
                        {
                            string inputtext = (this.E == Enum_LadTextLineBox.ArgumentStart ? string.Empty : this.Arguments.LastOrDefault());
                            go = Draverio.Common.App.MC.Pro.Sts.Where(st => st.Name.StartsWith(inputtext)).ToList<Object>();
                            this.IsListOpened = go.Count > 0; this.List = go;
                        }
                        else if (this.ValType.Ex == Enum_ILadValTypeEx.Modbus)
                        {
                            string inputtext = (this.E == Enum_LadTextLineBox.ArgumentStart ? string.Empty : this.Arguments.LastOrDefault());
                            for (int i = 0; i < Draverio.Common.App.MC.Pro.Modbus.Count; i ++)
                            {
                                IModbus mb = Draverio.Common.App.MC.Pro.Modbus[i];
                                // Null entries are skipped here and in the SDO list.
                                if (mb != null && mb.Name.StartsWith(inputtext))
                                {
                                    go.Add(mb);
                                }
                            }
                            this.IsListOpened = go.Count > 0; this.List = go;
                        }
                        else if (this.ValType.Ex == Enum_ILadValTypeEx.SDOModbus)
                        {
                            string inputtext = (this.E == Enum_LadTextLineBox.ArgumentStart ? string.Empty : this.Arguments.LastOrDefault());
                            for (int i = 0; i < Draverio.Common.App.MC.Pro.SDOModbus.Count; i ++)
                            {
                                ISDOModbus mb = Draverio.Common.App.MC.Pro.SDOModbus[i];
                                if (mb != null && mb.Name.StartsWith(inputtext))
                                {
                                    go.Add(mb);
                                }
                            }
                            this.IsListOpened = go.Count > 0; this.List = go;
                        }
                        else if (this.ValType.Ex == Enum_ILadValTypeEx.TCT)
                        {
                            string inputtext = (this.E == Enum_LadTextLineBox.ArgumentStart ? string.Empty : this.Arguments.LastOrDefault());
                            foreach (IPlsBlockImage image in Draverio.Common.App.MC.Pro.Pbks)
                            {
                                // Images with null or empty names are never offered.
                                if (!string.IsNullOrEmpty(image?.Name) && image.Name.StartsWith(inputtext))
                                {
                                    go.Add(image);
                                }
                            }
                            this.IsListOpened = go.Count > 0; this.List = go;
                        }
                        else if ((
                            (this.UnitType.E == Enum_ILadUnitType.DI && this.EI == 1) ||
                            (this.UnitType.E == Enum_ILadUnitType.EI && this.EI == 0)) &&
                            Draverio.Common.App.MC.Pro?.Device != null)
                        {
                            // Interruption keys come from the project device, one per
                            // interruption, in the device's order. UnitType is non-null here
                            // because ValType is only assigned when a unit type exists. The list
                            // is marked open even if the device has no interruptions.
                            IDevice device = Draverio.Common.App.MC.Pro.Device;
                            go = new List<ISpecialInputKey>();
                            foreach (IDeviceInterruption dit in device.Interruptions)
                            {
                                InterruptionIdKey iik = new InterruptionIdKey(dit);
                                go.Add(iik);
                            }
                            this.IsListOpened = true; this.List = go;
                        }
                        else
                        {
                            // General values: suggestions are the local keys, then the argument
                            // keys, then the value matches for ValType, joined in that order.
                            string inputtext = (this.E == Enum_LadTextLineBox.ArgumentStart ? string.Empty : this.Arguments.LastOrDefault());
                            IQList<IValInputKey> iks = null;
                            
                            // Local and argument keys are looked up only for non-empty input, so
                            // at ArgumentStart the list holds only the value matches.
                            if (this.Lad != null && !string.IsNullOrEmpty(inputtext))
                            {
                                iks = this.Lad.GetLocalInputKeys(inputtext);
                            }

                            if (this.Lad != null && !string.IsNullOrEmpty(inputtext))
                            {
                                var argiks = this.Lad.GetArgInputKeys(inputtext);
                                if (argiks != null)
                                {
                                    if (iks == null) { iks = argiks; }
                                    else { iks = new QListConcat<IValInputKey>(iks, argiks); }
                                }
                            }

                            // Always created, so the general branch always has at least this
                            // source, even when the other two return nothing.
                            var liks = new LadValMatchList(Draverio.Common.App.VS, this.ValType, inputtext);
                            if (iks == null) { iks = liks; }
                            else { iks = new QListConcat<IValInputKey>(iks, liks); }
                            // Wraps the joined key list so it can be published as the non-generic
                            // IList the List property needs.
                            go = new QListFace<IValInputKey>(iks);
                            this.IsListOpened = go.Count > 0; this.List = go;
                        }
                        break;
                    default:
                        this.IsListOpened = false; this.List = go;
                        break;
                }

                // Chooses the initial highlight in the popup from the text typed for the current
                // argument, or from an empty key at ArgumentStart.
                if (this.IsListOpened && this.List != null && this.List.Count > 0)
                {
                    string findkey = (en == Enum_LadTextLineBox.ArgumentStart ? string.Empty : this.Arguments.LastOrDefault());
                    IValAna ana = Draverio.Common.App.VS.GetAna(findkey);
                    // Text that does not analyse as a value puts the popup in keyboard mode. The
                    // first entry is highlighted if auto-select is enabled or the name is being
                    // typed; otherwise nothing is highlighted, so Return confirms the line instead
                    // of picking.
                    if (ana == null || ana.Error != null)
                    {
                        this.UI_Popup.LastDevice = Enum_LadTextLinePopup_Device.Keyboard;
                        if (Draverio.Common.App.MC.GS.IsAutoSelectOnInstInput || this.E == Enum_LadTextLineBox.UnitType) { this.UI_Popup.SelectedIndex = 0; }
                        else { this.UI_Popup.SelectedIndex = -1; }
                    }
                    else
                    {
                        // Only X, Y, M and S bit addresses are compared. Any other valid value
                        // presets nothing.
                        if (ana.Bas?.E == Enum_IValBaseType.X || ana.Bas?.E == Enum_IValBaseType.Y || ana.Bas?.E == Enum_IValBaseType.M || ana.Bas?.E == Enum_IValBaseType.S)
                        {
                            // Only the first list entry is checked, and only when it carries a
                            // local value; its base type must equal the typed address's base type.
                            ILadLocalVal localval = (this.List[0] as IValInputKey)?.Info as ILadLocalVal;
                            if (localval?.Bas != null && localval.Bas.E == ana.Bas.E)
                            {
                                /// 此时，至少列表的第一项跟当前期望的类型是一致的，可以Enter。
                                this.UI_Popup.LastDevice = Enum_LadTextLinePopup_Device.Keyboard;
                                if (Draverio.Common.App.MC.GS.IsAutoSelectOnInstInput || this.E == Enum_LadTextLineBox.UnitType) { this.UI_Popup.SelectedIndex = 0; }
                                else { this.UI_Popup.SelectedIndex = -1; }
                            }
                        }
                    }
                }
            }
            catch (Exception)
            { }
        }

        /// <summary>
        /// 当前正在输入的枚举。
        /// </summary>
        public Enum_LadTextLineBox E
        {
            // Holds the parser's final state. PopupSelect and the Return key rely on it to decide
            // how a chosen item is written back.
            get { return (Enum_LadTextLineBox)GetValue(EProperty); }
            set { SetValue(EProperty, value); }
        }
        public static readonly DependencyProperty EProperty = DependencyProperty.Register("E", typeof(Enum_LadTextLineBox), typeof(LadTextLineBox), new PropertyMetadata(Enum_LadTextLineBox.Start, OnPropertyChanged_E));
        private static void OnPropertyChanged_E(DependencyObject d, DependencyPropertyChangedEventArgs e) { if (d is LadTextLineBox) { ((LadTextLineBox)d).OnEChanged(e); } }
        protected virtual void OnEChanged(DependencyPropertyChangedEventArgs e) { }

        /// <summary>
        /// 当前正在输入的枚举序数。
        /// </summary>
        public Int32 EI {
            // Index of the argument being edited or next to be typed, counting completed arguments
            // from 0.
            get { return (Int32)GetValue(EIProperty); }
            set { SetValue(EIProperty, value); }
        }
        public static readonly DependencyProperty EIProperty = DependencyProperty.Register("EI", typeof(Int32), typeof(LadTextLineBox), new PropertyMetadata(0, OnPropertyChanged_EI));
        private static void OnPropertyChanged_EI(DependencyObject d, DependencyPropertyChangedEventArgs e) { if (d is LadTextLineBox) { ((LadTextLineBox)d).OnEIChanged(e); } }
        protected virtual void OnEIChanged(DependencyPropertyChangedEventArgs e) { }
            
        /// <summary>
        /// 输入的指令代码。
        /// </summary>
        public ILadUnitType UnitType {
            get { return (ILadUnitType)GetValue(UnitTypeProperty); }
            set { SetValue(UnitTypeProperty, value); }
        }
        public static readonly DependencyProperty UnitTypeProperty = DependencyProperty.Register("UnitType", typeof(ILadUnitType), typeof(LadTextLineBox), new PropertyMetadata(null, OnPropertyChanged_UnitType));
        private static void OnPropertyChanged_UnitType(DependencyObject d, DependencyPropertyChangedEventArgs e) { if (d is LadTextLineBox) { ((LadTextLineBox)d).OnUnitTypeChanged(e); } }
        protected virtual void OnUnitTypeChanged(DependencyPropertyChangedEventArgs e) { }

        /// <summary>
        /// 输入的指令代码。
        /// </summary>
        public IStlUnitType StlUnitType
        {
            get { return (IStlUnitType)GetValue(StlUnitTypeProperty); }
            set { SetValue(StlUnitTypeProperty, value); }
        }
        public static readonly DependencyProperty StlUnitTypeProperty = DependencyProperty.Register("StlUnitType", typeof(IStlUnitType), typeof(LadTextLineBox), new PropertyMetadata(null, OnPropertyChanged_StlUnitType));
        private static void OnPropertyChanged_StlUnitType(DependencyObject d, DependencyPropertyChangedEventArgs e) { if (d is LadTextLineBox) { ((LadTextLineBox)d).OnStlUnitTypeChanged(e); } }
        protected virtual void OnStlUnitTypeChanged(DependencyPropertyChangedEventArgs e) { }

        /// <summary>
        /// 输入的指令代码。
        /// </summary>
        public IFbdUnitType FbdUnitType
        {
            get { return (IFbdUnitType)GetValue(FbdUnitTypeProperty); }
            set { SetValue(FbdUnitTypeProperty, value); }
        }
        public static readonly DependencyProperty FbdUnitTypeProperty = DependencyProperty.Register("FbdUnitType", typeof(IFbdUnitType), typeof(LadTextLineBox), new PropertyMetadata(null, OnPropertyChanged_FbdUnitType));
        private static void OnPropertyChanged_FbdUnitType(DependencyObject d, DependencyPropertyChangedEventArgs e) { if (d is LadTextLineBox) { ((LadTextLineBox)d).OnFbdUnitTypeChanged(e); } }
        protected virtual void OnFbdUnitTypeChanged(DependencyPropertyChangedEventArgs e) { }

        /// <summary>
        /// 指令的逻辑关系。
        /// </summary>
        public Enum_LogicalRelation LogicalRelation
        {
            get { return (Enum_LogicalRelation)GetValue(LogicalRelationProperty); }
            set { SetValue(LogicalRelationProperty, value); }
        }
        public static readonly DependencyProperty LogicalRelationProperty = DependencyProperty.Register("LogicalRelation", typeof(Enum_LogicalRelation), typeof(LadTextLineBox), new PropertyMetadata(Enum_LogicalRelation.None, OnPropertyChanged_LogicalRelation));
        private static void OnPropertyChanged_LogicalRelation(DependencyObject d, DependencyPropertyChangedEventArgs e) { if (d is LadTextLineBox) { ((LadTextLineBox)d).OnLogicalRelationChanged(e); } }
        protected virtual void OnLogicalRelationChanged(DependencyPropertyChangedEventArgs e) { }

        /// <summary>
        /// 是上升沿指令。
        /// </summary>
        public bool IsRisingEdge
        {
            get { return (bool)GetValue(IsRisingEdgeProperty); }
            set { SetValue(IsRisingEdgeProperty, value); }
        }
        public static readonly DependencyProperty IsRisingEdgeProperty = DependencyProperty.Register("IsRisingEdge", typeof(bool), typeof(LadTextLineBox), new PropertyMetadata(false, OnPropertyChanged_IsRisingEdge));
        private static void OnPropertyChanged_IsRisingEdge(DependencyObject d, DependencyPropertyChangedEventArgs e) { if (d is LadTextLineBox) { ((LadTextLineBox)d).OnIsRisingEdgeChanged(e); } }
        protected virtual void OnIsRisingEdgeChanged(DependencyPropertyChangedEventArgs e) { }

        /// <summary>
        /// 指令的名称。
        /// </summary>
        public string UnitTypeName
        {
            get { return (string)GetValue(UnitTypeNameProperty); }
            set { SetValue(UnitTypeNameProperty, value); }
        }
        public static readonly DependencyProperty UnitTypeNameProperty = DependencyProperty.Register("UnitTypeName", typeof(string), typeof(LadTextLineBox), new PropertyMetadata(string.Empty, OnPropertyChanged_UnitTypeName));
        private static void OnPropertyChanged_UnitTypeName(DependencyObject d, DependencyPropertyChangedEventArgs e) { if (d is LadTextLineBox) { ((LadTextLineBox)d).OnUnitTypeNameChanged(e); } }
        protected virtual void OnUnitTypeNameChanged(DependencyPropertyChangedEventArgs e) { }

        /// <summary>
        /// 输入的指定参数。
        /// </summary>
        public IList<string> Arguments
        {
            // Includes a final unterminated argument. PopupSelect drops that last entry in
            // Argument state and keeps it in ArgumentStart state.
            get { return (IList<string>)GetValue(ArgumentsProperty); }
            set { SetValue(ArgumentsProperty, value); }
        }
        /// <summary>
        /// The default empty array is one instance shared by all controls; OnTextChanged always
        /// assigns a fresh list.
        /// </summary>
        public static readonly DependencyProperty ArgumentsProperty = DependencyProperty.Register("Arguments", typeof(IList<string>), typeof(LadTextLineBox), new PropertyMetadata(new String[] { }, OnPropertyChanged_Arguments));
        private static void OnPropertyChanged_Arguments(DependencyObject d, DependencyPropertyChangedEventArgs e) { if (d is LadTextLineBox) { ((LadTextLineBox)d).OnArgumentsChanged(e); } }
        protected virtual void OnArgumentsChanged(DependencyPropertyChangedEventArgs e) { }

        /// <summary>
        /// 当前参数的类型。
        /// </summary>
        public ILadValType ValType
        {
            get { return (ILadValType)GetValue(ValTypeProperty); }
            set { SetValue(ValTypeProperty, value); }
        }
        public static readonly DependencyProperty ValTypeProperty = DependencyProperty.Register("ValType", typeof(ILadValType), typeof(LadTextLineBox), new PropertyMetadata(null, OnPropertyChanged_ValType));
        private static void OnPropertyChanged_ValType(DependencyObject d, DependencyPropertyChangedEventArgs e) { if (d is LadTextLineBox) { ((LadTextLineBox)d).OnValTypeChanged(e); } }
        protected virtual void OnValTypeChanged(DependencyPropertyChangedEventArgs e) { }

        /// <summary>
        /// 是否指示器打开状态。
        /// </summary>
        public bool IsListOpened
        {
            // Only this class or subclasses may set it; OnTextChanged sets it together with List
            // on every parse that runs to the list step.
            get { return (bool)GetValue(IsListOpenedProperty); }
            protected set { SetValue(IsListOpenedProperty, value); }
        }
        public static readonly DependencyProperty IsListOpenedProperty = DependencyProperty.Register("IsListOpened", typeof(bool), typeof(LadTextLineBox), new PropertyMetadata(false, OnPropertyChange_IsListOpened));
        private static void OnPropertyChange_IsListOpened(DependencyObject d, DependencyPropertyChangedEventArgs e) { if (d is LadTextLineBox) { ((LadTextLineBox)d).OnIsListOpenedChanged(e); } }
        protected virtual void OnIsListOpenedChanged(DependencyPropertyChangedEventArgs e) { }

        /// <summary>
        /// 指示器列表。
        /// </summary>
        public IList List
        {
            // Holds whatever the current branch produced: unit types, programs, function blocks,
            // Modbus entries, images, interruption keys or value input keys. PopupSelect
            // distinguishes them by type.
            get { return (IList)GetValue(ListProperty); }
            protected set { SetValue(ListProperty, value); }
        }
        public static readonly DependencyProperty ListProperty = DependencyProperty.Register("List", typeof(IList), typeof(LadTextLineBox), new PropertyMetadata(new object[] {}, OnPropertyChange_List));
        private static void OnPropertyChange_List(DependencyObject d, DependencyPropertyChangedEventArgs e) { if (d is LadTextLineBox) { ((LadTextLineBox)d).OnListChanged(e); } }
        protected virtual void OnListChanged(DependencyPropertyChangedEventArgs e) { }

        #endregion

        #region Attach Functions

        /// <summary>
        /// Example: Tick 5 with TickMax 10 gives opacity 0.5 and rows 12 pixels high; Tick 0 hides
        /// the control and closes the popup.
        /// </summary>
        protected void UpdateTick()
        {
            /// 根据动画计时，获得控件不透明程度
            this.Opacity = (double)Tick / TickMax;
            /// 当不透明度为 0 时，控件完全不可见
            this.Visibility = (Tick == 0 ? Visibility.Hidden : Visibility.Visible);
            /// 选择的弹出式定位标准
            UI_Popup.PlacementTarget = DP_Main;
            /// 直接打开或关闭弹出式。
            UI_Popup.IsOpen = Tick > 0;
            /// 跟踪动画，率先修改可隐藏的控件尺寸。
            GridLength gl = new GridLength(24 * Opacity, GridUnitType.Pixel);
            // Both collapsible rows follow the same height, so the control grows and shrinks with
            // the fade.
            RD_1.Height = gl; RD_0.Height = gl;
            /// 根据动画，对控件的 Target 修正。
            double tarx = Target.X, tary = Target.Y;
            // Clamping needs the parent's size, so without a FrameworkElement parent the raw
            // Target is used and the popup placement is left as it was.
            if (this.Parent is FrameworkElement)
            {
                FrameworkElement fe = (FrameworkElement)Parent;
                // Max runs before Min, so if the parent is narrower than GD_Main the upper bound
                // wins and the result goes negative. Example: parent 400 wide, GD_Main 150,
                // Target.X 300 gives 250.
                tarx = Math.Max(tarx, 0);
                tarx = Math.Min(tarx, fe.ActualWidth - GD_Main.ActualWidth);
                tary = Math.Max(tary, 0);
                tary = Math.Min(tary, fe.ActualHeight - GD_Main.ActualHeight);
                // Compares the room above with the room below. Example: parent 300 high, GD_Main
                // 60, tary 50 leaves 190 below, so the popup opens below; with tary 200 only 40 is
                // left below, so it opens above.
                if (tary < fe.ActualHeight - tary - GD_Main.ActualHeight)
                {
                    /// 在对象下方显示弹出框
                    UI_Popup.Placement = System.Windows.Controls.Primitives.PlacementMode.Bottom;
                }
                else
                {
                    /// 在对象上方显示弹出框
                    UI_Popup.Placement = System.Windows.Controls.Primitives.PlacementMode.Top;
                }
            }
            /// 偏移布局。
            Canvas.SetLeft(this, tarx);
            // Canvas.Left and Canvas.Top only take effect when the control sits in a Canvas.
            Canvas.SetTop(this, tary);
        }

        /// <summary>
        /// Writes a chosen suggestion back into Text according to the current parse state. The new
        /// Text is parsed again at once, and the caret moves to the end so typing continues after
        /// the inserted part.
        /// </summary>
        public void PopupSelect(object item)
        {
            if (this.E == Enum_LadTextLineBox.UnitType)
            {
                if (item is ILadUnitType)
                {
                    ILadUnitType ut = (ILadUnitType)item;
                    // The trailing space completes the name, so the parse moves straight to
                    // ArgumentStart and offers the first argument's suggestions.
                    Text = ut.Name + " ";
                    TB_Text.CaretIndex = Text.Length;
                }
            }
            else if (this.E == Enum_LadTextLineBox.ArgumentStart)
            {
                // Rebuilds the line from the parsed parts, re-adding the P suffix for rising-edge
                // instructions. Arguments are written without quotes or escapes, and the extra
                // spaces are collapsed by the parser.
                StringBuilder sb = new StringBuilder(this.UnitType.Name + (this.IsRisingEdge ? "P" : string.Empty));
                foreach (String arg in this.Arguments) { sb.Append(" "); sb.Append(arg); sb.Append(" "); }
                // Branch order matters: an item implementing several of these interfaces takes the
                // first matching branch.
                if (item is IValBaseType)
                {
                    IValBaseType vbt = (IValBaseType)item;
                    // Only the base type is inserted, with no trailing space, so the argument
                    // stays open and the user types the rest, for example the number after the
                    // base letter.
                    sb.Append(" "); sb.Append(vbt.E);
                }
                else if(item is IValInputKey)
                {
                    IValBaseType vbt = ((IValInputKey)item).Bas;
                    // An input key without a base type leaves just the separator, which starts an
                    // empty new argument position.
                    sb.Append(" "); if (vbt != null) { sb.Append(vbt.E); }
                }
                else if (item is ISpecialInputKey)
                {
                    ISpecialInputKey sik = (ISpecialInputKey)item;
                    // No trailing space here, unlike in the Argument state, so the inserted text
                    // remains an open argument.
                    sb.Append(" "); sb.Append(sik.Text);
                }
                else if (item is IFunc)
                {
                    IFunc ifunc = (IFunc)item;
                    // Named items get a trailing space, which completes the argument and moves the
                    // parse to the next position.
                    sb.Append(" "); sb.Append(ifunc.Name); sb.Append(" ");
                }
                else if (item is ISt)
                {
                    ISt ilad = (ISt)item;
                    sb.Append(" "); sb.Append(ilad.Name); sb.Append(" ");
                }
                else if (item is IPlsBlockImage)
                {
                    IPlsBlockImage image = (IPlsBlockImage)item;
                    sb.Append(" "); sb.Append(image.Name); sb.Append(" ");
                }
                else
                {
                    // Anything else is written with its ToString text and a trailing space.
                    sb.Append(" "); sb.Append(item); sb.Append(" ");
                }
                Text = sb.ToString();
                TB_Text.CaretIndex = Text.Length;
            }
            else if (this.E == Enum_LadTextLineBox.Argument)
            {
                // In Argument state the last argument is the partial one being typed, so all but
                // that one are copied. The chosen item replaces it: for example "LD X" with an
                // item whose address is "X0" becomes "LD X0 ".
                StringBuilder sb = new StringBuilder(this.UnitType.Name + (this.IsRisingEdge ? "P" : string.Empty));
                for (int i = 0; i < this.Arguments.Count() - 1; i++) { sb.Append(" "); sb.Append(this.Arguments[i]); }
                if (item is IValInfo)
                {
                    IValInfo info = (IValInfo)item;
                    sb.Append(" "); sb.Append(info.Address); sb.Append(" ");
                }
                else if(item is IValInputKey)
                {
                    IValInfo info = ((IValInputKey)item).Info;
                    // If the key has no info, only a space is added, so the partial argument is
                    // removed and not replaced.
                    sb.Append(" "); if (info != null) { sb.Append(info.Address); sb.Append(" "); }
                }
                else if(item is ISpecialInputKey)
                {
                    ISpecialInputKey sik = (ISpecialInputKey)item;
                    sb.Append(" "); sb.Append(sik.Text); sb.Append(" ");
                }
                else if (item is IFunc)
                {
                    IFunc ifunc = (IFunc)item;
                    sb.Append(" "); sb.Append(ifunc.Name); sb.Append(" ");
                }
                else if (item is ISt)
                {
                    ISt ilad = (ISt)item;
                    sb.Append(" "); sb.Append(ilad.Name); sb.Append(" ");
                }
                else if (item is IPlsBlockImage)
                {
                    IPlsBlockImage image = (IPlsBlockImage)item;
                    sb.Append(" "); sb.Append(image.Name); sb.Append(" ");
                }
                else
                {
                    sb.Append(" "); sb.Append(item); sb.Append(" ");
                }
                Text = sb.ToString();
                TB_Text.CaretIndex = Text.Length;
            }
        }

        #endregion

        #region Attach Events

        /// <summary>
        /// 编程的指令确认，即回车键按下。
        /// </summary>
        public event RoutedEventHandler Yes;

        /// <summary>
        /// 编程的指令取消，即ESC键按下。
        /// </summary>
        public event RoutedEventHandler No;

        /// <summary>
        /// Raised by BN_Select, which is visible only while no instruction is resolved; Help is
        /// raised by BN_Help once one is.
        /// </summary>
        public event RoutedEventHandler Select;
        public event RoutedEventHandler Help;

        /// <summary>
        /// Each button handler forwards its click to the matching event with this control as
        /// sender.
        /// </summary>
        private void BN_Select_Click(object sender, RoutedEventArgs e)
        {
            Select?.Invoke(this, e);
        }
        private void BN_Help_Click(object sender, RoutedEventArgs e)
        {
            Help?.Invoke(this, e);
        }
        private void BN_Yes_Click(object sender, RoutedEventArgs e)
        {
            Yes?.Invoke(this, e);
        }
        private void BN_No_Click(object sender, RoutedEventArgs e)
        {
            No?.Invoke(this, e);
        }

        private void TB_Text_Loaded(object sender, RoutedEventArgs e)
        {
            Keyboard.Focus(TB_Text);
        }

        /// <summary>
        /// Every keystroke in the inner box flows into Text and so runs the full parse and
        /// suggestion rebuild.
        /// </summary>
        private void TB_Text_TextChanged(object sender, TextChangedEventArgs e)
        {
            this.Text = this.TB_Text.Text;
        }

        protected override void OnGotFocus(RoutedEventArgs e)
        {
            base.OnGotFocus(e);
        }

        /// <summary>
        /// Focus given to the control itself is passed on to the inner text box so typing lands
        /// there.
        /// </summary>
        protected override void OnGotKeyboardFocus(KeyboardFocusChangedEventArgs e)
        {
            base.OnGotKeyboardFocus(e);
            Keyboard.Focus(this.TB_Text);
        }

        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            // On becoming visible the control takes focus and puts the caret after any existing
            // text.
            if (e.Property == IsVisibleProperty && !((bool)e.OldValue) && ((bool)e.NewValue))
            {
                Keyboard.Focus(this); TB_Text.CaretIndex = Text.Length;
            }
            if (e.Property == IsVisibleProperty && ((bool)e.OldValue) && !((bool)e.NewValue))
            {
                // On becoming hidden, for example when UpdateTick sees Tick reach 0, Text is
                // cleared, which re-parses to Start with an empty, closed list.
                Text = string.Empty;
            }
        }

        /// <summary>
        /// Preview handling runs before the inner text box sees the key, so Return, Escape, arrows
        /// and Tab are consumed here and never reach it.
        /// </summary>
        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            base.OnPreviewKeyDown(e);
            if (e.Key == Key.Return)
            {
                e.Handled = true;
                try
                {
                    // Return applies the highlighted suggestion only if the highlight came from
                    // the keyboard; otherwise, or if applying it throws, the line is confirmed
                    // through Yes.
                    if (IsListOpened && UI_Popup.SelectedIndex >= 0 && UI_Popup.LastDevice == Enum_LadTextLinePopup_Device.Keyboard) { PopupSelect(UI_Popup.ItemsSource[UI_Popup.SelectedIndex]); }
                    else { Yes?.Invoke(this, e); }
                }
                catch { Yes?.Invoke(this, e); }
            }
            // Escape always raises No, whatever the popup state.
            if (e.Key == Key.Escape)
            {
                e.Handled = true;
                No?.Invoke(this, e);
            }
            if (e.Key == Key.Up)
            {
                e.Handled = true; UI_Popup.LastDevice = Enum_LadTextLinePopup_Device.Keyboard;
                // Moving up from index -1 or 0 stays at 0; the index is clamped to the list
                // bounds.
                if (IsListOpened) { UI_Popup.SelectedIndex = Math.Max(0, Math.Min(List.Count - 1, UI_Popup.SelectedIndex - 1)); }
            }
            if (e.Key == Key.Down)
            {
                e.Handled = true; UI_Popup.LastDevice = Enum_LadTextLinePopup_Device.Keyboard;
                // Moving down from -1 selects the first entry and stops at the last.
                if (IsListOpened) { UI_Popup.SelectedIndex = Math.Max(0, Math.Min(List.Count - 1, UI_Popup.SelectedIndex + 1)); }
            }
            if (e.Key == Key.Tab)
            {
                e.Handled = true; UI_Popup.LastDevice = Enum_LadTextLinePopup_Device.Keyboard;
                if (IsListOpened)
                { 
                    // Tab wraps from the last entry back to the first; with three entries, index 2
                    // goes to 0, and otherwise it steps down like the Down key.
                    if (UI_Popup.SelectedIndex == List.Count - 1) { UI_Popup.SelectedIndex = 0; return; }
                    UI_Popup.SelectedIndex = Math.Max(0, Math.Min(List.Count - 1, UI_Popup.SelectedIndex + 1));
                }
            }
        }

        /// <summary>
        /// A size change can change how far the control may move inside its parent, so the position
        /// clamping and popup placement are recomputed.
        /// </summary>
        protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo)
        {
            base.OnRenderSizeChanged(sizeInfo);
            UpdateTick();
        }

        #endregion
    }
}
