/*
 * Holds one point of a profile owned by an ECAM: an X/Y position, a slope K, and a segment kind
 * that is either straight or made of two sine halves joining the previous point to this one. The
 * setters cut values according to the parent's unit and type and keep X above the previous
 * entity's X. Each setter also mirrors its value into a K-prefixed ladder value, refreshes any
 * attached TextBlock and raises PropertyChanged. UpdateLine precomputes the two ECAMSin halves
 * that GetMove, GetVelocity and GetAccelerate evaluate, so it has to run after X, Y, K or the
 * previous entity change. State round-trips through a binary stream, an ECAMItemHeader, a clone
 * copy and a LadExTree, and the stream, header and clone loaders end with UpdateLine.
 */
using Draverio.Common;
using Draverio.Common.Files;
using Draverio.Common.Mains.Monitor;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.UI;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;

namespace Draverio.Core.Programs.Ladders.LadExs.ECAMs {
    /// <summary>
    /// Prev and Next look up the parent's indexer at ID minus or plus one, so ID is what links an
    /// entity to its neighbours for clamping and curve fitting.
    /// </summary>
    public class ECAMEntity : IDisposable, INotifyPropertyChanged {
        /// <summary>
        /// Holds one type per enum value, each with an empty suffix. Entities outside D-control use
        /// this list directly, and the loaders match stored enum values against it.
        /// </summary>
        public static readonly List<ECAMEntityType> G_Types = Enum.GetValues(typeof(Enum_ECAMEntityType)).Cast<Enum_ECAMEntityType>().Select(e => new ECAMEntityType(e)).ToList();
        private static readonly Brush Foreground_Comment = new SolidColorBrush(new Color() { A = 0xFF, R = 0x20, G = 0xA0, B = 0x20 });

        /// <summary>
        /// Freezing makes the single brush read-only, so every Run added by the UI methods of every
        /// entity can share it.
        /// </summary>
        static ECAMEntity() {
            Foreground_Comment.Freeze();
        }

        /// <summary>
        /// Starts with the first shared type and all D flags off. The four D values exist only when
        /// the parent has a Parent, otherwise they stay null. UpdateValTypes reads parent.CAMUnit,
        /// so _parent must not be null.
        /// </summary>
        public ECAMEntity(ECAM _parent, int _id) {
            parent = _parent;
            id = _id;
            types = G_Types;
            type = G_Types.FirstOrDefault();
            isdx = false;
            isdy = false;
            isdk = false;
            isdtype = false;
            dx = Root?.CreateVal(ECAM.ValType_FloatD);
            dy = Root?.CreateVal(ECAM.ValType_FloatD);
            dk = Root?.CreateVal(ECAM.ValType_FloatD);
            dtype = Root?.CreateVal(ECAM.ValType_IntD);
            // UpdateTypes may replace the shared list with suffixed copies when the parent is
            // already in D-control.
            UpdateTypes();
            UpdateValTypes();
        }

        public void Dispose() {
            parent = null;
        }

        private ECAM parent;
        public ECAM Parent => parent;
        public ILadUnit Root => parent?.Parent;

        private ECAMSin sin0;
        public ECAMSin Sin0 => sin0;
        private ECAMSin sin1;
        public ECAMSin Sin1 => sin1;

        private int id;
        public int ID {
            get => id;
            set => _SetID(value);
        }
        public bool HasPrev => ID > 0;
        public ECAMEntity Prev => parent[id - 1];
        public ECAMEntity Next => parent[id + 1];
        private double x;
        public double X {
            get => x;
            set => _SetX(value);
        }
        private double y;
        public double Y {
            get => y;
            set => _SetY(value);
        }
        private double k;
        public double K {
            get => k;
            set => _SetK(value);
        }
        private ECAMEntityType type;
        public ECAMEntityType Type {
            get => type;
            set => _SetType(value);
        }
        private List<ECAMEntityType> types;
        public IList<ECAMEntityType> Types => types;

        /// <summary>
        /// Split point between sin0 and sin1, written only by UpdateLine and read by GetSin.
        /// </summary>
        private double xm;
        public double XM => xm;

