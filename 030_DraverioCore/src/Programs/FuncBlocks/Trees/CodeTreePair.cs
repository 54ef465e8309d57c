using System;
using System.Linq;

using Draverio.Common.Programs.FuncBlocks.Trees;

namespace Draverio.Core.Programs.FuncBlocks.Trees
{
    /// <summary>
    /// Links two syntax formats. The constructor registers the pair as a right neighbour of Left
    /// and as a left neighbour of Right. Priority and HighMask stay 0 unless the kind sets them.
    /// </summary>
    public class CodeTreePair : ICodeTreePair
    {
        private Enum_CodeTreePair e;
        private CodeTreeCultureInfo cultureinfo;
        private CodeTreeFormat left, right;
        private int priority;
        private int highmask;

        public CodeTreePair(CodeTreeCultureInfo _cultureinfo, Enum_CodeTreePair _e)
        {
            this.e = _e;
            this.cultureinfo = _cultureinfo;
            left = null;
            right = null;
            highmask = 0;
            priority = 0;
            switch (this.e)
            {
                case Enum_CodeTreePair.XXX:
                    left = cultureinfo.GetFormat(Enum_CodeTreeFormat.Start);
                    right = cultureinfo.GetFormat(Enum_CodeTreeFormat.Work);
                    break;
                case Enum_CodeTreePair.XXt:
                    left = cultureinfo.GetFormat(Enum_CodeTreeFormat.TabStart);
                    right = cultureinfo.GetFormat(Enum_CodeTreeFormat.Tab);
                    break;
                case Enum_CodeTreePair.XxX:
                    left = cultureinfo.GetFormat(Enum_CodeTreeFormat.BlockStart);
                    right = cultureinfo.GetFormat(Enum_CodeTreeFormat.Block);
                    break;
                case Enum_CodeTreePair.XxY:
                    left = cultureinfo.GetFormat(Enum_CodeTreeFormat.Priority);
                    right = cultureinfo.GetFormat(Enum_CodeTreeFormat.Word);
                    // HighMask values are distinct bits (1, 2, 4, 8, 16), so they can be combined
                    // in one int. XxY and XxT share bit 1, and YXX and YXT share bit 4.
                    highmask = 1;
                    priority = 1;
                    break;
                case Enum_CodeTreePair.XxT:
                    left = cultureinfo.GetFormat(Enum_CodeTreeFormat.Priority);
                    right = cultureinfo.GetFormat(Enum_CodeTreeFormat.WordTab);
                    highmask = 1;
                    priority = 1;
                    break;
                case Enum_CodeTreePair.XyY:
                    left = cultureinfo.GetFormat(Enum_CodeTreeFormat.References);
                    right = cultureinfo.GetFormat(Enum_CodeTreeFormat.ReferencesWord);
                    highmask = 2;
                    priority = 1;
                    break;
                case Enum_CodeTreePair.YXX:
                    left = cultureinfo.GetFormat(Enum_CodeTreeFormat.Term);
                    right = cultureinfo.GetFormat(Enum_CodeTreeFormat.Word);
                    highmask = 4;
                    priority = 1;
                    break;
                case Enum_CodeTreePair.YXT:
                    left = cultureinfo.GetFormat(Enum_CodeTreeFormat.Term);
                    right = cultureinfo.GetFormat(Enum_CodeTreeFormat.WordTab);
                    highmask = 4;
                    priority = 1;
                    break;
                // Brackets and Parentheses are the only kinds that ask for the same format on both
                // sides, which is what IsHighMirror tests for.
                case Enum_CodeTreePair.Brackets:
                    left = cultureinfo.GetFormat(Enum_CodeTreeFormat.Brackets);
                    right = cultureinfo.GetFormat(Enum_CodeTreeFormat.Brackets);
                    highmask = 8;
                    priority = 1;
                    break;
                case Enum_CodeTreePair.Parentheses:
                    left = cultureinfo.GetFormat(Enum_CodeTreeFormat.Parentheses);
                    right = cultureinfo.GetFormat(Enum_CodeTreeFormat.Parentheses);
                    highmask = 16;
                    priority = 1;
                    break;
                case Enum_CodeTreePair.NameVariable:
                    left = cultureinfo.GetFormat(Enum_CodeTreeFormat.Address_Var);
                    right = cultureinfo.GetFormat(Enum_CodeTreeFormat.TermName);
                    break;
                case Enum_CodeTreePair.NameDInstruc:
                    left = cultureinfo.GetFormat(Enum_CodeTreeFormat.Address_DInstruc);
                    right = cultureinfo.GetFormat(Enum_CodeTreeFormat.TermName);
                    break;
                case Enum_CodeTreePair.NameBTable:
                    left = cultureinfo.GetFormat(Enum_CodeTreeFormat.Address_BTable);
                    right = cultureinfo.GetFormat(Enum_CodeTreeFormat.TermName);
                    break;
                case Enum_CodeTreePair.NameBFunc:
                    left = cultureinfo.GetFormat(Enum_CodeTreeFormat.Address_BFunc);
                    right = cultureinfo.GetFormat(Enum_CodeTreeFormat.TermName);
                    break;
                case Enum_CodeTreePair.NameBInstruc:
                    left = cultureinfo.GetFormat(Enum_CodeTreeFormat.Address_BInstruc);
                    right = cultureinfo.GetFormat(Enum_CodeTreeFormat.TermName);
                    break;
                case Enum_CodeTreePair.NameBlock:
                    left = cultureinfo.GetFormat(Enum_CodeTreeFormat.Address_Block);
                    right = cultureinfo.GetFormat(Enum_CodeTreeFormat.TermName);
                    break;
                case Enum_CodeTreePair.ParameterVariable:
                    left = cultureinfo.GetFormat(Enum_CodeTreeFormat.Parameter_Var);
                    right = cultureinfo.GetFormat(Enum_CodeTreeFormat.TermName);
                    break;
                case Enum_CodeTreePair.ParameterDInstruc:
                    left = cultureinfo.GetFormat(Enum_CodeTreeFormat.Parameter_DInstruc);
                    right = cultureinfo.GetFormat(Enum_CodeTreeFormat.TermName);
                    break;
                case Enum_CodeTreePair.ParameterBTable:
                    left = cultureinfo.GetFormat(Enum_CodeTreeFormat.Parameter_BTable);
                    right = cultureinfo.GetFormat(Enum_CodeTreeFormat.TermName);
                    break;
                case Enum_CodeTreePair.ParameterBFunc:
                    left = cultureinfo.GetFormat(Enum_CodeTreeFormat.Parameter_BFunc);
                    right = cultureinfo.GetFormat(Enum_CodeTreeFormat.TermName);
                    break;
                case Enum_CodeTreePair.ParameterBInstruc:
                    left = cultureinfo.GetFormat(Enum_CodeTreeFormat.Parameter_BInstruc);
                    right = cultureinfo.GetFormat(Enum_CodeTreeFormat.Term_);
                    break;
                case Enum_CodeTreePair.ParameterBlock:
                    left = cultureinfo.GetFormat(Enum_CodeTreeFormat.Parameter_Block);
                    right = cultureinfo.GetFormat(Enum_CodeTreeFormat.Term_Block);
                    break;
                case Enum_CodeTreePair.XX:
                    left = cultureinfo.GetFormat(Enum_CodeTreeFormat.Entity);
                    right = cultureinfo.GetFormat(Enum_CodeTreeFormat.WorkEnd);
                    break;
                case Enum_CodeTreePair.xX:
                    left = cultureinfo.GetFormat(Enum_CodeTreeFormat.xX_Start);
                    right = cultureinfo.GetFormat(Enum_CodeTreeFormat.AssemblyName);
                    break;
                case Enum_CodeTreePair.xY:
                    left = cultureinfo.GetFormat(Enum_CodeTreeFormat.Names_Start);
                    right = cultureinfo.GetFormat(Enum_CodeTreeFormat.Namespace);
                    break;
                case Enum_CodeTreePair.xZ:
                    left = cultureinfo.GetFormat(Enum_CodeTreeFormat.Extrends_Start);
                    right = cultureinfo.GetFormat(Enum_CodeTreeFormat.Extrend);
                    break;
                case Enum_CodeTreePair.XY:
                    left = cultureinfo.GetFormat(Enum_CodeTreeFormat.References_Start);
                    right = cultureinfo.GetFormat(Enum_CodeTreeFormat.ReferenceName);
                    break;
                case Enum_CodeTreePair.Xy:
                    left = cultureinfo.GetFormat(Enum_CodeTreeFormat.Code);
                    right = cultureinfo.GetFormat(Enum_CodeTreeFormat.CodeWork);
                    break;
                case Enum_CodeTreePair.Xz:
                    left = cultureinfo.GetFormat(Enum_CodeTreeFormat.CodeScope);
                    right = cultureinfo.GetFormat(Enum_CodeTreeFormat.WorkScope);
                    break;
                case Enum_CodeTreePair.Xw:
                    left = cultureinfo.GetFormat(Enum_CodeTreeFormat.CodeBranch);
                    right = cultureinfo.GetFormat(Enum_CodeTreeFormat.WorkBranch);
                    break;
                case Enum_CodeTreePair.Xv:
                    left = cultureinfo.GetFormat(Enum_CodeTreeFormat.CodeLoop);
                    right = cultureinfo.GetFormat(Enum_CodeTreeFormat.WorkLoop);
                    break;
            }
            // Registration happens only here. Later assignments through Left or Right do not move
            // the pair between the formats' lists. An enum value without a case leaves both sides
            // null and registers nothing.
            if (left != null)
                left.AddRight(this);
            if (right != null)
                right.AddLeft(this);
        }
        /// <summary>
        /// Only clears this pair's own references. The formats it was registered with are not
        /// called.
        /// </summary>
        public void Dispose()
        {
            cultureinfo = null;
            left = null;
            right = null;
        }

