/*
 * Describes one location as a memory kind plus a byte offset, with an optional namespace for the
 * Global, Retain and Persistent kinds. ToCPointer renders the location as a C pointer expression.
 * CompareTo orders entries by kind and then by offset. FromCompiledLibrary marks the three
 * namespaced kinds, and Clone copies all three values.
 */
using System;
using Draverio.Common.Programs.CodeSys.Memories;

namespace Draverio.Core.CodeSys.Memories
{
    /// <summary>
    /// CodeSysメモリエントリー
    /// </summary>
    public class CsMemoryEntry : ICsMemoryEntry
    {
        /// <summary>
        /// メモリ列挙値
        /// </summary>
        private Enum_CsMemoryEntry e;

        /// <summary>
        /// オフセットアドレス
        /// </summary>
        private int offset;

        /// <summary>
        /// COM名前空間
        /// </summary>
        private string _namespace;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="_e">メモリ列挙値</param>
        /// <param name="_offset">オフセットアドレス</param>
        public CsMemoryEntry( Enum_CsMemoryEntry _e , int _offset )
        {
            e = _e;
            offset = _offset;
            // Namespace starts empty; only the Global, Retain and Persistent pointer forms use it.
            _namespace = string.Empty;
        }

        /// <summary>
        /// メモリ列挙値にアクセスする
        /// </summary>
        public Enum_CsMemoryEntry E { get { return e; } }

        /// <summary>
        /// オフセットアドレスにアクセスする
        /// </summary>
        public int Offset { get { return offset; } set { offset = value; } }

        /// <summary>
        /// COM名前空間にアクセスする
        /// </summary>
        public string Namespace { get { return _namespace; } set { _namespace = value; } }

        /// <summary>
        /// Cポインタ置換文字列取得
        /// </summary>
        /// <returns>Cポインタ置換文字列</returns>
        public string ToCPointer()
        {
            // Example: DWord with offset 8 gives (((void*)(&DWord[0]))+8), and Global with offset
            // 4 and namespace Foo gives (Foo_Global+4).
            switch ( e )
            {
                case Enum_CsMemoryEntry.DWord:
                    return string.Format( "(((void*)(&DWord[0]))+{0})" , offset );

                case Enum_CsMemoryEntry.ExMemory:
                    return string.Format( "(((void*)(&EXMemory[0]))+{0})" , offset );

                case Enum_CsMemoryEntry.MBit:
                    return string.Format( "(((void*)(&MBit[0]))+{0})" , offset );

                case Enum_CsMemoryEntry.Global:
                    return string.Format( "({1}_Global+{0})" , offset , _namespace );

                case Enum_CsMemoryEntry.Retain:
                    return string.Format( "({1}_Retain+{0})" , offset , _namespace );

                case Enum_CsMemoryEntry.Persistent:
                    return string.Format( "({1}_Persistent+{0})" , offset , _namespace );

            }

            // Any other kind falls through to a bare cast of the offset, so offset 16 becomes
            // ((void*)(16)).
            return string.Format( "((void*)({0}))" , offset );
        }

        /// <summary>
        /// 自己クローン
        /// </summary>
        /// <returns>自己クローン</returns>
        public ICsMemoryEntry Clone()
        {
            // The constructor resets Namespace to empty, so it is copied over after construction.
            return new CsMemoryEntry( e , offset ) { Namespace = Namespace };
        }

        /// <summary>
        /// 比較(IComparable)
        /// </summary>
        /// <param name="other">他オブジェクト</param>
        /// <returns>比較結果</returns>
        public int CompareTo( ICsMemoryEntry other )
        {
            // A null other sorts before every entry.
            if ( other == null )
            {
                return 1;
            }

            // Kind order comes first, so all entries of one kind sort together and offsets only
            // break ties within a kind.
            int c = this.E.CompareTo( other.E );
            if ( c != 0 )
            {
                return c;
            }

            return this.Offset.CompareTo( other.Offset );
        }

        /// <summary>
        /// CoDeSys2.0のライブラリビルドデバッグ情報由来か
        /// </summary>
        /// <returns>ライブラリビルドデバッグ情報由来ならtrue</returns>
        public bool FromCompiledLibrary()
        {
            // True for exactly the kinds that ToCPointer prefixes with the namespace.
            switch ( e )
            {
                case Enum_CsMemoryEntry.Global:
                case Enum_CsMemoryEntry.Retain:
                case Enum_CsMemoryEntry.Persistent:
                    return true;
            }

            return false;
        }
    }
}