        private bool isdx;
        public bool IsDX {
            get => isdx;
            set => _SetIsDX(value);
        }
        private bool isdy;
        public bool IsDY {
            get => isdy;
            set => _SetIsDY(value);
        }
        private bool isdk;
        public bool IsDK {
            get => isdk;
            set => _SetIsDK(value);
        }
        private bool isdtype;
        public bool IsDType {
            get => isdtype;
            set => _SetIsDType(value);
        }

        /// <summary>
        /// Values whose texts are shown in parentheses when the matching IsD flag is set, and which
        /// are saved alongside the numbers.
        /// </summary>
        private ILadVal dx;
        public ILadVal DX => dx;
        private ILadVal dy;
        public ILadVal DY => dy;
        private ILadVal dk;
        public ILadVal DK => dk;
        private ILadVal dtype;
        public ILadVal DType => dtype;

        /// <summary>
        /// Mirror X, Y, K and the type as K-prefixed constants. UpdateValTypes rebuilds them, and
        /// each setter rewrites its own when present.
        /// </summary>
        private ILadVal vx;
        public ILadVal VX => vx;
        private ILadVal vy;
        public ILadVal VY => vy;
        private ILadVal vk;
        public ILadVal VK => vk;
        private ILadVal vtype;
        public ILadVal VType => vtype;

        /// <summary>
        /// UpdateUIX, UpdateUIY and UpdateUIK rebuild these only when they are TextBlocks; any
        /// other element is left as it is.
        /// </summary>
        private UIElement uix;
        public UIElement UIX {
            get => uix;
            set => _SetUIX(value);
        }
        private UIElement uiy;
        public UIElement UIY {
            get => uiy;
            set => _SetUIY(value);
        }
        private UIElement uik;
        public UIElement UIK {
            get => uik;
            set => _SetUIK(value);
        }
        private UIElement uitype;
        public UIElement UIType {
            get => uitype;
            set => _SetUIType(value);
        }
        protected void _SetID(int value) {
            id = value;
            IvProp(nameof(ID));
            IvProp(nameof(HasPrev));
        }
        protected void _SetX(double value) {
            // With mm units and a Custom type, the value is cut (not rounded) to two decimals:
            // 3.14159 becomes 3.14 and -1.239 becomes -1.23. With pulse units it is cut to a whole
            // number.
            if (parent?.CAMUnit?.E == Enum_ECAMUnit.MM) {
                if (parent?.CAMType?.E == Enum_ECAMType.Custom) {
                    value = (long)(value * 100) / 100.0;
                }
            }
            if (parent?.CAMUnit?.E == Enum_ECAMUnit.Pls) {
                value = (long)value;
            }
            // Raises X to at least Prev.X + 0.01 (mm) or Prev.X + 1 (pulses). With Prev.X = 10 in
            // pulses, 7.8 is cut to 7 and then raised to 11. This keeps the (X − Prev.X) divisor
            // in GetMove nonzero.
            if (Prev != null) {
                if (parent?.CAMUnit?.E == Enum_ECAMUnit.MM) {
                    value = Math.Max(value, Prev.X + 0.01);
                }
            }
            if (Prev != null) {
                if (parent?.CAMUnit?.E == Enum_ECAMUnit.Pls) {
                    value = Math.Max(value, Prev.X + 1.0);
                }
            }
            // The ladder text and the TextBlock show the stored value after cutting and clamping,
            // not the raw input.
            x = value;
            if (vx != null) {
                vx.Text = $"K{x}";
            }
            IvProp(nameof(X));
            UpdateUIX();
        }
        /// <summary>
        /// Uses the same cutting as X but no ordering against Prev, so Y may rise or fall between
        /// points.
        /// </summary>
        protected void _SetY(double value) {
            if (parent?.CAMUnit?.E == Enum_ECAMUnit.MM) {
                if (parent?.CAMType?.E == Enum_ECAMType.Custom) {
                    value = (long)(value * 100) / 100.0;
                }
            }
            if (parent?.CAMUnit?.E == Enum_ECAMUnit.Pls) {
                value = (long)value;
            }
            y = value;
            if (vy != null) {
                vy.Text = $"K{y}";
            }
            IvProp(nameof(Y));
            UpdateUIY();
        }
        /// <summary>
        /// Cuts K to four decimals only for a Custom type, in either unit; for example 0.123456
        /// becomes 0.1234.
        /// </summary>
        protected void _SetK(double value) {
            if (parent?.CAMType?.E == Enum_ECAMType.Custom) {
                value = (long)(value * 10000) / 10000.0;
            }
            k = value;
            if (vk != null) {
                vk.Text = $"K{k}";
            }
            IvProp(nameof(K));
            UpdateUIK();
        }
        protected void _SetType(ECAMEntityType value) {
            // A null type is ignored, so a failed lookup in a loader keeps the current type. The
            // ladder text becomes K1 for Line and K0 for Sin, and other kinds leave it unchanged.
            if (value == null) {
                return;
            }
            type = value;
            if (vtype != null) {
                if (type?.E == Enum_ECAMEntityType.Line) {
                    vtype.Text = "K1";
                } else if (type?.E == Enum_ECAMEntityType.Sin) {
                    vtype.Text = "K0";
                }
            }
            IvProp(nameof(Type));
            UpdateUIType();
        }
        protected void _SetIsDX(bool value) {
            isdx = value;
            IvProp(nameof(IsDX));
        }
        protected void _SetIsDY(bool value) {
            isdy = value;
            IvProp(nameof(IsDY));
        }
        protected void _SetIsDK(bool value) {
            isdk = value;
            IvProp(nameof(IsDK));
        }
        /// <summary>
        /// Rebuilds Types because the suffix of each type depends on this flag.
        /// </summary>
        protected void _SetIsDType(bool value) {
            isdtype = value;
            IvProp(nameof(IsDType));
            UpdateTypes();
        }
        protected void _SetUIX(UIElement value) {
            uix = value;
            IvProp(nameof(UIX));
        }
        protected void _SetUIY(UIElement value) {
            uiy = value;
            IvProp(nameof(UIY));
        }
        protected void _SetUIK(UIElement value) {
            uik = value;
            IvProp(nameof(UIK));
        }
        protected void _SetUIType(UIElement value) {
            uitype = value;
            IvProp(nameof(UIType));
        }

