/*
 * Builds relink records, each pairing a library thumb info with an index inside the thumbnail.
 * Static factories fill the info with a kind, either operand address or operand index. Call
 * relinks carry only a target name. Address and index relinks carry a base type and a block
 * number, which the library looks up from a base type and an index. Two factories use fixed base
 * types with block 2 instead of a lookup. Info can only be set inside the class, and callers
 * assign ThumbIndex afterwards.
 */
using Draverio.Common;
using Draverio.Common.Libraries.Ladders;
using Draverio.Common.Mains.Monitor;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.Values;
using Draverio.Core.Libraries.Ladders;
using Draverio.Core.Programs.Values;

namespace Draverio.Core.DirectlyAsse.Ladders
{
    /// <summary>
    /// 組込みのショートカットで、ライブラリ展開時のリレーションを作製します。
    /// </summary>
    public class DALibThumbInfoRelink
    {
        private ILibThumbInfo info;
        /// <summary>
        /// None of the factories set this, so it stays 0 until ThumbIndex is assigned.
        /// </summary>
        private int thumbindex;

        /// <summary>コールを作成します。</summary>
        public static DALibThumbInfoRelink CreateCall(string callname)
        {
            // A call relink names only its target, and Bas and Block keep the LibThumbInfo
            // defaults. Its kind is OperandAddress, the same as for address shortcuts.
            return new DALibThumbInfoRelink()
            {
                info = new LibThumbInfo()
                {
                    E = Enum_LibThumbInfo.OperandAddress,
                    TargetName = callname
                }
            };
        }

        /// <summary>アドレスショートカットを作成します。</summary>
        public static DALibThumbInfoRelink CreateAddress(ILibrary lib, ILadVal val)
        {
            // A null val, or a val without a store, yields null instead of a relink, so callers
            // must check the result. Otherwise this delegates to the store overload.
            if (val?.Store == null) return null;
            return CreateAddress(lib, val.Store);
        }

        /// <summary>アドレスショートカットを作成します。</summary>
        public static DALibThumbInfoRelink CreateAddress(ILibrary lib, IValStore store)
        {
            // The library resolves the block from the store's base type and index. Neither lib nor
            // store is null-checked here.
            return new DALibThumbInfoRelink()
            {
                info = new LibThumbInfo()
                {
                    E = Enum_LibThumbInfo.OperandAddress,
                    Bas = store.Bas,
                    Block = lib.GetRangeBlock(store.Bas, store.Idx),
                }
            };
        }

        /// <summary>アドレスショートカットを作成します。</summary>
        public static DALibThumbInfoRelink CreateAddress(ILibrary lib, IValBaseType bas, int idx)
        {
            // Same as the store overload, except the base type and index are passed in directly.
            return new DALibThumbInfoRelink()
            {
                info = new LibThumbInfo()
                {
                    E = Enum_LibThumbInfo.OperandAddress,
                    Bas = bas,
                    Block = lib.GetRangeBlock(bas, idx),
                }
            };
        }

        /// <summary>インデックスショートカットを作成します。</summary>
        public static DALibThumbInfoRelink CreateIndex(ILibrary lib, ILadVal val)
        {
            if (val?.Store == null) return null;
            return CreateIndex(lib, val.Store);
        }

        /// <summary>インデックスショートカットを作成します。</summary>
        public static DALibThumbInfoRelink CreateIndex(ILibrary lib, IValStore store)
        {
            // This differs from the address shortcut only in its kind, OperandIndex instead of
            // OperandAddress.
            return new DALibThumbInfoRelink()
            {
                info = new LibThumbInfo()
                {
                    E = Enum_LibThumbInfo.OperandIndex,
                    Bas = store.Bas,
                    Block = lib.GetRangeBlock(store.Bas, store.Idx),
                }
            };
        }

        /// <summary>インデックスショートカットを作成します。</summary>
        public static DALibThumbInfoRelink CreateIndex(ILibrary lib, IValBaseType bas, int idx)
        {
            return new DALibThumbInfoRelink()
            {
                info = new LibThumbInfo()
                {
                    E = Enum_LibThumbInfo.OperandIndex,
                    Bas = bas,
                    Block = lib.GetRangeBlock(bas, idx),
                }
            };
        }

        /// <summary>常時オンを作成します。</summary>
        public static DALibThumbInfoRelink CreateGlobal()
        {
            // Uses the fixed base type Ix_OVERFLOW with block 2 rather than a library lookup, so
            // no library is needed.
            return new DALibThumbInfoRelink()
            {
                info = new LibThumbInfo()
                {
                    E = Enum_LibThumbInfo.OperandAddress,
                    Bas = ValBaseType.Get(Enum_IValBaseType.Ix_OVERFLOW),
                    Block = 2,
                }
            };
        }

        /// <summary>パルスのインデックスを作成します。</summary>
        public static DALibThumbInfoRelink CreatePulseIndex()
        {
            // Like CreateGlobal, but as an index relink on the Ix_Injection base type, again with
            // block 2.
            return new DALibThumbInfoRelink()
            {
                info = new LibThumbInfo()
                {
                    E = Enum_LibThumbInfo.OperandIndex,
                    Bas = ValBaseType.Get(Enum_IValBaseType.Ix_Injection),
                    Block = 2,
                }
            };
        }

        /// <summary>情報です。</summary>
        public ILibThumbInfo Info { get { return info; } }

        /// <summary>サムネイル内の内部インデックスです。</summary>
        public int ThumbIndex { get { return thumbindex; } set { thumbindex = value; } }

        /// <summary>コピーします。</summary>
        public DALibThumbInfoRelink Clone()
        {
            // Copies the info through its own Clone, so a null info stays null, and carries over
            // the thumbnail index.
            return new DALibThumbInfoRelink()
            {
                info = info?.Clone(),
                thumbindex = thumbindex,
            };
        }
    }
}
