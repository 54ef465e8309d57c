/*
 * Holds a label, address and comment for a ladder net entry, either as its own strings or through
 * a bound IValInfo. Setting Address parses it with the value system and records any parse error.
 * When the address is valid, it looks up and binds the matching IValInfo, copying any local label
 * and comment into it. While bound, reads and writes of Label and Comment go to the info, and the
 * info's Label and Comment change events are raised again as this object's own. Dispose unhooks
 * those handlers.
 */
namespace Draverio.Core.Programs.Ladders {
    public class ValNetKey : Draverio.Common.Programs.Ladders.IValNetKey, System.ComponentModel.INotifyPropertyChanging, System.ComponentModel.INotifyPropertyChanged, System.IDisposable {
        private LadNet parent;
        private Draverio.Common.Programs.Values.IValInfo info;
        private string address;
        private string label;
        private string comment;
        /// <summary>
        /// A plain counter with notification; in this class only its setter changes it.
        /// </summary>
        private int refcount;

        private Draverio.Common.Programs.Values.IValError addresserror;
        private Draverio.Common.Programs.Values.IValError labelerror;

        /// <summary>
        /// Starts unbound with only a label; address and comment start empty.
        /// </summary>
        public ValNetKey(LadNet _parent, string _label) {
            parent = _parent;
            info = null;
            label = _label;
            address = string.Empty;
            comment = string.Empty;
        }
        /// <summary>
        /// Binds through the Info setter so the info's change handlers are attached.
        /// </summary>
        public ValNetKey(LadNet _parent, Draverio.Common.Programs.Values.IValInfo _info) {
            parent = _parent;
            info = null;
            label = string.Empty;
            address = string.Empty;
            comment = string.Empty;
            Info = _info;
        }

        /// <summary>
        /// Unhooks the info handlers so the info no longer calls into this object.
        /// </summary>
        public void Dispose() {
            parent = null;
            if (info != null) {
                info.PropertyChanging -= OnInfoPropertyChanging;
                info.PropertyChanged -= OnInfoPropertyChanged;
            }
            info = null;
        }

        public LadNet Parent {
            get {
                return parent;
            }
        }
        Draverio.Common.Programs.Ladders.ILadNet Draverio.Common.Programs.Ladders.IValNetKey.Parent {
            get {
                return Parent;
            }
        }
        public Draverio.Common.Programs.Values.IValInfo Info {
            get {
                return info;
            }
            set {
                _SetInfo(value);
            }
        }
        /// <summary>
        /// A bound info wins; the local address is used when no info is bound or when the info
        /// returns null.
        /// </summary>
        public string Address {
            get {
                return info?.Address ?? address;
            }
            set {
                _SetAddress(value);
            }
        }
        public string Label {
            get {
                return info?.Label ?? label;
            }
            set {
                _SetLabel(value);
            }
        }
        public string Comment {
            get {
                return info?.Comment ?? comment;
            }
            set {
                _SetComment(value);
            }
        }
        public int RefCount {
            get {
                return refcount;
            }
            set {
                _SetRefCount(value);
            }
        }
        public Draverio.Common.Programs.Values.IValError AddressError {
            get {
                return addresserror;
            }
            set {
                _SetAddressError(value);
            }
        }
        public Draverio.Common.Programs.Values.IValError LabelError {
            get {
                return labelerror;
            }
            set {
                _SetLabelError(value);
            }
        }

        /// <summary>
        /// Changing notices for Address, Label and Comment are raised along with Info because their
        /// getters read from info. The handlers move from the old info to the new one, so only the
        /// bound info is watched. Assigning null just unhooks them.
        /// </summary>
        protected void _SetInfo(Draverio.Common.Programs.Values.IValInfo value) {
            IvProp0("Info");
            IvProp0("Address");
            IvProp0("Label");
            IvProp0("Comment");
            if (info != null) {
                info.PropertyChanging -= OnInfoPropertyChanging;
                info.PropertyChanged -= OnInfoPropertyChanged;
            }
            info = value;
            if (info != null) {
                info.PropertyChanging += OnInfoPropertyChanging;
                info.PropertyChanged += OnInfoPropertyChanged;
            }
            IvProp1("Info");
            IvProp1("Address");
            IvProp1("Label");
            IvProp1("Comment");
        }
        protected void _SetAddress(string value) {
            // The value system comes from the parent chain when every link and VS are present, and
            // otherwise from the application-wide one.
            var sys = (Draverio.Core.Programs.Values.ValSystem)(parent?.Parent?.Parent?.VS ?? Draverio.Common.App.VS);
            IvProp0("Address");
            address = value;
            IvProp1("Address");
            // The address is stored and announced before it is parsed, so an invalid address is
            // kept along with its AddressError.
            var ana = sys?.GetAna(this.address);
            ana.AnalyzeRegisterOnly();
            this.AddressError = ana?.Error;
            // With a valid address, the info at that address is bound, and a non-empty local label
            // or comment is written into it through the setters, which then clear the local copy.
            // If no info is found, the key stays unbound and keeps its local strings. A parse
            // error, or no value system, unbinds it.
            if (AddressError == null && sys != null) {
                var info = sys[value];
                this.Info = info;
                if (this.Info != null) {
                    if (!string.IsNullOrEmpty(label)) {
                        this.Label = label;
                    }
                    if (!string.IsNullOrEmpty(comment)) {
                        this.Comment = comment;
                    }
                    return;
                }
            } else {
                this.Info = null;
            }
        }
        protected void _SetLabel(string value) {
            // While bound, the label lives in the info. The local copy is cleared, and the info's
            // own change events reach listeners through OnInfoPropertyChanging and
            // OnInfoPropertyChanged.
            if (this.info != null) {
                label = string.Empty;
                info.Label = value;
                return;
            }
            IvProp0("Label");
            label = value;
            IvProp1("Label");
        }
        protected void _SetComment(string value) {
            // The comment uses the same delegation as _SetLabel.
            if (this.info != null) {
                comment = string.Empty;
                info.Comment = value;
                return;
            }
            IvProp0("Comment");
            comment = value;
            IvProp1("Comment");
        }
        protected void _SetAddressError(Draverio.Common.Programs.Values.IValError value) {
            IvProp0("AddressError");
            addresserror = value;
            IvProp1("AddressError");
        }
        protected void _SetLabelError(Draverio.Common.Programs.Values.IValError value) {
            IvProp0("LabelError");
            labelerror = value;
            IvProp1("LabelError");
        }
        protected void _SetRefCount(int value) {
            IvProp0("RefCount");
            refcount = value;
            IvProp1("RefCount");
        }

        public event System.ComponentModel.PropertyChangingEventHandler PropertyChanging;
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        protected void IvProp0(string name) {
            PropertyChanging?.Invoke(this, new System.ComponentModel.PropertyChangingEventArgs(name));
        }
        protected void IvProp1(string name) {
            PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(name));
        }

        /// <summary>
        /// Only Label and Comment are forwarded; an Address change on the info raises no event
        /// here.
        /// </summary>
        private void OnInfoPropertyChanging(object sender, System.ComponentModel.PropertyChangingEventArgs e) {
            switch (e.PropertyName) {
                case "Label": IvProp0("Label"); break;
                case "Comment": IvProp0("Comment"); break;
            }
        }
        private void OnInfoPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e) {
            switch (e.PropertyName) {
                case "Label": IvProp1("Label"); break;
                case "Comment": IvProp1("Comment"); break;
            }
        }
    }
}