        /// <summary>
        /// In D-control, each entity owns eight consecutive registers from the store's base index.
        /// Offsets 2, 4, 6 and 8 are used for X, Y, K and the type. With base 100, id 2 and offset
        /// 4, the result is "(D120)".
        /// </summary>
        protected string _GetDControlMessage(int offset) {
            if (parent?.IsDControl == true) {
                var tvad = parent.DControl;
                if (tvad.Store?.Parent != null) {
                    int idx = tvad.Store.Parent.Idx + id * 8 + offset;
                    return $"(D{idx})";
                }
            }
            // Outside D-control, the dtype text is returned for any offset while IsDType is set.
            // Otherwise the result is null and no suffix is shown.
            if (isdtype) {
                return $"({dtype.Text})";
            }
            return null;
        }
        /// <summary>
        /// Splits text such as "1.5(D10)" into the number before the first '(' and the text between
        /// that '(' and the first ')'. It returns false when either bracket is missing, when ')'
        /// comes first, when nothing lies between them, or when the prefix is not a number.
        /// </summary>
        protected bool _AnalyzeDControlMessage(string text, out double value, out string dctrl) {
            value = 0;
            dctrl = null;
            int i0 = text.IndexOf('(');
            int i1 = text.IndexOf(')');
            if (i0 < 0 || i1 < 0 || i0 + 1 >= i1) {
                return false;
            }
            if (!double.TryParse(text.SafeSub(0, i0), out value)) {
                return false;
            }
            dctrl = text.SafeSubE(i0 + 1, i1 - 1);
            return true;
        }
        /// <summary>
        /// Returns null for the first entity. Otherwise x at or below xm falls in the first half,
        /// and any larger x falls in the second.
        /// </summary>
        public ECAMSin GetSin(double x) {
            if (Prev == null) {
                return null;
            }
            if (x <= xm) {
                return sin0;
            } else {
                return sin1;
            }
        }
        public double GetMove(double x) {
            switch (type.E) {
                case Enum_ECAMEntityType.Line:
                // Interpolates linearly between the previous point and this one. With Prev (0,0),
                // this point at (10,20) and x = 5, the result is 10. A previous entity is
                // required.
                return Prev.Y + (Y - Prev.Y) / (X - Prev.X) * (x - Prev.X);
                case Enum_ECAMEntityType.Sin:
                return GetSin(x).GetMove(x);
            }
            return 0;
        }
        public double GetVelocity(double x) {
            switch (type.E) {
                case Enum_ECAMEntityType.Line:
                // A Line reports its stored K and zero acceleration; a Sin delegates to the half
                // chosen by GetSin.
                return K;
                case Enum_ECAMEntityType.Sin:
                return GetSin(x).GetVelocity(x);
            }
            return 0;
        }
        public double GetAccelerate(double x) {
            switch (type.E) {
                case Enum_ECAMEntityType.Line:
                return 0;
                case Enum_ECAMEntityType.Sin:
                return GetSin(x).GetAccelerate(x);
            }
            return 0;
        }

