/*
 * Holds one C function as the rest of the program sees it: name, return type, argument list,
 * attributes, an optional Doxygen document, and the character spans of each part inside a code
 * string. GetWholeRange merges those spans and GetHeader grows the parameter span leftwards over
 * the name. CreateDoxygenDocument builds a document from the arguments and CertifyDoxygenDocument
 * realigns an existing one. ApplyDoxygenDocument writes the header text back into the code, and it
 * and CertifyDoxygenDocument do nothing until Document is set. Every property setter raises
 * PropertyChanged through IvProp, but the Children and Attributes lists are handed out live and
 * change without any event.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

using App = Draverio.Common.App;
using Collection = Draverio.Common.Collection;
using Enum_FuncArg = Draverio.Common.Programs.FuncBlocks.Enum_FuncArg;
using Func = Draverio.Core.Programs.FuncBlocks.Func;
using FuncArg = Draverio.Core.Programs.FuncBlocks.FuncArg;
using FuncArgDoxygen = Draverio.Core.Programs.FuncBlocks.FuncArgDoxygen;
using FuncAttr = Draverio.Core.Programs.FuncBlocks.FuncAttr;
using FuncBlock = Draverio.Core.Programs.FuncBlocks.FuncBlock;
using FuncDoxygen = Draverio.Core.Programs.FuncBlocks.FuncDoxygen;
using IFunc = Draverio.Common.Programs.FuncBlocks.IFunc;
using IFuncArg = Draverio.Common.Programs.FuncBlocks.IFuncArg;
using IFuncAttr = Draverio.Common.Programs.FuncBlocks.IFuncAttr;
using IFuncBlock = Draverio.Common.Programs.FuncBlocks.IFuncBlock;
using IFuncDoxygen = Draverio.Common.Programs.FuncBlocks.IFuncDoxygen;
using IFuncTypedef = Draverio.Common.Programs.FuncBlocks.IFuncTypedef;
using IFuncTypedefSymbol = Draverio.Common.Programs.FuncBlocks.IFuncTypedefSymbol;
using IFuncStruct = Draverio.Common.Programs.FuncBlocks.IFuncStruct;
using IValDataType = Draverio.Common.Programs.Values.IValDataType;
using IValAccessType = Draverio.Common.Programs.Values.IValAccessType;

namespace Draverio.Core.Programs.FuncBlocks
{

    /// <summary>
    /// 関数ファイルの中身
    /// </summary>
    public class Func : IFunc, Collection.IQList<IFuncArg>, INotifyPropertyChanged
    {
        
        // [準備]
        IFuncBlock parent;
        
        // [場所]
        string name;

        // [戻り型]
        FuncArg returntype;

        // [副情報]
        string comment;

        // [区画]
        int index;
        /// <summary>
        /// Index/Length are merged by GetWholeRange with the Attr, Params and Document spans, so
        /// all share the character positions of the code string that GetHeader indexes; a negative
        /// index marks a part as absent.
        /// </summary>
        int length;
        
        // [要素]
        int attrindex;
        int attrlength;
        int paramsindex;
        int paramslength;

        // [子]
        List<FuncArg> children;
        List<FuncAttr> attributes;

        // [ドキュメント]
        FuncDoxygen document;
        /// <summary>
        /// Stays null until CreateDoxygenDocument or a setter fills it; CertifyDoxygenDocument and
        /// ApplyDoxygenDocument return at once while it is null.
        /// </summary>
        int docindex;
        int doclength;

        // [変更]
        int clinestart;
        int cid;

        /// <summary>
        /// 新しく作る
        /// </summary>
        public Func(IFuncBlock _parent)
        {
            // [分配]
            this.parent = _parent;

            // [場所]
            this.name = string.Empty;
            
            // [戻り型]
            this.returntype = null;

            // [副情報]
            this.comment = string.Empty;

            // [区画]
            this.index = 0;

            // [子]
            this.children = new List<FuncArg>();
            this.attributes = new List<FuncAttr>();

            // [要素]
            this.attrindex = 0;
            // Only these fields are reset here; length, paramsindex, paramslength, docindex and
            // doclength keep the default 0, so GetWholeRange treats their spans as present, though
            // empty, until they are set.
            this.attrlength = 0;
        }

        /// <summary>
        /// 文字列にする
        /// </summary>
        public override string ToString()
        {
            return this.name;
        }






        /// <summary>
        /// 親
        /// </summary>
        public IFuncBlock Parent
        {
            get
            {
                return this.parent;
            }
            set
            {
                this.parent = value;
                // Each setter raises PropertyChanged on every assignment, even when the new value
                // equals the old one.
                this.IvProp("Parent");
            }
        }

        /// <summary>
        /// 名前
        /// </summary>
        public string Name
        {
            get
            {
                return this.name;
            }
            set
            {
                this.name = value;
                this.IvProp("Name");
            }
        }
        
        /// <summary>
        /// 戻り型
        /// </summary>
        public FuncArg ReturnType
        {
            get
            {
                return this.returntype;
            }
            set
            {
                this.returntype = value;
                this.IvProp("ReturnType");
            }
        }

        /// <summary>
        /// 戻り型
        /// </summary>
        IFuncArg IFunc.ReturnType { get { return this.returntype; } }

        /// <summary>
        /// コメント
        /// </summary>
        public string Comment
        {
            get
            {
                return this.comment;
            }
            set
            {
                this.comment = value;
                this.IvProp("Comment");
            }
        }

        /// <summary>
        /// 位置
        /// </summary>
        public int Index
        {
            get
            {
                return this.index;
            }
            set
            {
                this.index = value;
                this.IvProp("Index");
            }
        }

        /// <summary>
        /// 長さ
        /// </summary>
        public int Length
        {
            get
            {
                return this.length;
            }
            set
            {
                this.length = value;
                this.IvProp("Length");
            }
        }

        /// <summary>
        /// 位置
        /// </summary>
        public int AttrIndex
        {
            get
            {
                return this.attrindex;
            }
            set
            {
                this.attrindex = value;
                this.IvProp("AttrIndex");
            }
        }

        /// <summary>
        /// 長さ
        /// </summary>
        public int AttrLength
        {
            get
            {
                return this.attrlength;
            }
            set
            {
                this.attrlength = value;
                this.IvProp("AttrLength");
            }
        }

        /// <summary>
        /// 位置
        /// </summary>
        public int ParamsIndex
        {
            get
            {
                return this.paramsindex;
            }
            set
            {
                this.paramsindex = value;
                this.IvProp("ParamsIndex");
            }
        }

        /// <summary>
        /// 長さ
        /// </summary>
        public int ParamsLength
        {
            get
            {
                return this.paramslength;
            }
            set
            {
                this.paramslength = value;
                this.IvProp("ParamsLength");
            }
        }

        /// <summary>
        /// C言語のコードファイル上の開始行
        /// </summary>
        public int CLineStart
        {
            get { return this.clinestart; }
            set
            {
                this.clinestart = value;
                this.IvProp("CLineStart");
            }
        }

        /// <summary>
        /// 要素達
        /// </summary>
        public IList<FuncArg> Children
        {
            get
            {
                // The live list is returned, so adding or removing arguments raises no event but
                // immediately changes Count, the indexer, CanCALLM and the Doxygen methods.
                return this.children;
            }
        }

        /// <summary>
        /// 属性
        /// </summary>
        public IList<FuncAttr> Attributes
        {
            get
            {
                return this.attributes;
            }
        }

        /// <summary>
        /// 属性
        /// </summary>
        IEnumerable<IFuncAttr> IFunc.Attributes
        {
            get
            {
                // Cast is lazy, so each enumeration reads the Attributes list as it is at that
                // moment.
                return this.Attributes.Cast<IFuncAttr>();
            }
        }

        /// <summary>
        /// ドキュメント
        /// </summary>
        public FuncDoxygen Document
        {
            get
            {
                return this.document;
            }
            set
            {
                this.document = value;
                this.IvProp("Document");
            }
        }

        /// <summary>
        /// ドキュメント
        /// </summary>
        IFuncDoxygen IFunc.Document
        {
            get
            {
                return this.Document;
            }
            set
            {
                // The as cast yields null for any IFuncDoxygen that is not a FuncDoxygen, which
                // clears Document instead of failing.
                this.Document = value as FuncDoxygen;
            }
        }

        /// <summary>
        /// 位置
        /// </summary>
        public int DocumentIndex
        {
            get
            {
                return this.docindex;
            }
            set
            {
                this.docindex = value;
                this.IvProp("DocumentIndex");
            }
        }

        /// <summary>
        /// 長さ
        /// </summary>
        public int DocumentLength
        {
            get
            {
                return this.doclength;
            }
            set
            {
                this.doclength = value;
                this.IvProp("DocumentLength");
            }
        }

        /// <summary>
        /// コマンドID
        /// </summary>
        public int CID
        {
            get { return this.cid; }
            set
            {
                this.cid = value;
                this.IvProp("CID");
            }
        }

        /// <summary>
        /// LADが利用できる条件を満たしているか
        /// </summary>
        public bool CanCALLM
        {
            get
            {
                // [限界越え]
                if(this.Count > 8) {
                    // More than eight arguments rule the function out; with no arguments at all
                    // the result is true.
                    return false;
                }

                // [引数の型不明など]
                foreach(FuncArg _arg in this.children) {
                    // An argument whose DataType or Access has not been set also rules the
                    // function out.
                    if(_arg.DataType == null) {
                        return false;
                    }
                    if(_arg.Access == null) {
                        return false;
                    }
                }

                // [その他異常無し]
                return true;
            }
        }

        /// <summary>
        /// インターフェース：要素数
        /// </summary>
        public int Count { get { return this.children.Count(); } }

        /// <summary>
        /// インターフェース：参照
        /// </summary>
        public IFuncArg this[int id]
        {
            get
            {
                // Ids outside 0..Count-1 give null rather than throwing.
                if(id < 0) {
                    return null;
                }
                if(id >= this.Count) {
                    return null;
                }

                return this.children[id];
            }
        }

        /// <summary>
        /// 使える属性が出てくるかどうか調べる
        /// </summary>
        public bool CanUse(IFuncAttr attr)
        {
            // Only these six attribute names return true, compared exactly and case-sensitively.
            if(attr.Name == "Simplify") return true;
            if(attr.Name == "Array") return true;
            if(attr.Name == "PLSRParams") return true;
            if(attr.Name == "PTOParams") return true;
            if(attr.Name == "FOLLOWParams") return true;
            if(attr.Name == "EPLSRParams") return true;
            return false;
        }

        /// <summary>
        /// 使えない理由を説明する
        /// </summary>
        public string CannotUsedReason(IFuncAttr attr)
        {
            // Routine gets its own message; any other name is formatted into the generic
            // not-usable text.
            if(attr.Name == "Routine") {
                return Draverio.Common.Properties.Resources.Message_NotUseLadderGenerateBlock;
            }
            return string.Format(Draverio.Common.Properties.Resources.Format_NotUseAttr_0Attr, attr.Name);
        }

        /// <summary>
        /// この関数が持つラダー上での動作方法
        /// </summary>
        public Common.Programs.Ladders.ILadUnitType GetLadType()
        {
            // The CallM unit type is built from this function, then InvalidateArguments and
            // V3GetReal run in that order before the type is returned.
            Draverio.Core.Programs.Ladders.LadUnitTypeCallM _type = new Draverio.Core.Programs.Ladders.LadUnitTypeCallM(this);
            _type.InvalidateArguments(this);
            _type.V3GetReal();
            return _type;
        }        

        /// <summary>
        /// ドキュメントを作成する
        /// </summary>
        public void CreateDoxygenDocument()
        {
            // [直接収録]
            FuncDoxygen _document = new FuncDoxygen();
            _document.FunctionName = this.Name;
            // Example: a null ReturnType or a null CType gives "void"; arguments are then copied
            // in list order with only their name and type.
            _document.ReturnType = (this.ReturnType != null && this.ReturnType.CType != null) ? this.ReturnType.CType : "void";
            foreach(FuncArg _child in this.children) {
                FuncArgDoxygen _document_arg = new FuncArgDoxygen();
                _document_arg.Name = _child.CName;
                _document_arg.DataType = _child.CType;
                _document.Args.Add(_document_arg);
            }

            // [値が良い感じならきまる]
            this.Document = _document;
        }

        /// <summary>
        /// ドキュメントの中身が正しいかどうかを確認して修正する
        /// </summary>
        public void CertifyDoxygenDocument()
        {
            // [ドキュメントが無かったら無視]
            FuncDoxygen _document = this.Document;
            // With no document there is nothing to realign.
            if(_document == null) {
                return;
            }

            // [名称を修正する]
            _document.FunctionName = this.Name;

            // [引数一覧を既存から取って、無くなっているものも補う]
            Dictionary<string, FuncArgDoxygen> _args = new Dictionary<string, FuncArgDoxygen>();
            // Existing entries are keyed by name so their other content survives reordering; if
            // two entries share a name, the later one wins.
            foreach(FuncArgDoxygen _arg in _document.Args) {
                _args[_arg.Name] = _arg;
            }
            // After clearing, only arguments still in children come back, in children order, and
            // entries for removed arguments are dropped.
            _document.Args.Clear();
            foreach(FuncArg _arg in this.children) {

                // [名称データが存在していない場合は用意する]
                FuncArgDoxygen _arg1;
                // Example: document args [a, b] and children [b, c] become [b (kept), c (new)],
                // with both types taken from the arguments.
                if(!_args.TryGetValue(_arg.CName, out _arg1)) {
                    _arg1 = new FuncArgDoxygen();
                    _arg1.Name = _arg.CName;
                    _args[_arg1.Name] = _arg1;
                }

                // [型は書き換える]
                _arg1.DataType = _arg.CType;

                // [足す]
                _document.Args.Add(_arg1);
            }
        }

        /// <summary>
        /// ドキュメントの内容を反映する
        /// </summary>
        public void ApplyDoxygenDocument(ref string code)
        {
            // [状態の確認]
            FuncDoxygen _document = this.Document;
            if(_document == null) {
                return;
            }

            // [内容一致ならなにもせず終わる為の判定式]
            bool _is_same = true;
            // The loop walks the document's args, and the count check below it catches a children
            // list that is longer. Example: document [a] with children [a, b] passes the loop but
            // fails the count.
            for(int _i = 0; _i < _document.Args.Count; _i++) {

                // [個数すら合わんので仕方ない]
                if(_i >= this.children.Count) {
                    _is_same = false;
                    break;
                }

                // [名称か型か一致しない場合はアウト]
                FuncArgDoxygen _d = _document.Args[_i];
                FuncArg _f = this.children[_i];
                if(_d.Name != _f.CName) {
                    _is_same = false;
                    break;
                }
                if(_d.DataType != _f.CType) {
                    _is_same = false;
                    break;
                }
            }
            if(_is_same && _document.Args.Count == this.children.Count) {
                return;
            }

            // [範囲]
            int _hsi, _hc;
            // The header span runs from the function name through the parameter list; if it cannot
            // be found, code is left unchanged.
            if(!this.GetHeader(out _hsi, out _hc, code)) {
                return;
            }

            // [ヘッダの部分で使っているテキスト]
            string _text1 = code.SafeSub(_hsi, _hc);
            string _text2 = _document.GetHeader();
            if(_text1 == _text2) {
                return;
            }
            // Identical text needs no change; otherwise the user is asked through App.MC, and
            // declining leaves code untouched.
            if(!App.MC.ModifyFuncHeaderYesNo(this, _text1, _text2)) {
                return;
            }
            
            // [反映する]
            code = code.Remove(_hsi, _hc);
            // Remove and Insert at the same start swap exactly the _hc old characters for the new
            // header text.
            code = code.Insert(_hsi, _text2);
        }

        /// <summary>
        /// ヘッダを含む関数の範囲全体の場所を抜き出す
        /// </summary>
        public bool GetWholeRange(out int start, out int count)
        {
            // [不正な値]
            int _istart = int.MaxValue;
            // Starting from MaxValue and MinValue lets the first present span set both ends.
            int _iend = int.MinValue;

            // [要素]
            if(this.Index >= 0) {
                _istart = Math.Min(_istart, this.Index);
                // Example: Index 10 with Length 20 and DocumentIndex 2 with DocumentLength 6 give
                // start 2 and count 28, from the document block to the end of the body.
                _iend = Math.Max(_iend, this.Index + this.Length);
            }
            if(this.AttrIndex >= 0) {
                _istart = Math.Min(_istart, this.AttrIndex);
                _iend = Math.Max(_iend, this.AttrIndex + this.AttrLength);
            }
            if(this.ParamsIndex >= 0) {
                _istart = Math.Min(_istart, this.ParamsIndex);
                _iend = Math.Max(_iend, this.ParamsIndex + this.ParamsLength);
            }
            if(this.DocumentIndex >= 0) {
                _istart = Math.Min(_istart, this.DocumentIndex);
                _iend = Math.Max(_iend, this.DocumentIndex + this.DocumentLength);
            }

            // [判定]
            if(_istart > _iend) {
                // No part present leaves start above end, reported as an empty range.
                start = 0;
                count = 0;
                return false;
            }
            
            // [存在する]
            start = _istart;
            count = _iend - _istart;
            // A union of zero length still fills start but returns false.
            return _iend > _istart;
        }

        /// <summary>
        /// フォーマット情報も含むヘッダ部分を調べる
        /// 変更された内容もテキスト化する
        /// </summary>
        public bool GetHeader(out int start, out int count, string code)
        {
            // The span begins as the parameter span and is widened leftwards, first over
            // whitespace, then over one run of letters, digits and underscores.
            start = this.ParamsIndex;
            count = this.ParamsLength;


            // [上側の余計な空白を除去]
            while(start - 1 >= 0 && Char.IsWhiteSpace(code[start - 1])) {
                start--;
                count++;
            }

            // [上側の余計な単語を除去]
            while(start - 1 >= 0 && (Char.IsLetterOrDigit(code[start - 1]) || code[start - 1] == '_')) {
                start--;
                count++;
            }
            
            // False when the widened span is still empty.
            return (count > 0);
        }

        /// <summary>
        /// プロパティ更新イベント
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// プロパティ更新イベント：発行
        /// </summary>
        protected void IvProp(string name)
        {
            // The event field is null while nobody is subscribed, so it is checked before raising.
            if(PropertyChanged != null) {
                PropertyChanged(this, new PropertyChangedEventArgs(name));
            }
        }

    }
}
