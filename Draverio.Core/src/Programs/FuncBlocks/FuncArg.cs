/*
 * Describes one argument, or the return type, of a Func: its C name and type text, qualifier flags
 * in E, pointer depth, and the DataType and Access interpretations that Func.CanCALLM requires.
 * Every public setter passes through a protected _Set method that only stores the value.
 * GetFullTypeName rebuilds C type text from these parts. GetStructType resolves the type through
 * the typedefs and structs of every function block in the current project to find the struct it
 * refers to.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using App = Draverio.Common.App;
using Enum_FuncArg = Draverio.Common.Programs.FuncBlocks.Enum_FuncArg;
using Func = Draverio.Core.Programs.FuncBlocks.Func;
using FuncArg = Draverio.Core.Programs.FuncBlocks.FuncArg;
using FuncBlock = Draverio.Core.Programs.FuncBlocks.FuncBlock;
using FuncStruct = Draverio.Core.Programs.FuncBlocks.FuncStruct;
using FuncTypedef = Draverio.Core.Programs.FuncBlocks.FuncTypedef;
using FuncTypedefSymbol = Draverio.Core.Programs.FuncBlocks.FuncTypedefSymbol;
using IFunc = Draverio.Common.Programs.FuncBlocks.IFunc;
using IFuncArg = Draverio.Common.Programs.FuncBlocks.IFuncArg;
using IFuncBlock = Draverio.Common.Programs.FuncBlocks.IFuncBlock;
using IFuncStruct = Draverio.Common.Programs.FuncBlocks.IFuncStruct;
using IFuncTypedef = Draverio.Common.Programs.FuncBlocks.IFuncTypedef;
using IFuncTypedefSymbol= Draverio.Common.Programs.FuncBlocks.IFuncTypedefSymbol;
using IValAccessType = Draverio.Common.Programs.Values.IValAccessType;
using IValDataType = Draverio.Common.Programs.Values.IValDataType;

namespace Draverio.Core.Programs.FuncBlocks
{
    /// <summary>
    /// 関数が持つ引数の情報
    /// </summary>
    public class FuncArg : IFuncArg, IDisposable
    {

        // [制限]
        Enum_FuncArg e;

        // [準備]
        Func parent;

        // [名称]
        string cname;

        // [型]
        string ctype;

        // [ポインタか]
        bool isptr;

        // [ポインタ数]
        int ptrcount;

        // [自己解釈する場所]
        IValDataType datatype;
        IValAccessType access;

        /// <summary>
        /// 新しく作る
        /// </summary>
        public FuncArg(Func _parent)
            : base()
        {

            // [準備]
            this.parent = _parent;

            // [名前など]
            this.cname = string.Empty;
            this.ctype = string.Empty;

            // [型を調べる]
            this.datatype = null;
            this.access = null;

            // [ポインタ解析]
            this.isptr = true; // 既定値としてある
            // With IsPtr true and PtrCount 0, GetFullTypeName still appends no asterisks.
            this.ptrcount = 0;
        }

        /// <summary>
        /// 破棄する。中身は全部破棄する
        /// </summary>
        public void Dispose()
        {
            // [類]
            this.parent = null;

            // [読み取り]
            this.datatype = null;
            // Only references are dropped; cname, ctype, e and the pointer fields stay readable
            // after Dispose.
            this.access = null;
        }

        /// <summary>
        /// 解釈及び制限オプション
        /// </summary>
        public Enum_FuncArg E
        {
            get
            {
                return this.e;
            }
            set
            {
                this._SetE(value);
            }
        }

        /// <summary>
        /// 保存する親
        /// </summary>
        public Func Parent
        {
            get
            {
                return this.parent;
            }
            set
            {
                this._SetParent(value);
            }
        }

        /// <summary>
        /// 保存する親
        /// </summary>
        IFunc IFuncArg.Parent
        {
            get
            {
                return this.Parent;
            }
        }

        /// <summary>
        /// 名前
        /// </summary>
        public string CName
        {
            get
            {
                return this.cname;
            }
            set
            {
                this._SetCName(value);
            }
        }

        /// <summary>
        /// 型
        /// </summary>
        public string CType
        {
            get { return this.ctype; }
            set
            {
                this._SetCType(value);
            }
        }
               
        /// <summary>
        /// ポインタか
        /// </summary>
        public bool IsPtr
        {
            get { return this.isptr; }
            set { this._SetIsPtr(value); }
        }

        /// <summary>
        /// ポインタの要素数
        /// </summary>
        public int PtrCount
        {
            get { return this.ptrcount; }
            set { this._SetPtrCount(value); }
        }

        /// <summary>
        /// データ型
        /// </summary>
        public IValDataType DataType
        {
            get
            {
                // [返却]
                return this.datatype;
            }
            set
            {
                this._SetDataType(value);
            }
        }

        /// <summary>
        /// 値アクセス型
        /// </summary>
        public IValAccessType Access
        {
            get
            {
                // [返却]
                return this.access;
            }
            set
            {
                this._SetAccess(value);
            }
        }

        /// <summary>
        /// 設定する：解釈情報も含む
        /// </summary>
        protected void _SetE(Enum_FuncArg value)
        {
            // Each property setter goes through one of these protected methods, which store the
            // value without validation or notification.
            this.e = value;
        }

        /// <summary>
        /// 設定する：親
        /// </summary>
        protected void _SetParent(Func value)
        {
            this.parent = value;
        }

        /// <summary>
        /// 設定する：値名
        /// </summary>
        protected void _SetCName(string value)
        {
            this.cname = value;
        }

        /// <summary>
        /// 設定する：型名
        /// </summary>
        protected void _SetCType(string value)
        {
            this.ctype = value;
        }

        /// <summary>
        /// 設定する：読み取り方法
        /// </summary>
        protected void _SetDataType(IValDataType value)
        {
            this.datatype = value;
        }

        /// <summary>
        /// 設定する：書き込み方法
        /// </summary>
        protected void _SetAccess(IValAccessType value)
        {
            this.access = value;
        }

        /// <summary>
        /// 設定する：ポインタか
        /// </summary>
        protected void _SetIsPtr(bool value)
        {
            this.isptr = value;
        }

        /// <summary>
        /// 設定する：ポインタ数
        /// </summary>
        protected void _SetPtrCount(int value)
        {
            this.ptrcount = value;
        }

        /// <summary>
        /// 文字列化する
        /// </summary>
        public string GetFullTypeName()
        {
            System.Text.StringBuilder _sb = new System.Text.StringBuilder();
            // Flags are written in the fixed order static, struct, unsigned, ahead of the type
            // name.
            if((this.E & Enum_FuncArg.Static) != 0) {
                _sb.Append("static ");
            }
            if((this.E & Enum_FuncArg.Struct) != 0) {
                _sb.Append("struct ");
            }
            if((this.E & Enum_FuncArg.Unsigned) != 0) {
                _sb.Append("unsigned ");
            }
            _sb.Append(this.ctype);
            if(this.IsPtr) {
                // Example: E = Unsigned, CType "char", IsPtr true and PtrCount 2 give "unsigned
                // char**"; with IsPtr false no asterisks are written, whatever PtrCount holds.
                _sb.Append(new string('*', this.PtrCount));
            }
            return _sb.ToString();
        }

        /// <summary>
        /// 関数の参考に使用する構造体の素の名称を出す
        /// </summary>
        public IFuncStruct GetStructType(int ptrlevel)
        {
            // [まずは変換する]
            switch(this.ctype) {

                // Built-in scalar names never map to a struct; the test is on the exact ctype
                // text, so flags in E play no part.
                case "char":
                case "short":
                case "int":
                case "long":
                case "float":
                case "double":
                case "int8_t":
                case "int16_t":
                case "int32_t":
                case "uint8_t":
                case "uint16_t":
                case "uint32_t":
                    return null;
            }

            // [ファイルを走査する]
            List<IFuncStruct> _structs = new List<IFuncStruct>();
            List<IFuncTypedef> _typedefs = new List<IFuncTypedef>();
            string _ctype = this.CType;
            // Structs and typedefs are gathered afresh from every function block of the current
            // project on each call.
            foreach(IFuncBlock _fbk in App.MC.Pro.Fbks) {
                _structs.AddRange(_fbk.GetStructs());
                _typedefs.AddRange(_fbk.GetTypedefs());
            }

            // [ポインタレベル]
            ptrlevel -= this.PtrCount;

            // [typedefの置換を再帰的に繰り返す]
            for(int _repeat = 0; _repeat < 4; _repeat++) {
                // At most four typedef hops are followed; each hop subtracts the matched symbol's
                // pointer depth and continues with that typedef's Original name.
                IFuncTypedef _rep = null;
                IFuncTypedefSymbol _symbol = null;
                foreach(IFuncTypedef _typedef in _typedefs) {
                    for(int _i = 0; _i < _typedef.Count; _i++) {
                        IFuncTypedefSymbol _v = _typedef[_i];
                        if(_v.Symbol.Equals(_ctype)) {
                            // This break leaves only the inner loop, so when several typedefs
                            // define the same symbol, the last one scanned wins.
                            _rep = _typedef;
                            _symbol = _v;
                            break;
                        }
                    }
                }
                // No typedef defines the current name, so resolution stops here.
                if(_rep == null || _symbol == null) {
                    break;
                }
                ptrlevel -= _symbol.PtrCount;
                _ctype = _rep.Original;
            }
            
            // [構造体もまとめて表記する]
            foreach(IFuncStruct _struct in _structs) {
                // A struct matches by its own name when any pointer level remains, or through one
                // of its typedef symbols whose pointer depth equals the remaining level. Example:
                // ptrlevel 1 and PtrCount 1 with ctype "Foo_t" and no standalone typedef leave
                // level 0, so a struct listing symbol "Foo_t" with PtrCount 0 is returned.
                if(ptrlevel != 0 && _struct.Name.Equals(_ctype)) {
                    return _struct;
                }
                foreach(IFuncTypedefSymbol _value in _struct.TypedefSymbols) {
                    if(ptrlevel == _value.PtrCount && _value.Symbol.Equals(_ctype)) {
                        return _struct;
                    }                    
                }
            }
            // Null when no struct matches, including names that were never declared.
            return null;
        }
    }
}