        /// <summary>
        /// A kind missing from Types gives null, which _SetType ignores.
        /// </summary>
        public void SetTypeEnum(Enum_ECAMEntityType e) {
            Type = Types.FirstOrDefault(t => t.E == e);
        }

        /// <summary>
        /// With a suffix, each type is copied with the register or dtype text appended for display.
        /// Without one, the shared list is used. Types is raised before Type so a bound list sees
        /// the new items first.
        /// </summary>
        internal void UpdateTypes() {
            string gct = _GetDControlMessage(8);
            var oldtype = type;
            if (!string.IsNullOrEmpty(gct)) {
                types = G_Types.Select(t => new ECAMEntityType(t.E, gct)).ToList();
            } else {
                types = G_Types;
            }
            IvProp(nameof(Types));
            // Selects the same kind again in the new list so the selection points at a current
            // object. It falls back to the first entry if that kind is absent.
            Type = types.FirstOrDefault(_type => _type.E == oldtype?.E) ?? types.FirstOrDefault();
        }

        /// <summary>
        /// In pulse units, X and Y become integer constants, while K is always a float and the type
        /// always an integer. Call this again after the parent's unit changes so the ladder values
        /// match it.
        /// </summary>
        internal void UpdateValTypes() {
            var ttype = ECAM.ValType_FloatK;
            if (parent.CAMUnit.E == Enum_ECAMUnit.Pls) {
                ttype = ECAM.ValType_IntK;
            }
            vx = Root?.CreateVal(ttype);
            vy = Root?.CreateVal(ttype);
            vk = Root?.CreateVal(ECAM.ValType_FloatK);
            vtype = Root?.CreateVal(ECAM.ValType_IntK);
            if (vx != null) {
                vx.Text = $"K{x}";
            }
            if (vy != null) {
                vy.Text = $"K{y}";
            }
            if (vk != null) {
                vk.Text = $"K{k}";
            }
            if (vtype != null) {
                vtype.Text = $"K{(int)type.E}";
            }
        }

