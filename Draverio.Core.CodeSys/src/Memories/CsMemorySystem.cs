/*
 * Hands out memory for variables by moving an offset forward through memory regions, and records
 * where the Global, Retain and Persistent sections start and how big they are. AllocReset must run
 * first: it picks the starting region and sets the D and M region sizes from the current device's
 * value definitions. Alloc then fills the D region, moves on to M on RT1061 devices, and ends in
 * the Ex region, which has no limit. In library mode, each Begin call switches to its own
 * namespaced region starting at offset 0. CreateMap builds a fresh memory map seeded with the
 * given symbol addresses.
 */
using System.Collections.Generic;
using System.Linq;
using static Draverio.Common.App;
using Draverio.Common.Programs.CodeSys.Memories;
using Draverio.Common.Programs.Devices;
using Draverio.Common.Programs.Values;

namespace Draverio.Core.CodeSys.Memories
{
    /// <summary>
    /// COdeSysメモリーシステム
    /// </summary>
    public class CsMemorySystem : ICsMemorySystem
    {
        /// <summary>
        /// 確保対象列挙
        /// </summary>
        private Enum_CsMemoryEntry allocenum;

        /// <summary>
        /// 確保対象のオフセット
        /// </summary>
        private int allocoffset;

        /// <summary>
        /// 確保対象Mサイズ
        /// </summary>
        private int allocmsize;

        /// <summary>
        /// 確保対象Dサイズ
        /// </summary>
        private int allocdsize;

        /// <summary>
        /// 確保対象EXサイズ
        /// </summary>
        private int allocexsize;

        /// <summary>
        /// Globalオフセットアドレス
        /// </summary>
        private int globaloffset;

        /// <summary>
        /// Globalサイズ
        /// </summary>
        private int globalsize;

        /// <summary>
        /// Retainオフセットアドレス
        /// </summary>
        private int retainoffset;

        /// <summary>
        /// Retainサイズ
        /// </summary>
        private int retainsize;

        /// <summary>
        /// Persistentオフセットアドレス
        /// </summary>
        private int persistantoffset;

        /// <summary>
        /// Persistentサイズ
        /// </summary>
        private int persistantsize;

        /// <summary>
        /// ライブラリのみ
        /// </summary>
        private bool islibrary;

        /// <summary>
        /// メモリマップ
        /// </summary>
        private CsMemoryMap map;

        /// <summary>
        /// COM名前空間
        /// </summary>
        private string _namespace = string.Empty;

        /// <summary>
        /// ライブラリのみにアクセスする
        /// </summary>
        public bool IsLibrary { get { return islibrary; } set { islibrary = value; } }

        /// <summary>
        /// メモリマップにアクセスする
        /// </summary>
        public CsMemoryMap Map { get { return map; } set { map = value; } }

        /// <summary>
        /// メモリマップにアクセスする(ICsMemoryMap)
        /// </summary>
        ICsMemoryMap ICsMemorySystem.Map { get { return Map; } set { Map = ( CsMemoryMap ) value; } }

        /// <summary>
        /// COM名前空間にアクセスする
        /// </summary>
        public string Namespace { get { return _namespace; } set { _namespace = value; } }

        /// <summary>
        /// メモリ割り当て状態リセット
        /// </summary>
        public void AllocReset()
        {
            var dev = MC.Pro.Device;

            // Library builds allocate only in namespaced regions; other builds start in D. Retain
            // and persistent section bounds are cleared here, while global ones are set only by
            // GlobalBegin and GlobalEnd.
            allocenum = islibrary ? Enum_CsMemoryEntry.Global : Enum_CsMemoryEntry.DWord;
            allocoffset = 0;
            allocdsize = 0;
            allocmsize = 0;
            allocexsize = 0;
            retainoffset = 0;
            retainsize = 0;
            persistantoffset = 0;
            persistantsize = 0;

            // With no device, all sizes stay 0; Alloc returns null whenever there is no device.
            if ( dev == null ) { return; }

            // The first X2 value definition sizes D and the first W definition sizes M; if either
            // is missing, its size stays 0 and Alloc passes over that region.
            var dWalloc = dev.Vals.FirstOrDefault( _val => _val.E == Enum_IValBaseType.X2 );
            var mWalloc = dev.Vals.FirstOrDefault( _val => _val.E == Enum_IValBaseType.W );

            // Example: an X2 count of 100 gives 200 D bytes, and a W count of 64 gives 64 M units
            // on RT1061 and 8 otherwise.
            if ( dWalloc != null ) { allocdsize = dWalloc.Count * 2; }
            if ( mWalloc != null ) { allocmsize = dev.IsRT1061 ? mWalloc.Count : ( mWalloc.Count / 8 ); }

        }

