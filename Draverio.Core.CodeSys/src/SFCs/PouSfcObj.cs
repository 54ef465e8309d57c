/*PATH:Draverio.Core/CodeSys/SFCs/PouSfcObj.cs*/
using Draverio.Common.Files;
using Draverio.Common.Programs.CodeSys;
using Draverio.Common.Programs.CodeSys.SFCs;
using Draverio.Core.CodeSys.Values;
using static Draverio.Common.Files.FileFormat;

namespace Draverio.Core.CodeSys.SFCs
{
    /// <summary>
    /// Base node of the SFC tree. It holds the node kind, an optional owning POU, the parent link
    /// and a cached view object, and every setter raises PropertyChanged.
    /// </summary>
    public class PouSfcObj : IPouSfcObj
    {
        protected Enum_PouSfcObj e;
        protected Pou pou;
        protected PouSfcObj parent;
        protected IPouSfcViewObject view;

        //--------------------------------

        public static PouSfcObj LoadFile(int lpheader, Pou pou, PouSfcObj parent)
        {
            // Reads the generic object header at lpheader to learn the kind. It then reads the
            // same location again as the header type that kind needs, builds the matching subclass
            // with Pou and Parent set, and loads it. It returns null when the location holds no
            // SfcObject header.
            Common.Files.FileHeader_CodeSys_SfcObject hdobj = GetHeader(lpheader, Common.Files.FileHeaderTypes.SfcObject) as Common.Files.FileHeader_CodeSys_SfcObject;
            if (hdobj == null) { return null; }

            // The kind from the header goes to the constructor. Load then sets it again from the
            // same byte.
            Enum_PouSfcObj e = (Enum_PouSfcObj)hdobj.bEnum;
            switch ((Enum_PouSfcObj)hdobj.bEnum)
            {
                // The three sequence kinds become PouSfcSequ. Tran becomes PouSfcTran, the four
                // action kinds become PouSfcAction, and every other kind becomes PouSfcUnit.
                case Enum_PouSfcObj.SequWorking:
                case Enum_PouSfcObj.SequAssign:
                case Enum_PouSfcObj.SequInit:
                    {
                        Common.Files.FileHeader_CodeSys_SfcSequence hd = GetHeader(lpheader, Common.Files.FileHeaderTypes.SfcSequence) as Common.Files.FileHeader_CodeSys_SfcSequence;
                        // Pou and Parent are set in the initializer, before Load runs.
                        PouSfcSequ res = new PouSfcSequ(e) { Pou = pou, Parent = parent };
                        res.Load(hd);
                        return res;
                    }
                case Enum_PouSfcObj.Tran:
                    {
                        Common.Files.FileHeader_CodeSys_SfcTran hd = GetHeader(lpheader, Common.Files.FileHeaderTypes.SfcTran) as Common.Files.FileHeader_CodeSys_SfcTran;
                        PouSfcTran res = new PouSfcTran() { Pou = pou, Parent = parent };
                        res.Load(hd);
                        return res;
                    }
                case Enum_PouSfcObj.ActionAssign:
                case Enum_PouSfcObj.ActionDown:
                case Enum_PouSfcObj.ActionUp:
                case Enum_PouSfcObj.ActionWorking:
                    {
                        Common.Files.FileHeader_CodeSys_SfcAction hd = GetHeader(lpheader, Common.Files.FileHeaderTypes.SfcAction) as Common.Files.FileHeader_CodeSys_SfcAction;
                        PouSfcAction res = new PouSfcAction(e) { Pou = pou, Parent = parent };
                        res.Load(hd);
                        return res;
                    }
                default:
                    {
                        Common.Files.FileHeader_CodeSys_SfcUnit hd = GetHeader(lpheader, Common.Files.FileHeaderTypes.SfcUnit) as Common.Files.FileHeader_CodeSys_SfcUnit;
                        PouSfcUnit res = new PouSfcUnit(e) { Pou = pou, Parent = parent };
                        res.Load(hd);
                        return res;
                    }
            }
        }

        //--------------------------------

        public PouSfcObj(Enum_PouSfcObj _e)
        {
            this.e = _e;
        }

        //--------------------------------

        public Enum_PouSfcObj E { get => e; }
        public Pou Pou { get => this._GetPou(); set => this._SetPou(value); }
        IPou IPouSfcObj.Pou => this.Pou;
        public PouSfcObj Parent { get => this.parent; set => _SetParent(value); }
        IPouSfcObj IPouSfcObj.Parent => this.Parent;
        public IPouSfcViewObject View { get => this.view; set => this._SetView(value); }
        /// <summary>
        /// Depth in the tree, recomputed through the parent chain on each read: the root is 0 and a
        /// child of the root is 1.
        /// </summary>
        public int Level { get => this.parent == null ? 0 : this.parent.Level + 1; }

        //--------------------------------

        protected Pou _GetPou()
        {
            // A node without its own POU uses its parent's, so setting Pou on the root covers the
            // whole tree. If no ancestor has one, the result is null.
            return this.pou ?? this.parent?.Pou;
        }

        //--------------------------------

        protected void _SetPou(Pou value)
        {
            this.pou = value;
            this.IvProp("Pou");
        }
        protected void _SetParent(PouSfcObj value)
        {
            this.parent = value;
            this.IvProp("Parent");
        }
        protected void _SetView(IPouSfcViewObject value)
        {
            this.view = value;
            this.IvProp("View");
        }

        //--------------------------------

        public virtual PouSfcObj DeepClone() { return new PouSfcObj(e) { pou = pou }; }
        public virtual PouSfcObj FaceClone() { return this.DeepClone(); }
        public virtual void FaceApply() { }
        IPouSfcObj IPouSfcObj.DeepClone() { return this.DeepClone(); }
        IPouSfcObj IPouSfcObj.FaceClone() { return this.FaceClone(); }

        //--------------------------------

        protected virtual FileHeaderTypes GetHeaderType()
        {
            return Common.Files.FileHeaderTypes.SfcObject;
        }
        public virtual Common.Files.LocatedFileHeader LocateFileHeader()
        {
            // Uses the virtual GetHeaderType, so a subclass gets a header of its own, larger type.
            return AllocHeader(GetHeaderType(), -1);
        }
        public virtual void Save(Common.Files.FileHeader_CodeSys_SfcObject hd)
        {
            // The kind is stored as one byte and cast back to the enum by Load.
            hd.bEnum = (byte)this.e;
        }
        public virtual void Load(Common.Files.FileHeader_CodeSys_SfcObject hd)
        {
            this.e = (Enum_PouSfcObj)hd.bEnum;
        }

        //--------------------------------

        public virtual bool IsStepFirst() { return false; }
        public virtual bool IsStepLast() { return false; }

        //--------------------------------

        public void InvalidateView()
        {
            // Clears the cached view here and on every ancestor up to the root, raising
            // PropertyChanged("View") at each level.
            this.View = null;
            this.parent?.InvalidateView();
        }

        //-------------------------------- INotifyPropertyChanged

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        protected void IvProp(string name)
        {
            // Raised synchronously on the calling thread. Nothing happens when no handler is
            // attached.
            this.PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(name));
        }
    }
}