        internal void UpdateLine() {
            // Fits two sine-based halves between the previous point (xp, yp, slope kp) and this
            // one (xn, yn, slope kn). It runs only for the Sin kind with a previous entity.
            if (type.E == Enum_ECAMEntityType.Sin && Prev != null) {
                double xp = Prev.X;
                double yp = Prev.Y;
                double kp = Prev.K;
                double xn = x;
                double yn = y;
                double kn = k;
                // Coefficients of the quadratic xa·r² + xb·r + xc = 0, whose root gives xr and
                // from it the middle slope s and the split point xm.
                double xa = 4 * (xp - xn);
                double xb = -4 * (yp - yn) - 2 * (kp - kn) * (xp - xn);
                double xc = (kn - kp) * (yn - yp);
                // Tries the + root first. With Prev (0,0,0) and this (10,20,0), xa = -40, xb = 80
                // and xc = 0. Here the + root gives s = 0, so xm becomes infinite.
                double xr = (-xb + Math.Sqrt(xb * xb - 4 * xa * xc)) / (2 * xa) - kp;
                double s = kp + xr;
                xm = (yn - yp) / (2 * s) + xp;
                // Switches to the − root when xm is NaN or not strictly inside (xp, xn). In the
                // example this gives xr = 2, s = 2 and xm = 5.
                if (double.IsNaN(xm) || xm <= xp || xm >= xn) {
                    xr = (-xb - Math.Sqrt(xb * xb - 4 * xa * xc)) / (2 * xa) - kp;
                    s = kp + xr;
                    xm = (yn - yp) / (2 * s) + xp;
                }
                double xs = (kn + xr + s) / 2;
                double xu = (xr + s - kn) / 2;
                double xv = yp - s * xp;
                double xw = yn - xs * xn;
                double xmi = (xp + xm) / 2;
                double xsp = -Math.PI / 2 / (xp - xmi);
                double xmx = (3 * xm - xn) / 2;
                double xsm = Math.PI * 3 / 2 / (xn - xmx);
                // If any derived value is NaN or infinite, it falls back to a straight segment
                // with slope (yn − yp)/(xn − xp), zero first terms and unit second terms, split at
                // the midpoint.
                if (double.IsNaN(xm) || double.IsNaN(xmi) || double.IsNaN(xsp) || double.IsNaN(xmx) || double.IsNaN(xsm) || double.IsNaN(xs) || double.IsNaN(xu) || double.IsNaN(xv) || double.IsNaN(xw)
                    || double.IsInfinity(xm) || double.IsInfinity(xmi) || double.IsInfinity(xsp) || double.IsInfinity(xmx) || double.IsInfinity(xsm) || double.IsInfinity(xs) || double.IsInfinity(xu) || double.IsInfinity(xv) || double.IsInfinity(xw)) {
                    xm = (xn + xp) / 2;
                    xmx = xu = xmi = xr = 0;
                    xsp = xsm = 1;
                    s = xs = (yn - yp) / (xn - xp);
                    xv = xw = yn - xs * xn;
                }
                // sin0 serves x up to xm and sin1 serves x beyond it. In the example both become
                // (2, π/5, 2.5, 2, 0).
                sin0 = new ECAMSin(xr, xsp, xmi, s, xv);
                sin1 = new ECAMSin(xu, xsm, xmx, xs, xw);
            }
        }
        internal void UpdateUIX() {
            if (!(uix is TextBlock text)) {
                return;
            }
            // Clearing Text and Inlines first stops runs from piling up over repeated updates.
            text.Text = string.Empty;
            text.Inlines.Clear();
            text.Inlines.Add(new Run { Text = X.ToString() });
            // D-control wins over the IsDX flag; offsets 2, 4 and 6 in the three UI methods pick
            // each value's register.
            if (parent.IsDControl) {
                text.Inlines.Add(new Run { Text = _GetDControlMessage(2), Foreground = Foreground_Comment });
            } else if (IsDX) {
                text.Inlines.Add(new Run { Text = $"({DX.Text})", Foreground = Foreground_Comment });
            }
        }
        internal void UpdateUIY() {
            if (!(uiy is TextBlock text)) {
                return;
            }
            text.Text = string.Empty;
            text.Inlines.Clear();
            text.Inlines.Add(new Run { Text = Y.ToString() });
            if (parent.IsDControl) {
                text.Inlines.Add(new Run { Text = _GetDControlMessage(4), Foreground = Foreground_Comment });
            } else if (IsDY) {
                text.Inlines.Add(new Run { Text = $"({DY.Text})", Foreground = Foreground_Comment });
            }
        }
        internal void UpdateUIK() {
            if (!(uik is TextBlock text)) {
                return;
            }
            text.Text = string.Empty;
            text.Inlines.Clear();
            text.Inlines.Add(new Run { Text = K.ToString() });
            if (parent.IsDControl) {
                text.Inlines.Add(new Run { Text = _GetDControlMessage(6), Foreground = Foreground_Comment });
            } else if (IsDK) {
                text.Inlines.Add(new Run { Text = $"({DK.Text})", Foreground = Foreground_Comment });
            }
        }
        internal void UpdateUIType() {
            if (!(uitype is ComboBox cb)) {
                return;
            }
        }

