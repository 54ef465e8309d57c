/*
 * Holds a tree of memory map items and a name-to-address symbol table, and converts between memory
 * entries and physical addresses. Load and Save read and write the top-level items as a count
 * followed by each item, and each item recurses into its own children. InitializeSymbols fills the
 * table from top-level Variable items. The forward conversion looks up the DWord, M and ExMemory
 * region symbols in that table. The reverse conversion also bounds each region by the allocated
 * sizes read from the application's current memory system.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using static Draverio.Common.App;
using Draverio.Common.Programs.CodeSys.Memories;
using Draverio.Common.Programs.Devices;

namespace Draverio.Core.CodeSys.Memories
{
    /// <summary>
    /// CoDeSysメモリマップ
    /// </summary>
    public class CsMemoryMap : ICsMemoryMap
    {
        /// <summary>
        /// アイテム
        /// </summary>
        private List<CsMemoryMapItem> items;

        /// <summary>
        /// シンボル辞書
        /// </summary>
        private Dictionary<string , uint> symbols;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CsMemoryMap()
        {
            items = new List<CsMemoryMapItem>();
            symbols = new Dictionary<string , uint>();
        }

        /// <summary>
        /// アイテムにアクセスする
        /// </summary>
        public IList<CsMemoryMapItem> Items { get { return items; } }

        /// <summary>
        /// シンボル辞書にアクセスする
        /// </summary>
        public IDictionary<string , uint> Symbols { get { return symbols; } }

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
                // Out-of-range ids, including negatives, return null instead of throwing.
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
            // A count of zero or less leaves the list empty; loaded items replace the existing
            // ones rather than being appended.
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
        /// シンボル初期化
        /// </summary>
        public void InitializeSymbols()
        {
            // Clearing drops any symbols that were added before, such as those copied in by
            // CsMemorySystem.CreateMap.
            symbols.Clear();

            foreach ( var i in items )
            {
                // Only top-level Variable items are read and children are not visited; on
                // duplicate names the first item's address is kept.
                if ( i.E == Enum_CsMemoryMapItem.Variable && !symbols.ContainsKey( i.Name ) )
                {
                    symbols.Add( i.Name , i.PhysicalAddress );
                }
            }
        }

        /// <summary>
        /// シンボルアドレスを取得する
        /// </summary>
        /// <param name="symbol">シンボル</param>
        /// <returns>シンボルアドレス</returns>
        public uint GetSymbolAddress( string symbol )
        {
            // A missing symbol returns 0, so a symbol at address 0 looks the same as a missing
            // one; the conversions below treat 0 as not found.
            var addr = 0U;
            if ( symbols.TryGetValue( symbol , out addr ) )
            {
                return addr;
            }
            return 0U;
        }

        /// <summary>
        /// 物理アドレスへ変換する
        /// </summary>
        /// <param name="entry">エントリー</param>
        /// <returns>物理アドレス(0なら無効)</returns>
        public uint GetPhysicalAddress( ICsMemoryEntry entry )
        {
            var alias = MC.Pro.CodeSys.MemorySystem;
            var dev = MC.Pro.Device;
            var dL = GetSymbolAddress( "DWord" );
            // The M region symbol is MBit on RT1061 devices and MDoubleWord otherwise.
            var dM = GetSymbolAddress( dev.IsRT1061 ? "MBit" : "MDoubleWord" );
            var dEx = GetSymbolAddress( "ExMemory" );

            // Null entries and the Global, Retain and Persistent kinds give 0. Example: a DWord
            // base of 0x20000000 with offset 16 gives 0x20000010.
            switch ( entry?.E )
            {
                case Enum_CsMemoryEntry.DWord:
                    return dL == 0 ? 0U : ( uint ) ( dL + entry.Offset );

                case Enum_CsMemoryEntry.MBit:
                    return dM == 0 ? 0U : ( uint ) ( dM + entry.Offset );
                    
                case Enum_CsMemoryEntry.ExMemory:
                    return dEx == 0 ? 0U : ( uint ) ( dEx + entry.Offset );
            }

            return 0U;
        }

        /// <summary>
        /// 物理アドレスからメモリエントリーへ変換する
        /// </summary>
        /// <param name="address">物理アドレス</param>
        /// <returns>メモリエントリー(nullは無効)</returns>
        public ICsMemoryEntry GetPhysicalAddressEntry( uint address )
        {
            var alias = MC.Pro.CodeSys.MemorySystem;
            var dev = MC.Pro.Device;
            var dL = GetSymbolAddress( "DWord" );
            var dM = GetSymbolAddress( dev.IsRT1061 ? "MBit" : "MDoubleWord" );
            var dEx = GetSymbolAddress( "ExMemory" );

            // Regions are tried in D, M, Ex order, each as the half-open range from its base to
            // base plus allocated size. Example: a D base of 0x1000 with 200 allocated maps 0x100A
            // to DWord offset 10, while 0x10C8 falls through to the M check.
            if ( dL != 0 && address >= dL && address < dL + alias.GetAllocatedDSize() )
            {
                return new CsMemoryEntry( Enum_CsMemoryEntry.DWord , ( int ) ( address - dL ) );
            }

            if ( dM != 0 && address >= dM && address < dM + alias.GetAllocatedMSize() )
            {
                return new CsMemoryEntry( Enum_CsMemoryEntry.MBit , ( int ) ( address - dM ) );
            }

            if ( dEx != 0 && address >= dEx && address < dEx + alias.GetAllocatedExSize() )
            {
                return new CsMemoryEntry( Enum_CsMemoryEntry.ExMemory , ( int ) ( address - dEx ) );
            }

            // Addresses outside all three regions, or inside regions whose symbol is missing, give
            // null.
            return null;
        }
    }
}
