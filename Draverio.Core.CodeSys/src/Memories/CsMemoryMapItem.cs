/*
 * Represents one node of a memory map tree: a kind, a name, location data that depends on the
 * kind, and a list of child nodes. Function and FunctionBlock nodes carry three memory entries
 * with their occupied sizes, Address nodes carry a memory block offset, and Variable nodes carry a
 * physical address. Save and Load write and read the same binary layout depth first, so any change
 * to one must be mirrored in the other. The helper pair Save(bw, entry) and LoadMemoryEntry
 * handles each entry field.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Draverio.Common.Programs.CodeSys.Memories;

namespace Draverio.Core.CodeSys.Memories
{
    /// <summary>
    /// CoDeSysメモリーマップアイテム
    /// </summary>
    public class CsMemoryMapItem : ICsMemoryMapItem
    {
        /// <summary>
        /// 種別
        /// </summary>
        private Enum_CsMemoryMapItem e;

        /// <summary>
        /// 名称
        /// </summary>
        private string name;

        /// <summary>
        /// Global-Retain-Persistent混合グループ
        /// </summary>
        private ICsMemoryEntry memoryentry;

        /// <summary>
        /// Retain単独グループ
        /// </summary>
        private ICsMemoryEntry retainentry;

        /// <summary>
        /// Persistent単独グループ
        /// </summary>
        private ICsMemoryEntry persistantentry;

        /// <summary>
        /// Global-Retain-Persistent混合グループのサイズ
        /// </summary>
        private int memoryoccupied;

        /// <summary>
        /// Retain単独グループのサイズ
        /// </summary>
        private int retainoccupied;

        /// <summary>
        /// Persistent単独グループのサイズ
        /// </summary>
        private int persistantoccupied;

        /// <summary>
        /// メモリブロックのオフセットアドレス
        /// </summary>
        private int memoryoffset;

        /// <summary>
        /// 物理アドレス
        /// </summary>
        private uint physicaladdress;

        /// <summary>
        /// アイテム
        /// </summary>
        private List<CsMemoryMapItem> items;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CsMemoryMapItem()
        {
            // New items default to Variable with an empty name and no children; the entry fields
            // stay null until they are set or loaded.
            e = Enum_CsMemoryMapItem.Variable;
            name = string.Empty;
            items = new List<CsMemoryMapItem>();
        }

        /// <summary>
        /// 種別にアクセスする
        /// </summary>
        public Enum_CsMemoryMapItem E { get { return e; } set { e = value; } }

        /// <summary>
        /// 名称にアクセスする
        /// </summary>
        public string Name { get { return name; } set { name = value; } }

        /// <summary>
        /// Global-Retain-Persistent混合グループにアクセスする
        /// </summary>
        public ICsMemoryEntry MemoryEntry { get { return memoryentry; } set { memoryentry = value; } }

        /// <summary>
        /// Retain単独グループにアクセスする
        /// </summary>
        public ICsMemoryEntry RetainEntry { get { return retainentry; } set { retainentry = value; } }

        /// <summary>
        /// Persistent単独グループにアクセスする
        /// </summary>
        public ICsMemoryEntry PersistantEntry { get { return persistantentry; } set { persistantentry = value; } }

        /// <summary>
        /// Global-Retain-Persistent混合グループのサイズにアクセスする
        /// </summary>
        public int MemoryOccupied { get { return memoryoccupied; } set { memoryoccupied = value; } }

        /// <summary>
        /// Retain単独グループのサイズにアクセスする
        /// </summary>
        public int RetainOccupied { get { return retainoccupied; } set { retainoccupied = value; } }

        /// <summary>
        /// Persistent単独グループのサイズにアクセスする
        /// </summary>
        public int PersistantOccupied { get { return persistantoccupied; } set { persistantoccupied = value; } }

        /// <summary>
        /// メモリブロックのオフセットアドレス
        /// </summary>
        public int MemoryOffset { get { return memoryoffset; } set { memoryoffset = value; } }

        /// <summary>
        /// 物理アドレスにアクセスする
        /// </summary>
        public uint PhysicalAddress { get { return physicaladdress; } set { physicaladdress = value; } }

        /// <summary>
        /// アイテムにアクセスする
        /// </summary>
        public IList<CsMemoryMapItem> Items { get { return items; } }

        /// <summary>
        /// アイテム数にアクセスする
        /// </summary>
        public int Count { get { return items.Count(); } }

        /// <summary>
        /// IDでアクセスする
        /// </summary>
        /// <param name="id">ID</param>
        /// <returns>メモリマップアイテム</returns>
        /// <remarks>読み取り専用</remarks>
        public ICsMemoryMapItem this[ int id ]
        {
            get
            {
                // Indexes only direct children; an id outside 0 to Count-1 gives null.
                if ( id < 0 || id >= Count ) { return null; }
                return items[ id ];
            }
        }

        /// <summary>
        /// 保存処理
        /// </summary>
        /// <param name="bw">バイナリーライター</param>
        public void Save( BinaryWriter bw )
        {
            // Layout: the kind as one byte, then the name, then the payload for that kind, then an
            // Int32 child count and each child saved the same way.
            bw.Write( ( byte ) e );
            bw.WriteSizedString( name );

            switch ( e )
            {
                // Three entries of five bytes each (a kind byte plus an Int32 offset), then the
                // three sizes as Int32, in the same order that Load reads them.
                case Enum_CsMemoryMapItem.Function:
                case Enum_CsMemoryMapItem.FunctionBlock:
                    Save( bw , memoryentry );
                    Save( bw , retainentry );
                    Save( bw , persistantentry );
                    bw.Write( memoryoccupied );
                    bw.Write( retainoccupied );
                    bw.Write( persistantoccupied );
                    break;

                case Enum_CsMemoryMapItem.Address:
                    bw.Write( memoryoffset );
                    break;

                // Kinds not listed here write no payload between the name and the child count.
                case Enum_CsMemoryMapItem.Variable:
                    bw.Write( physicaladdress );
                    break;
            }

            // The count is written after the payload so that Load knows how many child records
            // follow.
            bw.Write( Count );
            foreach ( var i in items )
            {
                i.Save( bw );
            }
        }

        /// <summary>
        /// 読込処理
        /// </summary>
        /// <param name="br">バイナリーリーダー</param>
        public void Load( BinaryReader br )
        {
            // The kind byte is cast without a range check; a value matching none of the cases
            // reads no payload and goes straight to the child count.
            e = ( Enum_CsMemoryMapItem ) br.ReadByte();
            name = br.ReadSizedString();

            switch ( e )
            {
                case Enum_CsMemoryMapItem.Function:
                case Enum_CsMemoryMapItem.FunctionBlock:
                    // The read order must match Save: the memory, retain and persistent entries,
                    // then the three sizes.
                    memoryentry = LoadMemoryEntry( br );
                    retainentry = LoadMemoryEntry( br );
                    persistantentry = LoadMemoryEntry( br );
                    memoryoccupied = br.ReadInt32();
                    retainoccupied = br.ReadInt32();
                    persistantoccupied = br.ReadInt32();
                    break;

                case Enum_CsMemoryMapItem.Address:
                    memoryoffset = br.ReadInt32();
                    break;

                case Enum_CsMemoryMapItem.Variable:
                    // Top-level Variable addresses are what CsMemoryMap.InitializeSymbols puts in
                    // its symbol table.
                    physicaladdress = br.ReadUInt32();
                    break;
            }

            // Children replace any existing ones, and each child reads its whole subtree before
            // the next one starts, matching Save's depth-first order.
            var imax = br.ReadInt32();
            items.Clear();
            while ( imax-- > 0 )
            {
                var item = new CsMemoryMapItem();
                item.Load( br );
                items.Add( item );
            }
        }

        /// <summary>
        /// メモリエントリー書込み
        /// </summary>
        /// <param name="bw">バイナリーライター</param>
        /// <param name="entry">メモリエントリー(nullは空欄の意)</param>
        protected void Save( BinaryWriter bw , ICsMemoryEntry entry )
        {
            // A null entry is written as a zero kind byte and a zero offset, so every entry field
            // takes exactly five bytes.
            if ( entry != null )
            {
                bw.Write( ( byte ) entry.E );
                bw.Write( entry.Offset );
            }
            else
            {
                bw.Write( ( byte ) 0 );
                bw.Write( 0 );
            }
        }

        /// <summary>
        /// メモリエントリー読込み
        /// </summary>
        /// <param name="br">バイナリーリーダー</param>
        /// <returns>メモリエントリー</returns>
        protected ICsMemoryEntry LoadMemoryEntry( BinaryReader br )
        {
            // Always returns a new entry, so a field saved as null reads back as an entry with
            // kind value 0 and offset 0 rather than as null; the namespace is left empty.
            var e = br.ReadByte();
            var offset = br.ReadInt32();
            return new CsMemoryEntry( ( Enum_CsMemoryEntry ) e , offset );
        }
    }
}