        /// <summary>
        /// Writes X, Y and K as single-precision floats, so reloaded values can differ slightly
        /// from the doubles in memory. The stream loader reads the fields back in this exact order.
        /// </summary>
        public void Save(System.IO.BinaryWriter bw) {
            bw.Write((float)X);
            bw.Write((float)Y);
            bw.Write((float)K);
            bw.Write((byte)type.E);
            bw.Write(isdx);
            bw.Write(isdy);
            bw.Write(isdk);
            bw.Write(isdtype);
            bw.WriteSizedString(dx.Text);
            bw.WriteSizedString(dy.Text);
            bw.WriteSizedString(dk.Text);
            bw.WriteSizedString(dtype.Text);
        }
        public void Load(System.IO.BinaryReader br) {
            // These go through the setters, so cutting and clamping use Prev.X as it stands at
            // load time.
            _SetX(br.ReadSingle());
            _SetY(br.ReadSingle());
            _SetK(br.ReadSingle());
            var etype = (Enum_ECAMEntityType)br.ReadByte();
            _SetType(G_Types.FirstOrDefault(_type => _type.E == etype));
            // The flags are assigned to fields directly, so no PropertyChanged is raised and Types
            // is not rebuilt here. The D values must already exist for the text reads that follow.
            isdx = br.ReadBoolean();
            isdy = br.ReadBoolean();
            isdk = br.ReadBoolean();
            isdtype = br.ReadBoolean();
            dx.Text = br.ReadSizedString();
            dy.Text = br.ReadSizedString();
            dk.Text = br.ReadSizedString();
            dtype.Text = br.ReadSizedString();
            UpdateLine();
        }
        /// <summary>
        /// Stores the flags as 0 or 1 bytes. The four strings go into header slots 0 to 3 in the
        /// order DX, DY, DK, DType.
        /// </summary>
        public void Save(ECAMItemHeader header) {
            header.fX = (float)X;
            header.fY = (float)Y;
            header.fK = (float)K;
            header.bType = (byte)Type.E;
            header.bIsDX = (byte)(isdx ? 1 : 0);
            header.bIsDY = (byte)(isdy ? 1 : 0);
            header.bIsDK = (byte)(isdk ? 1 : 0);
            header.bIsDType = (byte)(isdtype ? 1 : 0);
            header.AllocHeaderString(0, dx.Text);
            header.AllocHeaderString(1, dy.Text);
            header.AllocHeaderString(2, dk.Text);
            header.AllocHeaderString(3, dtype.Text);
        }
        public void Load(ECAMItemHeader header) {
            // Sets the type first, matching the header byte against the enum's integer value; no
            // match keeps the current type.
            _SetType(G_Types.FirstOrDefault(_type => (int)_type.E == header.bType));
            _SetX(header.fX);
            _SetY(header.fY);
            _SetK(header.fK);
            isdx = header.bIsDX > 0;
            isdy = header.bIsDY > 0;
            isdk = header.bIsDK > 0;
            isdtype = header.bIsDType > 0;
            dx.Text = FileFormat.GetString(header.spDX);
            dy.Text = FileFormat.GetString(header.spDY);
            dk.Text = FileFormat.GetString(header.spDK);
            dtype.Text = FileFormat.GetString(header.spDType);
            UpdateLine();
        }

        /// <summary>
        /// Creates a new entity with the same ID under the given parent and copies everything
        /// through Load(ECAMEntity).
        /// </summary>
        public ECAMEntity Clone(ECAM _parent) {
            var that = new ECAMEntity(_parent, id);
            that.Load(this);
            return that;
        }
        public void Load(ECAMEntity that) {
            // Matches by kind in this entity's own Types, because the two entities' lists may hold
            // different objects.
            Type = Types.FirstOrDefault(t => t.E == that.Type.E);
            X = that.X;
            Y = that.Y;
            K = that.K;
            IsDX = that.IsDX;
            IsDY = that.IsDY;
            IsDK = that.IsDK;
            IsDType = that.IsDType;
            DX.Text = that.DX.Text;
            DY.Text = that.DY.Text;
            DK.Text = that.DK.Text;
            DType.Text = that.DType.Text;
            // Rebuilt after the D texts are copied, because with IsDType set the suffix comes from
            // DType.Text, which was still the old text when IsDType was assigned.
            UpdateTypes();
            // Selects the kind again so Type refers to an object in the rebuilt list.
            Type = Types.FirstOrDefault(t => t.E == that.Type.E);
            UpdateLine();
        }

