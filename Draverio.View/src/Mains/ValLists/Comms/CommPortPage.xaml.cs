/*
 * Connects a WPF page to a communication debugger object held in Core. Checkbox flags, protocol
 * and port selections and inversion buttons become writes on that object and on its serial and
 * network packet packages. Assigning Core moves the PropertyChanged and ResetDone subscriptions,
 * stashes the core's filter values, derives each flag from whether its value is nonzero, and picks
 * the last package of each kind from the core's list. Each filter flag handler zeroes its core
 * field when cleared and writes a stashed value back when set, and the two group flags clear or
 * restore whole sets of those flags, so the _old_ fields hold shared state at two levels. Combo
 * changes set row visibility, clear the affected flags and reset the FilterInverted bit set, whose
 * changes go straight to the core, and the flag, button and combo handlers return at once while
 * Core is null.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using Draverio.Common.Programs.Modbuses;
using static Draverio.Common.Properties.Resources;

namespace Draverio.View.Mains.ValLists.Comms
{
    /// <summary>
    /// CommPortPage.xaml 的互動邏輯
    /// </summary>
    public partial class CommPortPage: UserControl
    {
        /// <summary>
        /// The debugger object this page drives. It defaults to null, and while it stays null the
        /// flag, group, button and combo handlers all return early. Any change, including the first
        /// assignment, goes through OnCoreChanged, which moves the event subscriptions and reseeds
        /// the filter flags from the new core's values.
        /// </summary>
        public static readonly DependencyProperty CoreProperty = DependencyProperty.Register(nameof(Core), typeof(Core.Programs.Modbuses.CommDebugger), typeof(CommPortPage),
            new PropertyMetadata(null, OnPropertyChanged_Core));
        /// <summary>
        /// This is the serial package taken from the core's PackageList. The protocol, handle code,
        /// start and clear handlers push values into it. Its own change callback does nothing, so
        /// assigning a package does not by itself apply the current protocol.
        /// </summary>
        public static readonly DependencyProperty PackageProperty = DependencyProperty.Register(nameof(Package), typeof(Core.Programs.Modbuses.CommDebuggerPackage), typeof(CommPortPage),
            new PropertyMetadata(null, OnPropertyChanged_Package));
        /// <summary>
        /// This is the network counterpart of Package, taken from the same PackageList by its own
        /// type. It is pushed the network protocol and the handle code. Like Package, it may be
        /// null when the list holds no entry of its type.
        /// </summary>
        public static readonly DependencyProperty NetPortPackageProperty = DependencyProperty.Register(nameof(NetPortPackage), typeof(Core.Programs.Modbuses.CommDebuggerNetPortPackage), typeof(CommPortPage),
            new PropertyMetadata(null, OnPropertyChanged_NetPortPackage));

        /// <summary>
        /// Group switch over minimum length, maximum length and first byte. Its default of false
        /// raises no callback. OnCoreChanged sets it to the OR of those three derived flags, so the
        /// group shows on whenever any of its fields already holds a value.
        /// </summary>
        public static readonly DependencyProperty IsBaseFilterEnabledProperty = DependencyProperty.Register(nameof(IsBaseFilterEnabled), typeof(Boolean), typeof(CommPortPage),
            new PropertyMetadata(false, OnPropertyChanged_IsBaseFilterEnabled));
        /// <summary>
        /// Group switch over every protocol field, serial and network alike. It defaults to false,
        /// but OnCoreChanged forces it to true each time a non-null core is attached.
        /// </summary>
        public static readonly DependencyProperty IsProtocolFilterEnabledProperty = DependencyProperty.Register(nameof(IsProtocolFilterEnabled), typeof(Boolean), typeof(CommPortPage),
            new PropertyMetadata(false, OnPropertyChanged_IsProtocolFilterEnabled));
        /// <summary>
        /// Each per-field flag from here down defaults to false and maps to one core field. Its
        /// handler runs only when the value really changes. A change from true to false stashes the
        /// field and writes the unfiltered value, and a change to true writes the stash back.
        /// </summary>
        public static readonly DependencyProperty IsFilterMinimumLengthProperty = DependencyProperty.Register(nameof(IsFilterMinimumLength), typeof(Boolean), typeof(CommPortPage),
            new PropertyMetadata(false, OnPropertyChanged_IsFilterMinimumLength));
        public static readonly DependencyProperty IsFilterMaximumLengthProperty = DependencyProperty.Register(nameof(IsFilterMaximumLength), typeof(Boolean), typeof(CommPortPage),
            new PropertyMetadata(false, OnPropertyChanged_IsFilterMaximumLength));
        public static readonly DependencyProperty IsFilterFirstByteProperty = DependencyProperty.Register(nameof(IsFilterFirstByte), typeof(Boolean), typeof(CommPortPage),
            new PropertyMetadata(false, OnPropertyChanged_IsFilterFirstByte));
        public static readonly DependencyProperty IsFilterStationProperty = DependencyProperty.Register(nameof(IsFilterStation), typeof(Boolean), typeof(CommPortPage),
            new PropertyMetadata(false, OnPropertyChanged_IsFilterStation));
        public static readonly DependencyProperty IsFilterHandleCodeProperty = DependencyProperty.Register(nameof(IsFilterHandleCode), typeof(Boolean), typeof(CommPortPage),
            new PropertyMetadata(false, OnPropertyChanged_IsFilterHandleCode));
        public static readonly DependencyProperty IsFilterAddressProperty = DependencyProperty.Register(nameof(IsFilterAddress), typeof(Boolean), typeof(CommPortPage),
            new PropertyMetadata(false, OnPropertyChanged_IsFilterAddress));
        public static readonly DependencyProperty IsFilterQuantityProperty = DependencyProperty.Register(nameof(IsFilterQuantity), typeof(Boolean), typeof(CommPortPage),
            new PropertyMetadata(false, OnPropertyChanged_IsFilterQuantity));
        /// <summary>
        /// The field is named IsFilterTransactionProperty, but the registered name is
        /// IsFilterTransactionID. Bindings resolve by that registered name, which matches the
        /// wrapper property below.
        /// </summary>
        public static readonly DependencyProperty IsFilterTransactionProperty = DependencyProperty.Register(nameof(IsFilterTransactionID), typeof(Boolean), typeof(CommPortPage),
            new PropertyMetadata(false, OnPropertyChanged_IsFilterTransactionID));
        public static readonly DependencyProperty IsFilterPackageLengthProperty = DependencyProperty.Register(nameof(IsFilterPackageLength), typeof(Boolean), typeof(CommPortPage),
            new PropertyMetadata(false, OnPropertyChanged_IsFilterPackageLength));
        /// <summary>
        /// The wrapper for this flag is IsFilterSeqNum, but its core field is SocketNumber. When
        /// unchecked, that field holds the first socket list entry, not 0.
        /// </summary>
        public static readonly DependencyProperty IsFilterSeqNumProperty = DependencyProperty.Register(nameof(IsFilterSeqNum), typeof(Boolean), typeof(CommPortPage),
            new PropertyMetadata(false, OnPropertyChanged_IsFilterSeqNum));
        public static readonly DependencyProperty IsFilterPortNumProperty = DependencyProperty.Register(nameof(IsFilterPortNum), typeof(Boolean), typeof(CommPortPage),
            new PropertyMetadata(false, OnPropertyChanged_IsFilterPortNumChanged));
        public static readonly DependencyProperty IsFilterMinimum_Payload_SizeProperty = DependencyProperty.Register(nameof(IsFilterMinimum_Payload_Size), typeof(Boolean), typeof(CommPortPage),
            new PropertyMetadata(false, OnPropertyChanged_IsFilterMinimum_Payload_SizeChanged));
        public static readonly DependencyProperty IsFilterMaximum_Payload_SizeProperty = DependencyProperty.Register(nameof(IsFilterMaximum_Payload_Size), typeof(Boolean), typeof(CommPortPage),
            new PropertyMetadata(false, OnPropertyChanged_IsFilterMaximum_Payload_SizeChanged));
        /// <summary>
        /// Like SeqNum, the Ack flag selects the first entry of the core's acknowledgment list when
        /// unchecked, instead of writing 0.
        /// </summary>
        public static readonly DependencyProperty IsFilterAckProperty = DependencyProperty.Register(nameof(IsFilterAck), typeof(Boolean), typeof(CommPortPage),
            new PropertyMetadata(false, OnPropertyChanged_IsFilterAckChanged));
        public static readonly DependencyProperty IsFilterByteCountProperty = DependencyProperty.Register(nameof(IsFilterByteCount), typeof(Boolean), typeof(CommPortPage),
            new PropertyMetadata(false, OnPropertyChanged_IsFilterByteCountChanged));
        public static readonly DependencyProperty IsFilterDataHeadProperty = DependencyProperty.Register(nameof(IsFilterDataHead), typeof(Boolean), typeof(CommPortPage),
            new PropertyMetadata(false, OnPropertyChanged_IsFilterDataHeadChanged));
        /// <summary>
        /// The error code flag is reset by OnCoreChanged from its stash rather than derived from
        /// the core, unlike the flags for the other seeded fields.
        /// </summary>
        public static readonly DependencyProperty IsFilterErrorCodeProperty = DependencyProperty.Register(nameof(IsFilterErrorCode), typeof(Boolean), typeof(CommPortPage),
            new PropertyMetadata(false, OnPropertyChanged_IsFilterErrorCodeChanged));
        /// <summary>
        /// Serial mode starts on and network mode off, so the serial groups show before a port is
        /// chosen.
        /// </summary>
        public static readonly DependencyProperty IsSerialPortModeProperty = DependencyProperty.Register(nameof(IsSerialPortMode), typeof(Boolean), typeof(CommPortPage),
            new PropertyMetadata(true, OnPropertyChanged_IsSerialPortMode));
        /// <summary>
        /// CB_ComPortChanged keeps this flag and IsSerialPortMode opposite for combo indices 0 to
        /// 2. BN_ClearPackagesCount reads both to decide which counters to reset. The change
        /// callbacks for both mode flags are empty.
        /// </summary>
        public static readonly DependencyProperty IsNetPortModeProperty = DependencyProperty.Register(nameof(IsNetPortMode), typeof(Boolean), typeof(CommPortPage),
            new PropertyMetadata(false, OnPropertyChanged_IsNetPortMode));

        /// <summary>
        /// Reference-type defaults in dependency property metadata are single instances shared by
        /// every CommPortPage. Serial parsing starts as free port and network parsing as UDP.
        /// </summary>
        public static readonly DependencyProperty ParseSerialProtocolTypeProperty = DependencyProperty.Register(nameof(ParseSerialProtocolType), typeof(CommDebuggerProtocol), typeof(CommPortPage),
            new PropertyMetadata(new CommDebuggerProtocol(Enum_CommDebuggerProtocol.FreePort), OnPropertyChanged_ParseSerialProtocolType));
        /// <summary>
        /// A change here reaches NetPortPackage only when both the package and the core exist.
        /// Otherwise the value waits in this property until BN_Working_Click compares it by E and
        /// applies it at the start of capture.
        /// </summary>
        public static readonly DependencyProperty ParseNetProtocolTypeProperty = DependencyProperty.Register(nameof(ParseNetProtocolType), typeof(CommDebuggerProtocol_Net), typeof(CommPortPage),
            new PropertyMetadata(new CommDebuggerProtocol_Net(Enum_CommDebuggerProtocol_Net.UDP), OnPropertyChanged_ParseNetProtocoloTpye));
        /// <summary>
        /// FilterInverted is a bit set; 0 means no field is inverted.
        /// </summary>
        public static readonly DependencyProperty FilterInvertedProperty = DependencyProperty.Register(nameof(FilterInverted), typeof(Int32), typeof(CommPortPage), new PropertyMetadata(0, OnPropertyChanged_FilterInverted));



        /// <summary>
        /// These flags are stashed while their group checkbox is off and restored when it is turned
        /// back on.
        /// </summary>
        private Boolean _old_IsFilterMinimumLength = false;
        private Boolean _old_IsFilterMaximumLength = false;
        private Boolean _old_IsFilterFirstByte = false;
        private Boolean _old_IsFilterStation = false;
        /// <summary>
        /// This stash is written only in the protocol group's off branch. OnCoreChanged reads it
        /// but never recomputes it, so it keeps its last value across core swaps.
        /// </summary>
        private Boolean _old_IsFilterErrorCode = false;
        private Boolean _old_IsFilterHandleCode = false;
        private Boolean _old_IsFilterAddress = false;
        private Boolean _old_IsFilterQuantity = false;
        /// <summary>
        /// From byte count down, these flag stashes are likewise written only when the protocol
        /// group switches off. They start false, and attaching a new core leaves them as they were.
        /// </summary>
        private Boolean _old_IsFilterByteCount = false;
        private Boolean _old_IsFilterDataHead = false;
        private Boolean _old_IsFilterPortNum = false;
        private Boolean _old_IsFilterMaximum_Payload_Size = false;
        private Boolean _old_IsFilterMinimum_Payload_Size = false;
        private Boolean _old_IsFilterAck = false;
        private Boolean _old_IsFilterTransactionID = false;
        private Boolean _old_IsFilterPackageLength = false;
        private Boolean _old_IsFilterSeqNum = false;



        /// <summary>
        /// These filter values are stashed while their checkbox is off; the core holds 0, or null
        /// or the first list entry, in the meantime.
        /// </summary>
        private Int32 _old_MinimumLength = 0;
        private Int32 _old_MaximumLength = 0;
        private Int32 _old_FirstByte = 0;
        private Int32 _old_Station = 0;
        /// <summary>
        /// A null stash means no code was chosen. Rechecking with a null stash writes null back
        /// into the core, and the HandleCode case in OnCorePropertyChanged then leaves the packages
        /// alone.
        /// </summary>
        private IModbusCode _old_HandleCode = null;
        private Int32 _old_TargetAddress = 0;
        private Int32 _old_TargetQuantity = 0;
        /// <summary>
        /// OnCoreChanged does not reseed transaction ID or the stashes after it, except error code.
        /// They change only inside their own handlers. A flag checked before it was ever unchecked
        /// therefore writes the initial 0 or default into the core.
        /// </summary>
        private Int32 _old_TransactionID = 0;
        private Int32 _old_PacketLength = 0;
        /// <summary>
        /// This is the socket selection in effect before unchecking. The unchecked state is the
        /// first SocketNumberList entry, and rechecking puts this saved selection back.
        /// </summary>
        private CommDebuggerSocketNumber _old_SeqNum = default;
        private Int32 _old_PortNum = 0;
        private Int32 _old_Minimum_Payload_Size = 0;
        private Int32 _old_Maximum_Payload_Size = 0;
        /// <summary>
        /// This is the acknowledgment selection in effect before unchecking, restored when the Ack
        /// flag is checked again.
        /// </summary>
        private CommDebuggerAckFilter _old_Ack = default;
        private Int32 _old_bytecount = 0;
        private Int32 _old_datahead = 0;
        /// <summary>
        /// Unlike byte count and data head, the error code stash is refreshed from each newly
        /// attached core in OnCoreChanged.
        /// </summary>
        private Int32 _old_errorcode = 0;  
        /// <summary>
        /// Inversion bits held while the debugger is disabled.
        /// </summary>
        private Int32 _old_FilterInverted = 0;



        #region [建構式] 

        public CommPortPage()
        {
            // InitializeComponent builds the XAML elements named below, such as BN_Working, the
            // SP_ panels and the inversion buttons. Dependency property defaults raise no
            // callbacks, and a combo change raised during loading finds Core null and returns, so
            // nothing reaches a core here.
            InitializeComponent();
        }

        #endregion [建構式] 



        #region [CommDebugger ] 

        /// <summary>
        /// WPF bindings set values through SetValue without calling this setter, so every reaction
        /// to a new core lives in OnCoreChanged, not here.
        /// </summary>
        public Core.Programs.Modbuses.CommDebugger Core
        {
            get => (Core.Programs.Modbuses.CommDebugger)GetValue(CoreProperty);
            set => SetValue(CoreProperty, value);
        }
        /// <summary>
        /// Every static callback in this file has this shape. WPF passes the DependencyObject, the
        /// type test recovers the page, and the protected virtual instance method does the work.
        /// </summary>
        private static void OnPropertyChanged_Core(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if(d is CommPortPage i)
            {
                i.OnCoreChanged(e);
            }
        }
        /// <summary>
        /// The handlers move from the old core to the new one, so a replaced core stops driving
        /// this page. With a null core, the method returns after unsubscribing and leaves the flags
        /// and packages as they were.
        /// </summary>
        protected virtual void OnCoreChanged(DependencyPropertyChangedEventArgs e)
        {
            // Detaching from the old core first means a replaced core's notifications and resets
            // no longer reach this page.
            if(e.OldValue is Core.Programs.Modbuses.CommDebugger c)
            {
                c.PropertyChanged -= OnCorePropertyChanged;
                c.ResetDone -= OnCoreResetDone;
            }
            if(e.NewValue is Core.Programs.Modbuses.CommDebugger i)
            {
                i.PropertyChanged += OnCorePropertyChanged;
                i.ResetDone += OnCoreResetDone;
            }
            // Inside the callback, this.Core already returns e.NewValue, so this test covers the
            // case where the core was cleared to null.
            if(this.Core == null)
            {
                return;
            }



            //[暫存] 
            this._old_MinimumLength = this.Core.MinimumLength;
            // This block stashes the new core's values before any flag below is set. When a flag
            // flips to true, its handler writes the stash back into the core. If the stash were
            // not taken first, that handler would write the previous core's value, or 0, into the
            // new core.
            this._old_MaximumLength = this.Core.MaximumLength;
            this._old_FirstByte = this.Core.DefinedFirstByte;
            // Error code is stashed here although no flag is derived from it. If its flag is
            // turned on later, this value is what goes back into the core.
            this._old_errorcode = this.Core.ErrorCode;
            this._old_Station = this.Core.Station;
            this._old_HandleCode = this.Core.HandleCode;
            this._old_TargetAddress = this.Core.TargetAddress;
            this._old_TargetQuantity = this.Core.TargetQuantity;



            //[檢查] 
            this._old_IsFilterMinimumLength = (this._old_MinimumLength != 0);
            // A flag is derived as on when its value is nonzero, or non-null for the code,
            // matching the handlers' rule that 0 means unfiltered. Error code is not derived here,
            // so its flag takes whatever _old_IsFilterErrorCode already holds.
            this._old_IsFilterMaximumLength = (this._old_MaximumLength != 0);
            this._old_IsFilterFirstByte = (this._old_FirstByte != 0);
            this._old_IsFilterStation = (this._old_Station != 0);
            this._old_IsFilterHandleCode = (this._old_HandleCode != null);
            this._old_IsFilterAddress = (this._old_TargetAddress != 0);
            // Each derived flag is true exactly when the stashed value differs from 0. That
            // mirrors the handlers' rule that 0 leaves a field unfiltered.
            this._old_IsFilterQuantity = (this._old_TargetQuantity != 0);



            //[重置] 
            this.IsFilterMinimumLength = this._old_IsFilterMinimumLength;
            // Only flags whose value actually changes run their handlers, because a dependency
            // property callback fires only on a real change. A flag flipping to false stashes the
            // core's current value and writes 0, and for a flag derived as false that value is
            // already 0.
            this.IsFilterMaximumLength = this._old_IsFilterMaximumLength;
            // Example: a new core with MaximumLength 64 and every other tracked value 0 derives
            // only this flag as true. If the page's flag was false, its handler writes the stash,
            // 64, back, leaving the core unchanged, and IsBaseFilterEnabled below becomes true.
            this.IsFilterFirstByte = this._old_IsFilterFirstByte;
            this.IsFilterStation = this._old_IsFilterStation;
            this.IsFilterErrorCode = this._old_IsFilterErrorCode;
            // If this flag flips to true, its handler writes the stashed code object back into the
            // same core. A flip to false stashes the core's code and sets it to null.
            this.IsFilterHandleCode = this._old_IsFilterHandleCode;
            this.IsFilterAddress = this._old_IsFilterAddress;
            this.IsFilterQuantity = this._old_IsFilterQuantity;

            // The group flags are set after the individual ones. When a group handler runs, the
            // flags it saves or restores then already match the ones just derived.
            this.IsBaseFilterEnabled = this._old_IsFilterMinimumLength || this._old_IsFilterMaximumLength || this._old_IsFilterFirstByte;
            // The protocol group always starts enabled. If this flips it from false, its handler
            // restores every stashed protocol flag, including network flags that are not derived
            // above.
            this.IsProtocolFilterEnabled = true;

            // LastOrDefault leaves a property null when the list holds no package of that type.
            this.Package = this.Core.PackageList.OfType<Core.Programs.Modbuses.CommDebuggerPackage>().LastOrDefault();
            // Both packages are looked up whatever the current mode is. Either may stay null, and
            // the later handlers test each one before using it.
            this.NetPortPackage = this.Core.PackageList.OfType<Core.Programs.Modbuses.CommDebuggerNetPortPackage>().LastOrDefault();
            // Update refreshes both start button captions from the new core's IsWorking state.
            this.Update();
        }
        /// <summary>
        /// The sender is ignored and the current Core is read instead. Subscriptions move with Core
        /// in OnCoreChanged, so the event comes from that same core.
        /// </summary>
        private void OnCoreResetDone(Object sender, EventArgs e)
        {
            if(this.Core == null)
            {
                return;
            }
            // After a core reset, the last package of each type is picked again and the captions
            // are refreshed.
            this.Package = this.Core.PackageList.OfType<Core.Programs.Modbuses.CommDebuggerPackage>().LastOrDefault();
            this.NetPortPackage = this.Core.PackageList.OfType<Core.Programs.Modbuses.CommDebuggerNetPortPackage>().LastOrDefault();
            this.Update();
        }
        private void OnCorePropertyChanged(Object sender, PropertyChangedEventArgs e)
        {
            if(this.Core == null)
            {
                return;
            }
            // Only IsWorking, IsEnabled and HandleCode are handled. Every other property name
            // reported by the core falls through with no effect.
            switch(e.PropertyName)
            {
            case nameof(Draverio.Core.Programs.Modbuses.CommDebugger.IsWorking):
                this.Update();
                break;
            case nameof(Draverio.Core.Programs.Modbuses.CommDebugger.IsEnabled):
                // While the debugger is disabled, the inversion bits are stashed and the core
                // receives 0, so no field is inverted. Enabling writes the stashed bits back.
                if(this.Core.IsEnabled)
                {
                    // Example: bits 132 are stashed when the debugger is disabled, and the core
                    // gets 0. Enabling assigns 132 again, and the FilterInverted callback pushes
                    // 132 to the core.
                    this.FilterInverted = this._old_FilterInverted;
                    // While enabled, the button shows the CommDebugger_IsDisabled resource, and
                    // while disabled it shows CommDebugger_IsEnabled. BN_Enabled_Click flips the
                    // core state on each click.
                    this.BN_IsEnabled.Content = CommDebugger_IsDisabled;
                }
                else
                {
                    this.BN_IsEnabled.Content = CommDebugger_IsEnabled;
                    this._old_FilterInverted = this.FilterInverted;
                    this.FilterInverted = 0;
                }
                break;
            case nameof(Draverio.Core.Programs.Modbuses.CommDebugger.HandleCode):
                // The code's enum value is cast to Int32 and pushed into both packages, and both
                // trees are rebuilt so the displayed frames follow the new code. A null code is
                // left to the uncheck handler, which writes -1.
                if(this.Core.HandleCode != null)
                {
                    if(this.Package != null)
                    {
                        this.Package.HandleCode = (Int32)this.Core.HandleCode.E;
                        this.Package.ReFreshTree();
                    }
                    if(this.NetPortPackage != null)
                    {
                        this.NetPortPackage.HandleCode = (Int32)this.Core.HandleCode.E;
                        this.NetPortPackage.ReFreshTree();
                    }
                }
                break;
            }
        }






        /// <summary>
        /// The getter casts the stored value, so only a CommDebuggerPackage or null can come back.
        /// The PackageList lookups supply exactly that type through OfType.
        /// </summary>
        public Core.Programs.Modbuses.CommDebuggerPackage Package
        {
            get => (Core.Programs.Modbuses.CommDebuggerPackage)GetValue(PackageProperty);
            set => SetValue(PackageProperty, value);
        }
        private static void OnPropertyChanged_Package(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if(d is CommPortPage i)
            {
                i.OnPackageChanged(e);
            }
        }
        /// <summary>
        /// The body is empty, so a newly chosen package keeps whatever protocol it already has
        /// until the next serial protocol change or start click pushes the selection.
        /// </summary>
        protected virtual void OnPackageChanged(DependencyPropertyChangedEventArgs e)
        {

        }



        public Core.Programs.Modbuses.CommDebuggerNetPortPackage NetPortPackage
        {
            get => (Core.Programs.Modbuses.CommDebuggerNetPortPackage)GetValue(NetPortPackageProperty);
            set => SetValue(NetPortPackageProperty, value);
        }
        private static void OnPropertyChanged_NetPortPackage(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if(d is CommPortPage i)
            {
                i.OnNetPortPackageChanged(e);
            }
        }
        /// <summary>
        /// The body is empty, so a new network package gets the current network protocol only at
        /// the next network protocol change or start click.
        /// </summary>
        protected virtual void OnNetPortPackageChanged(DependencyPropertyChangedEventArgs e)
        {

        }

        #endregion [CommDebugger ] 



        #region [過濾選項] 

        //[屬性] 

        public bool IsBaseFilterEnabled
        {
            get => (Boolean)GetValue(IsBaseFilterEnabledProperty);
            set => SetValue(IsBaseFilterEnabledProperty, value);
        }
        private static void OnPropertyChanged_IsBaseFilterEnabled(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if(d is CommPortPage i)
            {
                i.OnIsBaseFilterEnabledChanged(e);
            }
        }
        /// <summary>
        /// Two levels of stash are involved. Switching the base group off stashes its three flags
        /// and clears them, and their own handlers then stash the values and write 0 into the core.
        /// Switching it on restores the flags, and their handlers restore the values.
        /// </summary>
        protected virtual void OnIsBaseFilterEnabledChanged(DependencyPropertyChangedEventArgs e)
        {
            // Without a core, toggling the group changes neither the individual flags nor their
            // stashes, so the group and its fields can disagree until a core is attached.
            if(this.Core == null)
            {
                return;
            }
            if(this.IsBaseFilterEnabled)
            {
                // Only flags that were on come back on. A stashed false leaves its flag false, so
                // no handler runs and the core field stays 0.
                this.IsFilterMinimumLength = this._old_IsFilterMinimumLength;
                this.IsFilterMaximumLength = this._old_IsFilterMaximumLength;
                this.IsFilterFirstByte = this._old_IsFilterFirstByte;
            }
            else
            {
                // The flags are stashed before they are cleared, because clearing first would
                // stash false and lose which fields were on. Example: with minimum length 10
                // checked, the off branch saves flag true, and the field handler then saves 10 and
                // writes 0.
                this._old_IsFilterMinimumLength = this.IsFilterMinimumLength;
                this._old_IsFilterMaximumLength = this.IsFilterMaximumLength;
                this._old_IsFilterFirstByte = this.IsFilterFirstByte;
                this.IsFilterMinimumLength = false;
                this.IsFilterMaximumLength = false;
                this.IsFilterFirstByte = false;
            }
        }



        public bool IsProtocolFilterEnabled
        {
            get => (Boolean)GetValue(IsProtocolFilterEnabledProperty);
            set => SetValue(IsProtocolFilterEnabledProperty, value);
        }
        private static void OnPropertyChanged_IsProtocolFilterEnabled(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if(d is CommPortPage i)
            {
                i.OnIsProtocolFilterEnabledChanged(e);
            }
        }
        /// <summary>
        /// This uses the same two-level scheme as the base group, over every protocol field. The
        /// serial and network groups bind the same flags, so one switch covers both.
        /// </summary>
        protected virtual void OnIsProtocolFilterEnabledChanged(DependencyPropertyChangedEventArgs e)
        {
            // As with the base group, no core means no stash and no cascade.
            if(this.Core == null)
            {
                return;
            }
            if(this.IsProtocolFilterEnabled)
            {
                // Restoring covers serial and network flags together. A flag that is true here
                // drives its field handler, which writes that field's stash into the core.
                this.IsFilterStation = this._old_IsFilterStation;
                this.IsFilterErrorCode = this._old_IsFilterErrorCode;
                this.IsFilterHandleCode = this._old_IsFilterHandleCode;
                this.IsFilterAddress = this._old_IsFilterAddress;
                this.IsFilterQuantity = this._old_IsFilterQuantity;
                this.IsFilterByteCount = this._old_IsFilterByteCount;
                this.IsFilterDataHead = this._old_IsFilterDataHead;
                this.IsFilterPortNum = this._old_IsFilterPortNum;
                this.IsFilterMaximum_Payload_Size = this._old_IsFilterMaximum_Payload_Size;
                this.IsFilterMinimum_Payload_Size = this._old_IsFilterMinimum_Payload_Size;
                this.IsFilterAck = this._old_IsFilterAck;
                this.IsFilterTransactionID = this._old_IsFilterTransactionID;
                this.IsFilterPackageLength = this._old_IsFilterPackageLength;
                this.IsFilterSeqNum = this._old_IsFilterSeqNum;
            }
            else
            {
                // All fourteen flags are saved before any is cleared, for the same reason as in
                // the base group.
                this._old_IsFilterStation = this.IsFilterStation;
                this._old_IsFilterErrorCode = this.IsFilterErrorCode;
                this._old_IsFilterHandleCode = this.IsFilterHandleCode;
                this._old_IsFilterAddress = this.IsFilterAddress;
                this._old_IsFilterQuantity = this.IsFilterQuantity;
                this._old_IsFilterByteCount = this.IsFilterByteCount;
                this._old_IsFilterDataHead = this.IsFilterDataHead;
                this._old_IsFilterPortNum = this.IsFilterPortNum;
                this._old_IsFilterMaximum_Payload_Size = this.IsFilterMaximum_Payload_Size;
                this._old_IsFilterMinimum_Payload_Size = this.IsFilterMinimum_Payload_Size;
                this._old_IsFilterAck = this.IsFilterAck;
                this._old_IsFilterTransactionID = this.IsFilterTransactionID;
                this._old_IsFilterPackageLength = this.IsFilterPackageLength;
                this._old_IsFilterSeqNum = this.IsFilterSeqNum;
                // Each clear below runs its field handler if the flag was true. Most handlers
                // write 0 to the core, while SeqNum and Ack select the first entry of their lists.
                this.IsFilterStation = false;
                this.IsFilterErrorCode = false;
                this.IsFilterHandleCode = false;
                this.IsFilterAddress = false;
                this.IsFilterQuantity = false;
                this.IsFilterByteCount = false;
                this.IsFilterDataHead = false;
                this.IsFilterPortNum = false;
                this.IsFilterMaximum_Payload_Size = false;
                this.IsFilterMinimum_Payload_Size = false;
                this.IsFilterAck = false;
                this.IsFilterTransactionID = false;
                this.IsFilterPackageLength = false;
                this.IsFilterSeqNum = false;
            }
        }



        //子通訊埠 

        public bool IsFilterMinimumLength
        {
            get => (Boolean)GetValue(IsFilterMinimumLengthProperty);
            set => SetValue(IsFilterMinimumLengthProperty, value);
        }
        private static void OnPropertyChanged_IsFilterMinimumLength(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if(d is CommPortPage i)
            {
                i.OnIsFilterMinimumLengthChanged(e);
            }
        }
        /// <summary>
        /// Every IsFilter handler below follows the same rule: 0 in the core field means that field
        /// is not filtered. Unchecking stashes the current core value and writes 0, and rechecking
        /// writes the stash back, so a typed value survives the round trip. Example: MinimumLength
        /// is 10; unchecking stashes 10 and sets the core to 0; checking sets the core back to 10.
        /// </summary>
        protected virtual void OnIsFilterMinimumLengthChanged(DependencyPropertyChangedEventArgs e)
        {
            // With no core there is nothing to stash or write, and the flag change alone is kept.
            if(this.Core == null)
            {
                return;
            }
            // The property already holds e.NewValue at this point, so reading it tells checking
            // from unchecking.
            if(this.IsFilterMinimumLength == false)
            {
                this._old_MinimumLength = this.Core.MinimumLength;
                this.Core.MinimumLength = 0;
            }
            else
            {
                // Before any uncheck since the core was attached, this stash holds the value
                // copied in OnCoreChanged, so checking then leaves the core value as it was.
                this.Core.MinimumLength = this._old_MinimumLength;
            }
        }
        public bool IsFilterMaximumLength
        {
            get => (Boolean)GetValue(IsFilterMaximumLengthProperty);
            set => SetValue(IsFilterMaximumLengthProperty, value);
        }
        private static void OnPropertyChanged_IsFilterMaximumLength(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if(d is CommPortPage i)
            {
                i.OnIsFilterMaximumLengthChanged(e);
            }
        }
        /// <summary>
        /// This follows the same stash rule over Core.MaximumLength, whose stash is also seeded in
        /// OnCoreChanged.
        /// </summary>
        protected virtual void OnIsFilterMaximumLengthChanged(DependencyPropertyChangedEventArgs e)
        {
            if(this.Core == null)
            {
                return;
            }
            if(this.IsFilterMaximumLength == false)
            {
                this._old_MaximumLength = this.Core.MaximumLength;
                this.Core.MaximumLength = 0;
            }
            else
            {
                this.Core.MaximumLength = this._old_MaximumLength;
            }
        }
        public bool IsFilterFirstByte
        {
            get => (Boolean)GetValue(IsFilterFirstByteProperty);
            set => SetValue(IsFilterFirstByteProperty, value);
        }
        private static void OnPropertyChanged_IsFilterFirstByte(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if(d is CommPortPage i)
            {
                i.OnIsFilterFirstByteChanged(e);
            }
        }
        /// <summary>
        /// The core field here is DefinedFirstByte, and 0 in it means no first-byte filter.
        /// </summary>
        protected virtual void OnIsFilterFirstByteChanged(DependencyPropertyChangedEventArgs e)
        {
            if(this.Core == null)
            {
                return;
            }
            if(this.IsFilterFirstByte == false)
            {
                this._old_FirstByte = this.Core.DefinedFirstByte;
                this.Core.DefinedFirstByte = 0;
            }
            else
            {
                this.Core.DefinedFirstByte = this._old_FirstByte;
            }
        }



        //Modbus通訊協議 

        public bool IsFilterStation
        {
            get => (Boolean)GetValue(IsFilterStationProperty);
            set => SetValue(IsFilterStationProperty, value);
        }
        private static void OnPropertyChanged_IsFilterStation(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if(d is CommPortPage i)
            {
                i.OnIsFilterStationChanged(e);
            }
        }
        /// <summary>
        /// Station is shared by the serial and network rows, so one flag and one stash serve both
        /// modes.
        /// </summary>
        protected virtual void OnIsFilterStationChanged(DependencyPropertyChangedEventArgs e)
        {
            if(this.Core == null)
            {
                return;
            }
            if(this.IsFilterStation == false)
            {
                this._old_Station = this.Core.Station;
                this.Core.Station = 0;
            }
            else
            {
                this.Core.Station = this._old_Station;
            }
        }



        public bool IsFilterHandleCode
        {
            get => (Boolean)GetValue(IsFilterHandleCodeProperty);
            set => SetValue(IsFilterHandleCodeProperty, value);
        }
        private static void OnPropertyChanged_IsFilterHandleCode(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if(d is CommPortPage i)
            {
                i.OnIsFilterHandleCodeChanged(e);
            }
        }
        /// <summary>
        /// The packages hold the code as an Int32, with -1 for no code, while the core holds an
        /// IModbusCode object.
        /// </summary>
        protected virtual void OnIsFilterHandleCodeChanged(DependencyPropertyChangedEventArgs e)
        {
            if(this.Core == null)
            {
                return;
            }
            // The packages use -1 as their unfiltered code, while the core uses null.
            if(this.IsFilterHandleCode == false)
            {
                this._old_HandleCode = this.Core.HandleCode;
                this.Core.HandleCode = null;
                if(this.Package != null)
                {
                    this.Package.HandleCode = -1;
                }
                if(this.NetPortPackage != null)
                {
                    this.NetPortPackage.HandleCode = -1;
                }
            }
            else
            {
                // When the core reports the restored HandleCode, OnCorePropertyChanged casts its E
                // value into both packages and rebuilds their trees.
                this.Core.HandleCode = this._old_HandleCode;
            }
        }



        public bool IsFilterAddress
        {
            get => (bool)GetValue(IsFilterAddressProperty);
            set => SetValue(IsFilterAddressProperty, value);
        }
        private static void OnPropertyChanged_IsFilterAddress(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if(d is CommPortPage i)
            {
                i.OnIsFilterAddressChanged(e);
            }
        }
        /// <summary>
        /// Address and quantity stashes are both seeded from the core in OnCoreChanged, so their
        /// first recheck keeps the core's value.
        /// </summary>
        protected virtual void OnIsFilterAddressChanged(DependencyPropertyChangedEventArgs e)
        {
            if(this.Core == null)
            {
                return;
            }
            if(this.IsFilterAddress == false)
            {
                this._old_TargetAddress = this.Core.TargetAddress;
                this.Core.TargetAddress = 0;
            }
            else
            {
                this.Core.TargetAddress = this._old_TargetAddress;
            }
        }



        public bool IsFilterQuantity
        {
            get => (bool)GetValue(IsFilterQuantityProperty);
            set => SetValue(IsFilterQuantityProperty, value);
        }
        private static void OnPropertyChanged_IsFilterQuantity(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if(d is CommPortPage i)
            {
                i.OnIsFilterQuantityChanged(e);
            }
        }
        protected virtual void OnIsFilterQuantityChanged(DependencyPropertyChangedEventArgs e)
        {
            if(this.Core == null)
            {
                return;
            }
            if(this.IsFilterQuantity == false)
            {
                this._old_TargetQuantity = this.Core.TargetQuantity;
                this.Core.TargetQuantity = 0;
            }
            else
            {
                this.Core.TargetQuantity = this._old_TargetQuantity;
            }
        }



        public bool IsFilterTransactionID
        {
            get => (bool)GetValue(IsFilterTransactionProperty);
            set => SetValue(IsFilterTransactionProperty, value);
        }
        private static void OnPropertyChanged_IsFilterTransactionID(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if(d is CommPortPage i)
            {
                i.OnIsFilterTransactionIDChanged(e);
            }
        }
        /// <summary>
        /// This stash is not seeded on core change. Checking before any uncheck writes 0, which is
        /// the unfiltered value.
        /// </summary>
        protected virtual void OnIsFilterTransactionIDChanged(DependencyPropertyChangedEventArgs e)
        {
            if(this.Core == null)
            {
                return;
            }
            if(this.IsFilterTransactionID == false)
            {
                this._old_TransactionID = this.Core.TransactionID;
                this.Core.TransactionID = 0;
            }
            else
            {
                this.Core.TransactionID = this._old_TransactionID;
            }
        }



        public bool IsFilterPackageLength
        {
            get => (Boolean)GetValue(IsFilterPackageLengthProperty);
            set => SetValue(IsFilterPackageLengthProperty, value);
        }
        private static void OnPropertyChanged_IsFilterPackageLength(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if(d is CommPortPage i)
            {
                i.OnIsFilterPackageLengthChanged(e);
            }
        }
        /// <summary>
        /// The core property is PackageLength, while the stash field is named _old_PacketLength.
        /// </summary>
        protected virtual void OnIsFilterPackageLengthChanged(DependencyPropertyChangedEventArgs e)
        {
            if(this.Core == null)
            {
                return;
            }
            if(this.IsFilterPackageLength == false)
            {
                this._old_PacketLength = this.Core.PackageLength;
                this.Core.PackageLength = 0;
            }
            else
            {
                this.Core.PackageLength = this._old_PacketLength;
            }
        }



        public bool IsFilterSeqNum
        {
            get => (Boolean)GetValue(IsFilterSeqNumProperty);
            set => SetValue(IsFilterSeqNumProperty, value);
        }
        private static void OnPropertyChanged_IsFilterSeqNum(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if(d is CommPortPage i)
            {
                i.OnIsFilterPacketSeqNumChanged(e);
            }
        }
        /// <summary>
        /// This method is reached through OnPropertyChanged_IsFilterSeqNum even though its own name
        /// differs.
        /// </summary>
        protected virtual void OnIsFilterPacketSeqNumChanged(DependencyPropertyChangedEventArgs e)
        {
            if(this.Core == null)
            {
                return;
            }
            if(this.IsFilterSeqNum == false)
            {
                this._old_SeqNum = this.Core.SocketNumber;
                // Unchecking selects the first socket entry rather than null. FirstOrDefault
                // yields null if the list is empty.
                this.Core.SocketNumber = this.Core.SocketNumberList.FirstOrDefault();
            }
            else
            {
                this.Core.SocketNumber = this._old_SeqNum;
            }
        }
        public bool IsFilterPortNum
        {
            get => (Boolean)GetValue(IsFilterPortNumProperty);
            set => SetValue(IsFilterPortNumProperty, value);
        }
        private static void OnPropertyChanged_IsFilterPortNumChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if(d is CommPortPage i)
            {
                i.OnIsFilterPortNumChanged(e);
            }
        }
        /// <summary>
        /// The port stash is not seeded from a new core, so checking first writes 0 into PortNum.
        /// </summary>
        protected virtual void OnIsFilterPortNumChanged(DependencyPropertyChangedEventArgs e)
        {
            if(this.Core == null)
            {
                return;
            }
            if(this.IsFilterPortNum == false)
            {
                this._old_PortNum = this.Core.PortNum;
                this.Core.PortNum = 0;
            }
            else
            {
                this.Core.PortNum = this._old_PortNum;
            }
        }
        public bool IsFilterMinimum_Payload_Size
        {
            get => (Boolean)GetValue(IsFilterMinimum_Payload_SizeProperty);
            set => SetValue(IsFilterMinimum_Payload_SizeProperty, value);
        }
        private static void OnPropertyChanged_IsFilterMinimum_Payload_SizeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if(d is CommPortPage i)
            {
                i.OnIsFilterMinimum_Payload_SizeChanged(e);
            }
        }
        /// <summary>
        /// The core property is spelled Minimun_Payload_Size; the stash and flag use Minimum.
        /// </summary>
        protected virtual void OnIsFilterMinimum_Payload_SizeChanged(DependencyPropertyChangedEventArgs e)
        {
            if(this.Core == null)
            {
                return;
            }
            if(this.IsFilterMinimum_Payload_Size == false)
            {
                this._old_Minimum_Payload_Size = this.Core.Minimun_Payload_Size;
                this.Core.Minimun_Payload_Size = 0;
            }
            else
            {
                this.Core.Minimun_Payload_Size = this._old_Minimum_Payload_Size;
            }
        }

        public bool IsFilterMaximum_Payload_Size
        {
            get => (Boolean)GetValue(IsFilterMaximum_Payload_SizeProperty);
            set => SetValue(IsFilterMaximum_Payload_SizeProperty, value);
        }
        private static void OnPropertyChanged_IsFilterMaximum_Payload_SizeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if(d is CommPortPage i)
            {
                i.OnIsFilterMaximum_Payload_SizeChanged(e);
            }
        }
        /// <summary>
        /// The core property is Maximum_PayLoad_Size; the flag and stash use Maximum_Payload_Size.
        /// </summary>
        protected virtual void OnIsFilterMaximum_Payload_SizeChanged(DependencyPropertyChangedEventArgs e)
        {
            if(this.Core == null)
            {
                return;
            }
            if(this.IsFilterMaximum_Payload_Size == false)
            {
                this._old_Maximum_Payload_Size = this.Core.Maximum_PayLoad_Size;
                this.Core.Maximum_PayLoad_Size = 0;
            }
            else
            {
                this.Core.Maximum_PayLoad_Size = this._old_Maximum_Payload_Size;
            }
        }

        public bool IsFilterAck
        {
            get => (Boolean)GetValue(IsFilterAckProperty);
            set => SetValue(IsFilterAckProperty, value);
        }
        private static void OnPropertyChanged_IsFilterAckChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if(d is CommPortPage i)
            {
                i.OnIsFilterAckChanged(e);
            }
        }
        /// <summary>
        /// The stash receives the core's current acknowledgment entry, whatever it is, including
        /// the first list entry left by an earlier uncheck.
        /// </summary>
        protected virtual void OnIsFilterAckChanged(DependencyPropertyChangedEventArgs e)
        {
            if(this.Core == null)
            {
                return;
            }
            if(this.IsFilterAck == false)
            {
                this._old_Ack = this.Core.Acknowledgment;
                // As with the socket, unchecking selects the first acknowledgment entry, which is
                // null only for an empty list.
                this.Core.Acknowledgment = this.Core.AcknowledgmentFilterList.FirstOrDefault();
            }
            else
            {
                this.Core.Acknowledgment = this._old_Ack;
            }
        }


        public bool IsFilterByteCount
        {
            get => (Boolean)GetValue(IsFilterByteCountProperty);
            set => SetValue(IsFilterByteCountProperty, value);
        }
        private static void OnPropertyChanged_IsFilterByteCountChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if(d is CommPortPage i)
            {
                i.OnIsFilterByteCountChanged(e);
            }
        }
        /// <summary>
        /// Byte count shares its inversion bit with address. The flag itself has its own stash and
        /// core field.
        /// </summary>
        protected virtual void OnIsFilterByteCountChanged(DependencyPropertyChangedEventArgs e)
        {
            if(this.Core == null)
            {
                return;
            }
            if(this.IsFilterByteCount == false)
            {
                this._old_bytecount = this.Core.ByteCount;
                this.Core.ByteCount = 0;
            }
            else
            {
                this.Core.ByteCount = this._old_bytecount;
            }
        }



        public bool IsFilterDataHead
        {
            get => (Boolean)GetValue(IsFilterDataHeadProperty);
            set => SetValue(IsFilterDataHeadProperty, value);
        }
        private static void OnPropertyChanged_IsFilterDataHeadChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if(d is CommPortPage i)
            {
                i.OnIsFilterDataHeadChanged(e);
            }
        }
        /// <summary>
        /// Data head shares inversion bit 32 with quantity, but like byte count it keeps a separate
        /// stash.
        /// </summary>
        protected virtual void OnIsFilterDataHeadChanged(DependencyPropertyChangedEventArgs e)
        {
            if(this.Core == null)
            {
                return;
            }
            if(this.IsFilterDataHead == false)
            {
                this._old_datahead = this.Core.DataHead;
                this.Core.DataHead = 0;
            }
            else
            {
                this.Core.DataHead = this._old_datahead;
            }
        }



        public bool IsFilterErrorCode
        {
            get => (Boolean)GetValue(IsFilterErrorCodeProperty);
            set => SetValue(IsFilterErrorCodeProperty, value);
        }
        private static void OnPropertyChanged_IsFilterErrorCodeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if(d is CommPortPage i)
            {
                i.OnIsFilterErrorCodeChanged(e);
            }
        }
        /// <summary>
        /// This handler is reached both from the protocol group and from the protocol combos, which
        /// clear this flag on every switch.
        /// </summary>
        protected virtual void OnIsFilterErrorCodeChanged(DependencyPropertyChangedEventArgs e)
        {
            if(this.Core == null)
            {
                return;
            }
            if(this.IsFilterErrorCode == false)
            {
                this._old_errorcode = this.Core.ErrorCode;
                this.Core.ErrorCode = 0;
            }
            else
            {
                this.Core.ErrorCode = this._old_errorcode;
            }
        }




        public bool IsSerialPortMode
        {
            get => (Boolean)GetValue(IsSerialPortModeProperty);
            set => SetValue(IsSerialPortModeProperty, value);
        }
        private static void OnPropertyChanged_IsSerialPortMode(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if(d is CommPortPage i)
            {
                i.OnIsSerialPortModeChanged(e);
            }
        }
        /// <summary>
        /// This body is empty. The mode flag matters only through XAML visibility and through
        /// BN_ClearPackagesCount.
        /// </summary>
        protected virtual void OnIsSerialPortModeChanged(DependencyPropertyChangedEventArgs e)
        {

        }

        public bool IsNetPortMode
        {
            get => (Boolean)GetValue(IsNetPortModeProperty);
            set => SetValue(IsNetPortModeProperty, value);
        }
        private static void OnPropertyChanged_IsNetPortMode(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if(d is CommPortPage i)
            {
                i.OnIsNetPortModeChanged(e);
            }
        }
        protected virtual void OnIsNetPortModeChanged(DependencyPropertyChangedEventArgs e)
        {

        }
        /// <summary>
        /// CB_ProtocolChanged assigns Core.Protocol here, so this property follows the serial
        /// protocol combo.
        /// </summary>
        public CommDebuggerProtocol ParseSerialProtocolType
        {
            get => (CommDebuggerProtocol)GetValue(ParseSerialProtocolTypeProperty);
            set => SetValue(ParseSerialProtocolTypeProperty, value);
        }
        private static void OnPropertyChanged_ParseSerialProtocolType(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if(d is CommPortPage i)
            {
                i.OnParseSerialProtocolTypeChanged(e);
            }
        }
        /// <summary>
        /// The package keeps its own protocol object; this pushes the selection in and rebuilds the
        /// tree.
        /// </summary>
        protected virtual void OnParseSerialProtocolTypeChanged(DependencyPropertyChangedEventArgs e)
        {
            // Without a package, the selection is only stored. BN_Working_Click applies it once a
            // package exists and capture starts.
            if(this.Package == null || this.Core == null)
            {
                return;
            }
            // This assignment is unconditional, while BN_Working_Click replaces the protocol only
            // when E differs.
            this.Package.Protocol = this.ParseSerialProtocolType;
            this.Package.ReFreshTree();
        }

        public CommDebuggerProtocol_Net ParseNetProtocolType
        {
            get => (CommDebuggerProtocol_Net)GetValue(ParseNetProtocolTypeProperty);
            set => SetValue(ParseNetProtocolTypeProperty, value);
        }
        private static void OnPropertyChanged_ParseNetProtocoloTpye(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if(d is CommPortPage i)
            {
                i.OnParseNetProtocolTypeChanged(e);
            }
        }

        /// <summary>
        /// This is the network counterpart of the serial protocol push, applied to the network
        /// package.
        /// </summary>
        protected virtual void OnParseNetProtocolTypeChanged(DependencyPropertyChangedEventArgs e)
        {
            if(this.NetPortPackage == null || this.Core == null)
            {
                return;
            }
            // The network package takes the selection object and then rebuilds its tree so
            // existing frames are reparsed.
            this.NetPortPackage.Protocol_Net = this.ParseNetProtocolType;
            this.NetPortPackage.ReFreshTree();
        }

        public Int32 FilterInverted
        {
            get=>(Int32)GetValue(FilterInvertedProperty);
            set=>SetValue(FilterInvertedProperty,value);
        }
        private static void OnPropertyChanged_FilterInverted(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if(d is CommPortPage i)
            {
                i.OnFilterInvertedChanged(e);
            }
        }
        /// <summary>
        /// Every change is pushed to the core at once, including the 0 written on disable and on
        /// clear.
        /// </summary>
        protected virtual void OnFilterInvertedChanged(DependencyPropertyChangedEventArgs e)
        {
            // The core receives the raw sum. Which field each bit inverts depends on the rows
            // visible at the time, as set out in BN_FilterInverted_Click.
            this.Core.FilterInvertedNum = this.FilterInverted;
        }

        #endregion [過濾選項] 



        #region [方法] 

        /// <summary>
        /// Update is called after a core is attached, after a core reset, and on each IsWorking
        /// notification.
        /// </summary>
        public void Update()
        {
            // A null core leaves the captions as they were.
            if(this.Core == null)
            {
                return;
            }
            // Both start buttons follow the same IsWorking; only the one for the current mode is
            // visible.
            this.BN_Working.Content = this.Core.IsWorking ? CommDebugger_Stop : CommDebugger_Start;
            this.BN_Working_Net.Content = this.Core.IsWorking ? CommDebugger_Stop : CommDebugger_Start;
        }


        /// <summary>
        /// This clears both the live bits and the stash held while disabled. Re-enabling after a
        /// protocol or port change therefore cannot bring back bits that meant other fields. Each
        /// caption returns to its non-inverted symbol. The two length buttons show ≥ and ≤ because
        /// their non-inverted test is a bound, not equality.
        /// </summary>
        public void FilterInverted_Clear()
        {
            // Setting 0 raises the callback and pushes 0 to the core only when the value was
            // nonzero, because an unchanged value raises no callback.
            this.FilterInverted = 0;
            // Clearing the stash too means a later enable assigns 0 rather than bits chosen for a
            // previous layout.
            this._old_FilterInverted = 0;
            // Serial and network captions are reset together here, whatever mode is showing.
            this.IsStationFilterInverted_Serial.Content = "=";
            this.IsHandleCodeFilterInverted_Serial.Content = "=";
            this.IsTargetAddressFilterInverted_Serial.Content = "=";
            this.IsTargetQuantityFilterInverted_Serial.Content = "=";
            this.IsTransactionIDFilterInverted.Content = "=";
            this.IsPackageLengthFilterInverted.Content = "=";

            this.IsStationFilterInverted_Net.Content = "=";
            this.IsTargetAddressFilterInverted_Net.Content = "=";
            this.IsHandleCodeFilterInverted_Net.Content = "=";
            this.IsTargetQuantityFilterInverted_Net.Content = "=";
            this.IsSocketNumberFilterInverted.Content = "=";
            this.IsDataHeadFilterInverted_Net.Content = "=";
            this.IsByteCountFilterInverted_Net.Content = "=";
            this.IsPortNumFilterInverted.Content = "=";
            this.IsMinimun_Payload_SizeFilterInverted.Content = "=";
            this.IsMaximum_PayLoad_SizeFilterInverted.Content = "=";
            this.IsAcknowledgmentFilterInverted.Content = "=";

            this.IsMinimumLengthFilterInverted.Content = "≥";
            this.IsMaximumLengthFilterInverted.Content = "≤";
        }

        #endregion [方法] 



        #region [事件] 

        private void BN_Working_Click(Object sender, RoutedEventArgs e)
        {
            if(this.Core == null)
            {
                return;
            }
            // These steps run only when starting. The packages take the current protocol and code,
            // and their trees are reinitialised before IsWorking flips, so capture begins against
            // the current selection. Stopping only flips the flag.
            if(this.Core.IsWorking == false)
            {
                // Protocols are compared by E, so an unchanged selection keeps the package's
                // existing object.
                if(this.NetPortPackage != null && this.NetPortPackage.Protocol_Net.E != this.ParseNetProtocolType.E)
                {
                    // Only the network protocol object is swapped here. The tree rebuild happens
                    // below through IvDataTree.
                    this.NetPortPackage.Protocol_Net = this.ParseNetProtocolType;
                }
                if(this.Package != null && this.Package.Protocol.E != this.ParseSerialProtocolType.E)
                {
                    this.Package.Protocol = this.ParseSerialProtocolType;
                }
                // With no handle code chosen, the packages keep their current code, which may be
                // the -1 written when the code filter was unchecked.
                if(this.Core.HandleCode != null && this.Package != null)
                {
                    this.Package.HandleCode = (Int32)this.Core.HandleCode.E;
                }
                if(this.Core.HandleCode != null && this.NetPortPackage != null)
                {
                    this.NetPortPackage.HandleCode = (Int32)this.Core.HandleCode.E;
                }
                // The null-conditional calls skip whichever package is missing, so starting works
                // with only one package present.
                this.Package?.IvDataTree();
                this.NetPortPackage?.IvDataTree();
            }
            // The IsWorking change returns through OnCorePropertyChanged, which updates both start
            // captions.
            this.Core.IsWorking = this.Core.IsWorking ? false : true;
        }

        private void BN_ClearData_Click(Object sender, RoutedEventArgs e)
        {
            // The clear runs only when the core and both packages are present. Otherwise no data
            // is cleared.
            if(this.Core == null || this.Package == null || this.NetPortPackage == null)
            {
                return;
            }
            // Each visible monitor element is notified after the register data is cleared, so it
            // redraws from empty data.
            this.Core.PackageRegisterData_Clear();
            foreach(Draverio.Common.Mains.Monitor.IMonitorViewportElement i in this.Core.Visibles)
            {
                this.Core.NoticeChange(i);
            }
            // The trees are cleared after the monitors are notified. Register data and trees are
            // separate stores, and each needs its own clear.
            this.Package.DataTree.Clear();
            this.NetPortPackage.DataTree.Clear();
            // While capturing, the trees are reinitialised after clearing so incoming frames have
            // a tree to go into.
            if(this.Core.IsWorking)
            {
                this.Package.IvDataTree();
                this.NetPortPackage.IvDataTree();
            }
        }



        /// <summary>
        /// Only the core's send data is cleared. Received data, trees and counters stay as they
        /// are.
        /// </summary>
        private void BN_ClearSendData_Click(Object sender, RoutedEventArgs e)
        {
            if(this.Core == null)
            {
                return;
            }
            this.Core.PackageSendData_Clear();
        }
        private void BN_InitPort_Click(Object sender, RoutedEventArgs e)
        {
            if(this.Core == null)
            {
                return;
            }
            // The page only sets this flag and never resets it.
            this.Core.InitPort = true;
        }

        private void BN_ClearPackagesCount(Object sender, RoutedEventArgs e)
        {
            if(this.Core == null)
            {
                return;
            }
            // Only the counters shown for the current mode are reset; the other mode's counters
            // keep their values.
            if(this.IsSerialPortMode == true)
            {
                // In serial mode, the general counts and intervals plus the Modbus count go to 0.
                this.Core.PackageAll = 0;
                this.Core.PackageModbus = 0;
                this.Core.ReceivingInterval = 0;
                this.Core.Tx_Rx_Interval = 0;
            }
            else if(this.IsNetPortMode == true)
            {
                // In network mode, the Modbus count is left alone. The TCP, UDP, ARP and ICMP
                // counters are reset instead.
                this.Core.PackageAll = 0;
                this.Core.ReceivingInterval = 0;
                this.Core.Tx_Rx_Interval = 0;
                this.Core.PackageModbusTCPSlave = 0;
                this.Core.PackageModbusTCPMaster = 0;
                this.Core.PackageARP = 0;
                this.Core.PackageICMP = 0;
                this.Core.PackageUDP = 0;
                this.Core.PackageTCP = 0;
                this.Core.PackageTCPHandshake = 0;
                this.Core.PackageTCPTermination = 0;
                this.Core.PackageTCPRetransmission = 0;
            }
        }

        private void BN_Enabled_Click(Object sender, RoutedEventArgs e)
        {
            if(this.Core == null)
            {
                return;
            }
            // Enabling is blocked while the register length box reports an error.
            if(this.ui_RegisterLen.Error != null)
            {
                return;
            }
            // This is a plain negation. The resulting IsEnabled notification returns through
            // OnCorePropertyChanged, which swaps the caption and stashes or restores the inversion
            // bits.
            this.Core.IsEnabled = this.Core.IsEnabled ? false : true;
        }



        /// <summary>
        /// Each inversion button toggles one bit of FilterInverted, and every change reaches
        /// Core.FilterInvertedNum. Two rows share a bit only when no protocol shows them together.
        /// On the serial side, Address and Byte count both use 16, and Quantity and Data head both
        /// use 32, because RTU shows only Address and Quantity while UART shows only Byte count and
        /// Data head. On the network side, Transaction ID, Length, Station and Code use 1, 2, 4 and
        /// 8 in the Modbus group. Port, Min payload, Max payload and Ack reuse the same four bits
        /// in the TCP/UDP group, and the two groups are never visible at once. Socket is 64,
        /// minimum length 128 and maximum length 256. Example: inverting Station and the minimum
        /// length gives 4 + 128 = 132, and clicking Station again leaves 128.
        /// </summary>
        private void BN_FilterInverted_Click(Object sender, RoutedEventArgs e)
        {
            if(this.Core == null)
            {
                return;
            }
            // The clicked button is matched by its XAML name against nameof of each generated
            // field. An unnamed button or an unlisted name reaches the default case and changes
            // nothing.
            if(sender is Button bn && bn.Name != null)
            {
                switch(bn.Name)
                {
                case nameof(this.IsStationFilterInverted_Serial):
                    // A bit is added only after testing that it is clear and subtracted only after
                    // testing that it is set. The value therefore stays a plain sum of distinct
                    // bits, never goes negative and never carries into a neighbouring bit.
                    if((this.FilterInverted & 4) == 0)
                    {
                        // Example: with FilterInverted at 128, 128 & 4 is 0, so the value becomes
                        // 132 and the caption becomes ≠.
                        this.FilterInverted += 4;
                        bn.Content = "≠";
                    }
                    else
                    {
                        this.FilterInverted -= 4;
                        bn.Content = "=";
                    }
                    break;
                case nameof(this.IsHandleCodeFilterInverted_Serial):
                    if((this.FilterInverted & 8) == 0)
                    {
                        this.FilterInverted += 8;
                        bn.Content = "≠";
                    }
                    else
                    {
                        this.FilterInverted -= 8;
                        bn.Content = "=";
                    }
                    break;
                // Byte count and address share bit 16. RTU shows only address and UART shows only
                // byte count.
                case nameof(this.IsByteCountFilterInverted_Serial):
                    if((this.FilterInverted & 16) == 0)
                    {
                        this.FilterInverted += 16;
                        bn.Content = "≠";
                    }
                    else
                    {
                        this.FilterInverted -= 16;
                        bn.Content = "=";
                    }
                    break;
                case nameof(this.IsTargetAddressFilterInverted_Serial):
                    if((this.FilterInverted & 16) == 0)
                    {
                        this.FilterInverted += 16;
                        bn.Content = "≠";
                    }
                    else
                    {
                        this.FilterInverted -= 16;
                        bn.Content = "=";
                    }
                    break;
                case nameof(this.IsDataHeadFilterInverted_Serial):
                    if((this.FilterInverted & 32) == 0)
                    {
                        this.FilterInverted += 32;
                        bn.Content = "≠";
                    }
                    else
                    {
                        this.FilterInverted -= 32;
                        bn.Content = "=";
                    }
                    break;
                case nameof(this.IsTargetQuantityFilterInverted_Serial):
                    if((this.FilterInverted & 32) == 0)
                    {
                        this.FilterInverted += 32;
                        bn.Content = "≠";
                    }
                    else
                    {
                        this.FilterInverted -= 32;
                        bn.Content = "=";
                    }
                    break;
                // Transaction ID takes bit 1. In the network TCP/UDP group, the port row reuses
                // that bit.
                case nameof(this.IsTransactionIDFilterInverted):
                    if((this.FilterInverted & 1) == 0)
                    {
                        this.FilterInverted += 1;
                        bn.Content = "≠";
                    }
                    else
                    {
                        this.FilterInverted -= 1;
                        bn.Content = "=";
                    }
                    break;
                case nameof(this.IsPackageLengthFilterInverted):
                    if((this.FilterInverted & 2) == 0)
                    {
                        this.FilterInverted += 2;
                        bn.Content = "≠";
                    }
                    else
                    {
                        this.FilterInverted -= 2;
                        bn.Content = "=";
                    }
                    break;
                case nameof(this.IsStationFilterInverted_Net):
                    if((this.FilterInverted & 4) == 0)
                    {
                        this.FilterInverted += 4;
                        bn.Content = "≠";
                    }
                    else
                    {
                        this.FilterInverted -= 4;
                        bn.Content = "=";
                    }
                    break;
                case nameof(this.IsHandleCodeFilterInverted_Net):
                    if((this.FilterInverted & 8) == 0)
                    {
                        this.FilterInverted += 8;
                        bn.Content = "≠";
                    }
                    else
                    {
                        this.FilterInverted -= 8;
                        bn.Content = "=";
                    }
                    break;
                case nameof(this.IsByteCountFilterInverted_Net):
                    if((this.FilterInverted & 16) == 0)
                    {
                        this.FilterInverted += 16;
                        bn.Content = "≠";
                    }
                    else
                    {
                        this.FilterInverted -= 16;
                        bn.Content = "=";
                    }
                    break;
                case nameof(this.IsTargetAddressFilterInverted_Net):
                    if((this.FilterInverted&16)==0)
                    {
                        this.FilterInverted += 16;
                        bn.Content = "≠";
                    }
                    else
                    {
                        this.FilterInverted -= 16;
                        bn.Content = "=";
                    }
                    break;
                case nameof(this.IsDataHeadFilterInverted_Net):
                    if((this.FilterInverted&32)==0)
                    {
                        this.FilterInverted += 32;
                        bn.Content = "≠";
                    }
                    else
                    {
                        this.FilterInverted -= 32;
                        bn.Content = "=";
                    }
                    break;
                case nameof(this.IsTargetQuantityFilterInverted_Net):
                    if((this.FilterInverted&32)==0)
                    {
                        this.FilterInverted += 32;
                        bn.Content = "≠";
                    }
                    else
                    {
                        this.FilterInverted -= 32;
                        bn.Content = "=";
                    }
                    break;
                case nameof(this.IsSocketNumberFilterInverted):
                    if((this.FilterInverted&64)==0)
                    {
                        this.FilterInverted += 64;
                        bn.Content = "≠";
                    }
                    else
                    {
                        this.FilterInverted -= 64;
                        bn.Content = "=";
                    }
                    break;
                // Port reuses bit 1 from transaction ID. The Modbus and TCP/UDP groups are not
                // visible together, so the bit has one meaning at a time.
                case nameof(this.IsPortNumFilterInverted):
                    if((this.FilterInverted&1)==0)
                    {
                        this.FilterInverted += 1;
                        bn.Content = "≠";
                    }
                    else
                    {
                        this.FilterInverted -= 1;
                        bn.Content = "=";
                    }
                    break;
                case nameof(this.IsMinimun_Payload_SizeFilterInverted):
                    if((this.FilterInverted&2)==0)
                    {
                        this.FilterInverted += 2;
                        bn.Content = "≠";
                    }
                    else
                    {
                        this.FilterInverted -= 2;
                        bn.Content = "=";
                    }
                    break;
                case nameof(this.IsMaximum_PayLoad_SizeFilterInverted):
                    if((this.FilterInverted&4)==0)
                    {
                        this.FilterInverted += 4;
                        bn.Content = "≠";
                    }
                    else
                    {
                        this.FilterInverted -= 4;
                        bn.Content = "=";
                    }
                    break;
                case nameof(this.IsAcknowledgmentFilterInverted):
                    if((this.FilterInverted&8)==0)
                    {
                        this.FilterInverted += 8;
                        bn.Content = "≠";
                    }
                    else
                    {
                        this.FilterInverted -= 8;
                        bn.Content = "=";
                    }
                    break;
                case nameof(this.IsMinimumLengthFilterInverted):
                    if((this.FilterInverted&128)==0)
                    {
                        this.FilterInverted += 128;
                        bn.Content = "≠";
                    }
                    else
                    {
                        this.FilterInverted -= 128;
                        bn.Content = "≥";
                    }
                    break;
                // Example: from 0, one click gives 256 and ≠, and the next gives 0 and restores ≤.
                case nameof(this.IsMaximumLengthFilterInverted):
                    if((this.FilterInverted&256)==0)
                    {
                        this.FilterInverted += 256;
                        bn.Content = "≠";
                    }
                    else
                    {
                        this.FilterInverted -= 256;
                        bn.Content = "≤";
                    }
                    break;
                default:
                    break;
                }
            }
        }
        private void CB_ProtocolChanged(Object sender, SelectionChangedEventArgs e)
        {
            if(this.Core == null)
            {
                return;
            }
            // The cases follow ProtocolList order, with indices as the existing comments name
            // them. RTU and UART show opposite field pairs, which is what lets those pairs share
            // inversion bits. Index 0 sets only the error code row.
            switch(this.Core.ProtocolList.IndexOf(this.Core.Protocol))
            {
            // ASCII hides only the error code row. The other serial rows keep whatever visibility
            // the previous case gave them.
            case 0: //ASCII
                this.SP_FilterErrorCode.Visibility = Visibility.Collapsed;
                break;
            case 1: //RTU
                this.SP_FilterByteCount_Serial.Visibility = Visibility.Collapsed;
                this.SP_FilterDataHead_Serial.Visibility = Visibility.Collapsed;

                this.SP_FilterErrorCode.Visibility = Visibility.Visible;
                this.SP_FilterAddress_Serial.Visibility = Visibility.Visible;
                this.SP_FiltetrQuantity_Serial.Visibility = Visibility.Visible;
                break;
            case 2: //UART
                this.SP_FilterByteCount_Serial.Visibility = Visibility.Visible;
                this.SP_FilterDataHead_Serial.Visibility = Visibility.Visible;
                this.SP_FilterErrorCode.Visibility = Visibility.Visible;
                this.SP_FilterAddress_Serial.Visibility = Visibility.Collapsed;
                this.SP_FiltetrQuantity_Serial.Visibility = Visibility.Collapsed;
                break;
            }
            // Every serial protocol flag is cleared after a switch, and each handler writes 0 to
            // the core. A value filtered under the old protocol therefore does not carry over to
            // the new one. The inversion bits are cleared because their meaning follows which rows
            // are visible.
            this.ParseSerialProtocolType = this.Core.Protocol;
            // These clears touch only serial flags. Network-only flags such as PortNum keep their
            // state after a serial protocol change.
            this.IsFilterStation = false;
            this.IsFilterErrorCode = false;
            this.IsFilterHandleCode = false;
            this.IsFilterAddress = false;
            this.IsFilterQuantity = false;
            this.IsFilterByteCount = false;
            this.IsFilterDataHead = false;
            // Inversion is cleared last. The flag handlers never touch FilterInverted, so this
            // order does not change the result.
            this.FilterInverted_Clear();
        }
        private void CB_Protocol_NetChanged(Object sender, SelectionChangedEventArgs e)
        {
            if(this.Core == null)
            {
                return;
            }
            // Indices 0, 3 and 4 hide both field groups. Indices 1 and 2 show the Modbus group
            // with opposite field pairs, and 5 and 6 show the TCP/UDP group. Any other index
            // leaves visibility as it was.
            switch(this.Core.Protocol_NetList.IndexOf(this.Core.Protocol_Net))
            {
            case 0:
            case 3:
            case 4:
                this.Modbus_TcpItem.Visibility = Visibility.Collapsed;
                this.TCP_UDP_Item.Visibility = Visibility.Collapsed;
                break;
            case 1: //包含ModbusTcp
                this.Modbus_TcpItem.Visibility = Visibility.Visible;
                this.TCP_UDP_Item.Visibility = Visibility.Collapsed;
                this.SP_FilerByteCount_Net.Visibility = Visibility.Collapsed;
                this.SP_FilterDataHead_Net.Visibility = Visibility.Collapsed;
                this.SP_FilterAddress_Net.Visibility = Visibility.Visible;
                this.SP_FilterQuantity_Net.Visibility = Visibility.Visible;
                break;
            case 2: //PLC
                this.Modbus_TcpItem.Visibility = Visibility.Visible;
                this.TCP_UDP_Item.Visibility = Visibility.Collapsed;
                this.SP_FilerByteCount_Net.Visibility = Visibility.Visible;
                this.SP_FilterDataHead_Net.Visibility = Visibility.Visible;
                this.SP_FilterAddress_Net.Visibility = Visibility.Collapsed;
                this.SP_FilterQuantity_Net.Visibility = Visibility.Collapsed;
                break;
            case 5:
            case 6:
                this.Modbus_TcpItem.Visibility = Visibility.Collapsed;
                this.TCP_UDP_Item.Visibility = Visibility.Visible;
                break;
            default:
                break;
            }
            // This is the same reset as on a serial protocol change, over all network flags, so
            // the shared inversion bits and core values start at zero for the new protocol.
            this.ParseNetProtocolType = this.Core.Protocol_Net;
            // Here the inversion is cleared before the flags, the reverse of the serial handler.
            // The order makes no difference because the flag handlers do not read or write
            // FilterInverted.
            this.FilterInverted_Clear();
            this.IsFilterStation = false;
            this.IsFilterErrorCode = false;
            this.IsFilterHandleCode = false;
            this.IsFilterAddress = false;
            this.IsFilterQuantity = false;
            this.IsFilterByteCount = false;
            this.IsFilterDataHead = false;
            // Unlike the serial reset, this one also clears the port, payload, acknowledgment,
            // transaction, length and socket flags.
            this.IsFilterPortNum = false;
            this.IsFilterMaximum_Payload_Size = false;
            this.IsFilterMinimum_Payload_Size = false;
            this.IsFilterAck = false;
            this.IsFilterTransactionID = false;
            this.IsFilterPackageLength = false;
            this.IsFilterSeqNum = false;
        }

        private void CB_ComPortChanged(Object sender, SelectionChangedEventArgs e)
        {
            if(this.Core == null)
            {
                return;
            }
            // Indices 0 and 1 select serial mode and index 2 selects network mode; exactly one
            // mode flag is true after either case. The XAML shows or hides whole groups by these
            // flags. Any other index leaves the mode unchanged.
            switch(this.Core.ComList.IndexOf(this.Core.Com))
            {
            case 0:
            case 1:
                // Switching mode does not touch the filter flags or core values. Only the
                // inversion bits are cleared below.
                this.IsSerialPortMode = true;
                this.IsNetPortMode = false;
                break;
            case 2:
                this.IsSerialPortMode = false;
                this.IsNetPortMode = true;
                break;
            default:
                break;
            }
            // Inversion is cleared because each mode gives the bits different fields. Visible
            // monitor elements are notified so they redraw for the new port.
            this.FilterInverted_Clear();
            foreach(Draverio.Common.Mains.Monitor.IMonitorViewportElement i in this.Core.Visibles)
            {
                this.Core.NoticeChange(i);
            }
        }

        #endregion [事件] 
    }
}
