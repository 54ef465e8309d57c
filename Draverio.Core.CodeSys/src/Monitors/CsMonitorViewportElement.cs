/*
 * Describes a byte range of a monitored object and builds the value store for it once, at
 * construction. The store's device area, index, access type and data type are chosen from the
 * parent's memory entry kind and the range size. Tick is a counter that starts at 0 and is left to
 * callers.
 */
using System.Linq;
using static Draverio.Common.App;
using Draverio.Common.Mains.Monitor;
using Draverio.Common.Programs.CodeSys.Memories;
using Draverio.Common.Programs.CodeSys.Monitors;
using Draverio.Common.Programs.Values;

namespace Draverio.Core.CodeSys.Monitors
{
    /// <summary>
    /// CodeSys監視ビューポート要素
    /// </summary>
    public class CsMonitorViewportElement : ICsMonitorViewportElement
    {
        /// <summary>
        /// 親要素
        /// </summary>
        protected CsMonitorObject parent;

        /// <summary>
        /// オフセット
        /// </summary>
        protected int offset;

        /// <summary>
        /// サイズ
        /// </summary>
        protected int size;

        /// <summary>
        /// 値ストア実装
        /// </summary>
        protected IValStore store;

        /// <summary>
        /// アニメーション１ティック
        /// </summary>
        protected int tick;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="_parent">親監視運転変数</param>
        /// <param name="_offset">オフセットアドレス</param>
        /// <param name="_size">サイズ</param>
        public CsMonitorViewportElement( CsMonitorObject _parent , int _offset , int _size )
        {
            // The parent must not be null, since its memory entry is read below.
            parent = _parent;
            offset = _offset;
            size = _size;

            /// 初期化

            var dev = MC.Pro?.Device;
            // The defaults target D with word index offset/2 and write access; they also apply
            // when the parent has no memory entry or has a Global one.
            var vs = VS;
            var baset = vs.GetBase( "D" );
            var dataT = default( IValDataType );
            var access = vs.GetAccessType( Enum_IValAccessType.Write );
            // Integer division drops odd offsets to the word below, so offsets 10 and 11 both give
            // index 5.
            int index = offset / 2;
            int accesssize = 0;

            if ( parent.MemoryEntry != null )
            {
                switch ( parent.MemoryEntry.E )
                {
                    case Enum_CsMemoryEntry.Global:
                        break;

                    case Enum_CsMemoryEntry.DWord:
                        baset = vs.GetBase( "D" );
                        index = offset / 2;
                        access = vs.GetAccessType( Enum_IValAccessType.Write );
                        break;

                    case Enum_CsMemoryEntry.MBit:
                        baset = vs.GetBase( "M" );
                        // Non-RT1061 M memory is addressed in bits, so byte offsets and sizes are
                        // multiplied by 8. Example: offset 3 and size 2 give bit index 24 and
                        // access size 16; a null device also takes this path.
                        index = dev != null && dev.IsRT1061 ? offset : ( offset * 8 );
                        access = vs.GetAccessType( Enum_IValAccessType.Bit );
                        accesssize = dev != null && dev.IsRT1061 ? size : ( size * 8 );
                        break;
                }
            }

            // Sizes of 1 or 2 use the X1 data type, and every other size uses X4.
            if ( size == 1 || size == 2 )
            {
                dataT = vs.GetDataTypes().FirstOrDefault( _dat => _dat.E == Enum_IValDataType.X1 );
            }
            else
            {
                dataT = vs.GetDataTypes().FirstOrDefault( _dat => _dat.E == Enum_IValDataType.X4 );
            }

            // Example: a D range at offset 10 with size 4 gets index 5, data type X4 and write
            // access.
            store = vs.GetStore( baset , index , null , 0 , dataT , access , accesssize , false );
            tick = 0;
            
        }

        /// <summary>
        /// 親要素にアクセスする
        /// </summary>
        public CsMonitorObject Parent { get { return parent; } }

        /// <summary>
        /// 親要素にアクセスする(ICsMonitorVIewportElement)
        /// </summary>
        ICsMonitorObject ICsMonitorViewportElement.Parent { get { return parent; } }

        /// <summary>
        /// オフセットにアクセスする
        /// </summary>
        public int Offset { get { return offset; } }

        /// <summary>
        /// サイズにアクセスする
        /// </summary>
        public int Size { get { return size; } }

        /// <summary>
        /// 値ストア実装にアクセスする
        /// </summary>
        public IValStore Store { get { return store; } }

        /// <summary>
        /// アニメーション１ティックにアクセスする
        /// </summary>
        public int Tick { get { return tick; } set { tick = value; } }
    }
}