        /// <summary>
        /// Type is stored as the object itself, and Load(ILadExTree) reads it back through its
        /// ToString text.
        /// </summary>
        public LadExTree GetTree() => new LadExTree("Item", null) {
            Children = {
                new LadExTree("X", X),
                new LadExTree("Y", Y),
                new LadExTree("K", K),
                new LadExTree("Type", Type),
                new LadExTree("IsDX", IsDX),
                new LadExTree("IsDY", IsDY),
                new LadExTree("IsDK", IsDK),
                new LadExTree("IsDType", IsDType),
                new LadExTree("DX", DX),
                new LadExTree("DY", DY),
                new LadExTree("DK", DK),
                new LadExTree("DType", DType),
            },
        };
        /// <summary>
        /// Reads what GetTree writes; the type is matched by its name, the start of the text GetTree gives.
        /// </summary>
        public void Load(ILadExTree tree) {
            // Skips children with null data and ignores unknown names. Values go through the
            // public setters, so cutting, clamping and notifications apply. Convert throws on data
            // it cannot turn into a number or a bool.
            for (int i = 0; i < tree.Count; i++) {
                var child = tree[i];
                if (child?.Data == null) continue;
                switch (child.Name) {
                    case "X": X = Convert.ToDouble(child.Data); break;
                    case "Y": Y = Convert.ToDouble(child.Data); break;
                    case "K": K = Convert.ToDouble(child.Data); break;
                    case "Type":
                        // Matches by prefix because the text may carry a suffix. Types with an
                        // empty name are skipped, and the first match in G_Types wins.
                        var etype = G_Types.FirstOrDefault(t => !string.IsNullOrEmpty(t.Name) && child.Data.ToString().StartsWith(t.Name));
                        if (etype != null) SetTypeEnum(etype.E);
                        break;
                    case "IsDX": IsDX = Convert.ToBoolean(child.Data); break;
                    case "IsDY": IsDY = Convert.ToBoolean(child.Data); break;
                    case "IsDK": IsDK = Convert.ToBoolean(child.Data); break;
                    case "IsDType": IsDType = Convert.ToBoolean(child.Data); break;
                    case "DX": if (DX != null) DX.Text = child.Data.ToString(); break;
                    case "DY": if (DY != null) DY.Text = child.Data.ToString(); break;
                    case "DK": if (DK != null) DK.Text = child.Data.ToString(); break;
                    case "DType": if (DType != null) DType.Text = child.Data.ToString(); break;
                }
            }
        }
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Every setter calls this after storing its field, so handlers read the new value.
        /// </summary>
        protected void IvProp(string name) {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }
    /// <summary>
    /// Pairs an entity kind with an optional display suffix, used for the per-entity lists built in
    /// UpdateTypes.
    /// </summary>
    public class ECAMEntityType {
        private Enum_ECAMEntityType e;
        private string text;
        public ECAMEntityType(Enum_ECAMEntityType _e) {
            e = _e;
            text = string.Empty;
        }
        public ECAMEntityType(Enum_ECAMEntityType _e, string _text) {
            e = _e;
            text = _text;
        }
        /// <summary>
        /// Name N and suffix "(D108)" give "N(D108)". A null Name concatenates as empty.
        /// </summary>
        public override string ToString() {
            return this.Name + Text;
        }
        public Enum_ECAMEntityType E => e;
        /// <summary>
        /// Looked up from resources by the enum name; ResourceManager returns null when the key is
        /// absent.
        /// </summary>
        public string Name => Common.Properties.Resources.ResourceManager.GetString("ECAMEntityType_" + e.ToString());
        public string Text => text;
    }
}