        public override string ToString()
        {
            return string.Format("CodeTreePair:{0}", e);
        }

        public Enum_CodeTreePair E
        {
            get { return e; }
        }
        public CodeTreeCultureInfo CultureInfo
        {
            get { return cultureinfo; }
        }
        ICodeTreeCultureInfo ICodeTreePair.CultureInfo
        {
            get { return CultureInfo; }
        }
        public CodeTreeFormat Left
        {
            get { return left; }
            set { this.left = value; }
        }
        ICodeTreeFormat ICodeTreePair.Left
        {
            get { return Left; }
        }
        public CodeTreeFormat Right
        {
            get { return right; }
            set { this.right = value; }
        }
        ICodeTreeFormat ICodeTreePair.Right
        {
            get { return Right; }
        }
        /// <summary>
        /// AcceptBeyond on other pairs compares against this value. It is 0 for every kind without
        /// a HighMask.
        /// </summary>
        public int Priority
        {
            get { return priority; }
            set { this.priority = value; }
        }
        public int HighMask
        {
            get { return highmask; }
            set { this.highmask = value; }
        }

        /// <summary>
        /// This compares references. It is true only when one format object is both Left and Right
        /// and the priority is positive. Every kind given the same format twice here has priority
        /// 1.
        /// </summary>
        public bool IsHighMirror()
        {
            return left == right && priority > 0;
        }
        /// <summary>
        /// True only for the three kinds that pair a start format with Work, Tab or Block.
        /// </summary>
        public bool IsTabZone()
        {
            if (e == Enum_CodeTreePair.XxX)
                return true;
            if (e == Enum_CodeTreePair.XXt)
                return true;
            if (e == Enum_CodeTreePair.XXX)
                return true;
            return false;
        }
        /// <summary>
        /// True when that format has no left pairs, or when this priority does not exceed the
        /// highest priority among them. Example: priority 1 against left priorities {0, 1} gives 1
        /// &lt;= 1, true; against {0, 0} it gives false.
        /// </summary>
        public bool AcceptBeyond(ICodeTreeFormat that)
        {
            // Max is only reached on a non-empty sequence, so a format without left pairs cannot
            // make it throw.
            if (that.Lefts.Count() > 0)
                return priority <= that.Lefts.Select(p => p.Priority).Max();
            return true;
        }
    }
}
