/*
 * Wraps one argument of a ladder instruction owned by an ATCH and, where the argument carries
 * data, creates a variable value for it through the root unit. The kind of value depends on the
 * argument's data type and on whether its access is read-only. The root is reached through the
 * parent, so a missing parent or root leaves the value unset. A set of static value types is built
 * lazily on the first construction that finds a root, and every later instance reuses them. Clone
 * and Load copy the value as text between instances, and Dispose releases the value and detaches
 * the parent.
 */
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.Values;
using System;

namespace Draverio.Core.Programs.Ladders.LadExs.ATCHs
{
    // ラダー命令の引数に該当するラダー値のコンテナ
    public class ATCHArg : IDisposable
    {
        /// <summary>
        /// These static types are shared by every instance. Each stays null until the constructor
        /// first runs with a non-null Root and is never replaced after that, so types created by
        /// the first root are reused under any later root. The In variants serve read-only
        /// arguments and the InOut variants serve all others.
        /// </summary>
        static public ILadValType ValType_Bool_In;
        static public ILadValType ValType_Bool_InOut;
        static public ILadValType ValType_Word_In;
        static public ILadValType ValType_Word_InOut;
        static public ILadValType ValType_DWord_In;
        static public ILadValType ValType_DWord_InOut;
        static public ILadValType ValType_Float_In;
        static public ILadValType ValType_Float_InOut;

        // 親
        private ATCH parent;
        // ラダー命令の引数に該当するラダー値
        private ILadArgVal ladarg;
        // 変数値そのものを表すラダー値
        private ILadVal val;

        // 初期化
        public ATCHArg( ATCH _parent, ILadArgVal _ladarg )
        {
            // The parent must be stored before Root is read, because Root is resolved through the
            // parent.
            parent = _parent;
            ladarg = _ladarg;
            var root = Root;
            if( root != null )
            {
                // ビット列 入力用の設定を搭載
                if( ValType_Bool_In == null )
                {
                    ValType_Bool_In = root.CreateValType( Enum_IValDataType.BOOL, "M0", "X0", "Y0", "S0", "C0", "T0" );
                }
                // ビット列 入出力用の設定を搭載
                if( ValType_Bool_InOut == null )
                {
                    ValType_Bool_InOut = root.CreateValType( Enum_IValDataType.BOOL, "M0", "Y0", "S0" );
                }
                // ワード型 入力用の設定を搭載
                if( ValType_Word_In == null )
                {
                    ValType_Word_In = root.CreateValType( Enum_IValDataType.WORD, "D0", "V0", "Z0", "CV0", "TV0", "AI0", "AO0", "K0", "H0", "K4M0", "K4X0", "K4Y0" );
                }
                // ワード型 入出力用の設定を搭載
                if( ValType_Word_InOut == null )
                {
                    ValType_Word_InOut = root.CreateValType( Enum_IValDataType.WORD, "D0", "V0", "Z0", "AO0" );
                }
                // ダブルワード型 入力用の設定を搭載
                if( ValType_DWord_In == null )
                {
                    ValType_DWord_In = root.CreateValType( Enum_IValDataType.DWORD, "D0", "CV200", "K0", "H0", "K4M0", "K4X0", "K4Y0" );
                }
                // ダブルワード型 入出力用の設定を搭載
                if( ValType_DWord_InOut == null )
                {
                    ValType_DWord_InOut = root.CreateValType( Enum_IValDataType.DWORD, "D0" );
                }
                // 浮動少数点型 入力用の設定を搭載
                if( ValType_Float_In == null )
                {
                    ValType_Float_In = root.CreateValType( Enum_IValDataType.FLOAT, "D0", "K0" );
                }
                // 浮動少数点型 入出力用の設定を搭載
                if( ValType_Float_InOut == null )
                {
                    ValType_Float_InOut = root.CreateValType( Enum_IValDataType.FLOAT, "D0" );
                }
                // A null argument leaves val null. So do Annotation and any data type without a
                // case below, so callers of Val must handle null.
                if( ladarg != null )
                {
                    switch( ladarg.Dat.E )
                    {
                        // 波線型注釈の時は引数ではない
                        case Enum_IValDataType.Annotation:
                            break;
                        case Enum_IValDataType.BOOL:
                            // Any access other than ReadOnly selects the InOut type.
                            if( ladarg.Acc.E == Enum_ILadArgAccess.ReadOnly )
                            {
                                val = root.CreateVal( ValType_Bool_In );
                            }
                            else
                            {
                                val = root.CreateVal( ValType_Bool_InOut );
                            }
                            break;
                        case Enum_IValDataType.WORD:
                            if( ladarg.Acc.E == Enum_ILadArgAccess.ReadOnly )
                            {
                                val = root.CreateVal( ValType_Word_In );
                            }
                            else
                            {
                                val = root.CreateVal( ValType_Word_InOut );
                            }
                            break;
                        case Enum_IValDataType.DWORD:
                            if( ladarg.Acc.E == Enum_ILadArgAccess.ReadOnly )
                            {
                                val = root.CreateVal( ValType_DWord_In );
                            }
                            else
                            {
                                val = root.CreateVal( ValType_DWord_InOut );
                            }
                            break;
                        case Enum_IValDataType.FLOAT:
                            if( ladarg.Acc.E == Enum_ILadArgAccess.ReadOnly )
                            {
                                val = root.CreateVal( ValType_Float_In );
                            }
                            else
                            {
                                val = root.CreateVal( ValType_Float_InOut );
                            }
                            break;
                    }
                }
            }
        }

        // 解放
        public void Dispose()
        {
            // The value is disposed before its reference is dropped. ladarg is kept, so LadArg
            // still returns it afterward. With parent cleared, Root then returns null.
            val?.Dispose();
            parent = null;
            val = null;
        }

        // 親
        public ATCH Parent
        {
            get
            {
                return parent;
            }
        }

        // 根
        public ILadUnit Root
        {
            get
            {
                // This is null when there is no parent. The constructor then skips both the type
                // setup and the value creation.
                return parent?.Parent;
            }
        }

        // ラダー命令の引数
        public ILadArgVal LadArg
        {
            get
            {
                return ladarg;
            }
        }

        // 変数値
        public ILadVal Val
        {
            get
            {
                return val;
            }
        }

        // 親と同じデータを複製する
        public ATCHArg Clone( ATCH _parent )
        {
            // The constructor builds a fresh value from the same argument under the new parent's
            // root. Load then copies this instance's value text into it.
            var answer = new ATCHArg( _parent, ladarg );
            answer.Load( this );
            return answer;
        }

        // 他のデータの変数値を読み込む
        public void Load( ATCHArg that )
        {
            // The copy happens only when both sides hold a value; otherwise this value is left
            // unchanged. The value is transferred through its Text form, not as an object
            // reference.
            if( val != null && that?.Val != null )
            {
                val.Text = that.Val.Text;
            }
        }
    }
}