        /// <summary>
        /// メモリ割り当て
        /// </summary>
        /// <param name="size">サイズ</param>
        /// <returns>メモリエントリー</returns>
        public ICsMemoryEntry Alloc( int size )
        {
            var dev = MC.Pro.Device;
            if ( dev == null ) { return null; }

            // The loop retries after each region switch, so a single call can pass D, and M on
            // RT1061, before landing in Ex.
            while ( true )
            {
                switch ( allocenum )
                {
                    case Enum_CsMemoryEntry.DWord:

                        // A request must fit whole in the remaining space. Example: with 200 D
                        // bytes and an offset of 196, a size of 8 does not fit, so allocation
                        // moves on to the next region at offset 0 and the last 4 bytes stay
                        // unused.
                        if ( allocoffset + size <= allocdsize )
                        {
                            var ret = new CsMemoryEntry( allocenum , allocoffset );
                            allocoffset += size;
                            return ret;
                        }

                        if ( dev.IsRT1061 )
                        {
                            allocenum = Enum_CsMemoryEntry.MBit;
                            allocoffset = 0;
                            continue;
                        }

                        allocenum = Enum_CsMemoryEntry.ExMemory;
                        allocoffset = 0;
                        continue;


                    case Enum_CsMemoryEntry.MBit:

                        if ( allocoffset + size <= allocmsize )
                        {
                            var ret = new CsMemoryEntry( allocenum , allocoffset );
                            allocoffset += size;
                            return ret;
                        }

                        allocenum = Enum_CsMemoryEntry.ExMemory;
                        allocoffset = 0;
                        continue;


                    // Ex has no upper bound, and its allocated size is the end offset of the last
                    // block handed out.
                    case Enum_CsMemoryEntry.ExMemory:

                        {
                            var ret = new CsMemoryEntry( allocenum , allocoffset );
                            allocoffset += size;
                            allocexsize = allocoffset;
                            return ret;
                        }


                    // The namespaced kinds have no upper bound either; each entry takes this
                    // system's namespace, so its C pointer uses the matching prefix.
                    case Enum_CsMemoryEntry.Global:
                    case Enum_CsMemoryEntry.Retain:
                    case Enum_CsMemoryEntry.Persistent:
                        {
                            var ret = new CsMemoryEntry( allocenum , allocoffset );
                            ret.Namespace = Namespace;
                            allocoffset += size;
                            return ret;
                        }

                }

                // Any other region kind gives null.
                return null;
            }
        }

        /// <summary>
        /// Global鯖確保用初期化
        /// </summary>
        public void GlobalBegin()
        {
            // Only library mode switches region; otherwise the section continues in the current
            // region and only its start offset is recorded.
            if ( islibrary )
            {
                allocenum = Enum_CsMemoryEntry.Global;
                allocoffset = 0;
            }
            globaloffset = allocoffset;
        }

        /// <summary>
        /// Global鯖確保用終了
        /// </summary>
        public void GlobalEnd()
        {
            // Must follow GlobalBegin, with the allocations in between; the size is the distance
            // the offset moved.
            globalsize = allocoffset - globaloffset;
        }

        /// <summary>
        /// Retain鯖確保用初期化
        /// </summary>
        public void RetainBegin()
        {
            // Follows the same pattern as GlobalBegin, for the Retain region.
            if ( islibrary )
            {
                allocenum = Enum_CsMemoryEntry.Retain;
                allocoffset = 0;
            }
            retainoffset = allocoffset;
        }

        /// <summary>
        /// Retain鯖確保用終了
        /// </summary>
        public void RetainEnd()
        {
            retainsize = allocoffset - retainoffset;
        }

        /// <summary>
        /// Persistent鯖確保用初期化
        /// </summary>
        public void PersistantBegin()
        {
            if ( islibrary )
            {
                allocenum = Enum_CsMemoryEntry.Persistent;
                allocoffset = 0;
            }
            persistantoffset = allocoffset;
        }

        /// <summary>
        /// Persistent鯖確保用終了
        /// </summary>
        public void PersistantEnd()
        {
            persistantsize = allocoffset - persistantoffset;
        }

        /// <summary>
        /// 割り当て済みDメモリを取得する
        /// </summary>
        /// <returns>割り当て済みDメモリ</returns>
        public int GetAllocatedDSize()
        {
            // Bounds the D range that CsMemoryMap accepts when converting an address back to an
            // entry.
            return allocdsize;
        }

        /// <summary>
        /// 割り当て済みMメモリを取得する
        /// </summary>
        /// <returns>割り当て済みMメモリ</returns>
        public int GetAllocatedMSize()
        {
            return allocmsize;
        }

        /// <summary>
        /// 割り当て済みEXメモリを取得する
        /// </summary>
        /// <returns>割り当て済みEXメモリ</returns>
        public int GetAllocatedExSize()
        {
            // Stays 0 until something is allocated in Ex.
            return allocexsize;
        }

        /// <summary>
        /// CoDeSysメモリーマップ初期化
        /// </summary>
        /// <param name="entries">アドレス辞書</param>
        public void CreateMap( IDictionary<string , uint> entries )
        {
            // Each call replaces the map, and a duplicate key in entries makes Add throw. Calling
            // InitializeSymbols on the new map afterwards clears these symbols.
            map = new CsMemoryMap();

            foreach ( var i in entries )
            {
                map.Symbols.Add( i );
            }
        }
    }
}
