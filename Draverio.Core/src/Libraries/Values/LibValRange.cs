/*
 * Describes one range of variable addresses reserved by a library: its base type, its block within
 * that type, a start address, an element count and a share mode. Mininum and Maxinum give the
 * bounds for the current base type and block. The Start and Count setters clamp to those bounds,
 * and every setter raises PropertyChanged. Ranges are copied from another instance, or written to
 * and read from a LibraryValueRangeHeader. In each case Bas and Block are assigned before Start,
 * and Count comes last, because the bounds depend on the earlier values.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Draverio.Common;
using Draverio.Common.Programs.Values;
using Draverio.Common.Libraries;
using Draverio.Common.Libraries.Values;
using Draverio.Common.Files;
using Draverio.Core.Programs.Values;

namespace Draverio.Core.Libraries.Values
{
    public class LibValRange : ILibValRange , INotifyPropertyChanged
    {
        private Library parent;
        private IValBaseType bas;
        private int block;
        private int start;
        private int count;
        private LibValRangeShareMode sharemode;

        // コンストラクタ
        public LibValRange( Library _parent , IValBaseType _bas , int _block )
        {
            // Bas and Block are assigned before Start and Count because Mininum and Maxinum read
            // them, so Start begins at the first address of the chosen block and Count at 0.
            // ShareMode starts as the last list entry, Shared.
            Parent = _parent;
            Bas = _bas;
            Block = _block;
            ShareMode = ShareModeList.LastOrDefault();
            Start = Mininum;
            Count = 0;
        }

        // 親
        public Library Parent { get { return parent; } set { _SetParent( value ); } }
        ILibrary ILibValRange.Parent { get { return Parent; } }

        // 基礎型
        public IValBaseType Bas { get { return bas; } set { _SetBas( value ); } }
        // ブロック
        public int Block { get { return block; } set { _SetBlock( value ); } }
        // 開始番号
        public int Start { get { return start; } set { _SetStart( value ); } }
        // 要素数
        public int Count { get { return count; } set { _SetCount( value ); } }
        // 開始番号
        public string Start_S { get { return bas.I2S( start ); } set { _SetStart( bas.S2I( value ) ); } }
        // 名称
        public string Name
        {
            // For T/TV, C/CV, D, M and S the block picks a resource string. For X, Y, AI and AO,
            // blocks 0 and 1 append the Mininum~Maxinum span, formatted through bas.I2S for X and
            // Y but as plain integers for AI and AO. A block with no case returns the fixed
            // English text at the end of its inner switch.
            get
            {
                switch( bas?.E )
                {
                case Enum_IValBaseType.T:
                case Enum_IValBaseType.TV:
                    switch( block )
                    {
                    case 0: return Draverio.Common.Properties.Resources.Timer100ms;
                    case 1: return Draverio.Common.Properties.Resources.Timer10ms;
                    case 2: return Draverio.Common.Properties.Resources.Timer1ms;
                    default: return "Timer";
                    }
                case Enum_IValBaseType.C:
                case Enum_IValBaseType.CV:
                    switch( block )
                    {
                    case 0: return Draverio.Common.Properties.Resources.CounterWord;
                    case 1: return Draverio.Common.Properties.Resources.CounterDword;
                    case 2: return Draverio.Common.Properties.Resources.CounterHigh;
                    default: return "Counter";
                    }
                case Enum_IValBaseType.X:
                    switch( block )
                    {
                    case 0: return String.Format( "{0}(X{1}~X{2})" , Draverio.Common.Properties.Resources.XCustom , bas.I2S( Mininum ) , bas.I2S( Maxinum ) );
                    case 1: return String.Format( "{0}(X{1}~X{2})" , Draverio.Common.Properties.Resources.XExtend , bas.I2S( Mininum ) , bas.I2S( Maxinum ) );
                    default: return "I/O Input(X)";
                    }
                case Enum_IValBaseType.Y:
                    switch( block )
                    {
                    case 0: return String.Format( "{0}(Y{1}~Y{2})" , Draverio.Common.Properties.Resources.YCustom , bas.I2S( Mininum ) , bas.I2S( Maxinum ) );
                    case 1: return String.Format( "{0}(Y{1}~Y{2})" , Draverio.Common.Properties.Resources.YExtend , bas.I2S( Mininum ) , bas.I2S( Maxinum ) );
                    case 2: return Draverio.Common.Properties.Resources.PulseAllocateId;
                    default: return "I/O Output(Y)";
                    }
                case Enum_IValBaseType.AI:
                    switch( block )
                    {
                    case 0: return String.Format( "{0}(AI{1}~AI{2})" , Draverio.Common.Properties.Resources.AICustom , Mininum , Maxinum );
                    case 1: return String.Format( "{0}(AI{1}~AI{2})" , Draverio.Common.Properties.Resources.AIExtend , Mininum , Maxinum );
                    default: return "Analog input(AI)";
                    }
                case Enum_IValBaseType.AO:
                    switch( block )
                    {
                    case 0: return String.Format( "{0}(AO{1}~AO{2})" , Draverio.Common.Properties.Resources.AOCustom , Mininum , Maxinum );
                    case 1: return String.Format( "{0}(AO{1}~AO{2})" , Draverio.Common.Properties.Resources.AOExtend , Mininum , Maxinum );
                    default: return "Analog output(AO)";
                    }
                case Enum_IValBaseType.D:
                    switch( block )
                    {
                    case 0: return Draverio.Common.Properties.Resources.DNotHolding;
                    case 1: return Draverio.Common.Properties.Resources.DHolding;
                    case 2: return Draverio.Common.Properties.Resources.HiddenGlobalMemory;
                    default: return "Data(D)";
                    }
                case Enum_IValBaseType.M:
                    switch( block )
                    {
                    case 0: return Draverio.Common.Properties.Resources.MNotHolding;
                    case 1: return Draverio.Common.Properties.Resources.MHolding;
                    default: return "Memory(M)";
                    }
                case Enum_IValBaseType.S:
                    switch( block )
                    {
                    case 0: return Draverio.Common.Properties.Resources.SNotHolding;
                    case 1: return Draverio.Common.Properties.Resources.SHolding;
                    default: return "Status(S)";
                    }
                }
                // Base types with no case above, or a null bas, fall back to the description and
                // then to E's ToString; with a null bas that is the zero value of
                // Enum_IValBaseType.
                if ( string.IsNullOrEmpty( bas?.Description ) ) { return ( bas?.E ?? 0 ).ToString(); }
                return bas.Description;
            }
        }
        /// <summary>
        /// Lowest address allowed for the current base type and block; together with Maxinum it
        /// bounds Start and Count. Timers span 0-199 in block 0 and 200-249 in block 1, and block 2
        /// runs from 250 to bas.End. D blocks 0 and 1 both run from bas.Start to 7999. A block with
        /// no case gives 0, and a null bas gives 0.
        /// </summary>
        public int Mininum
        {
            get
            {
                switch( bas?.E )
                {
                case Enum_IValBaseType.T:
                case Enum_IValBaseType.TV: switch( block ) { case 0: return 0; case 1: return 200; case 2: return 250; default: return 0; }
                case Enum_IValBaseType.C:
                case Enum_IValBaseType.CV: switch( block ) { case 0: return 0; case 1: return 200; case 2: return 235; default: return 0; }
                case Enum_IValBaseType.X: switch( block ) { case 0: return bas.Start; case 1: return bas.EStart; default: return 0; }
                case Enum_IValBaseType.Y: switch( block ) { case 0: return bas.Start; case 1: return bas.EStart; case 2: return 0; default: return 0; }
                case Enum_IValBaseType.AI: switch( block ) { case 0: return bas.Start; case 1: return bas.EStart; default: return 0; }
                case Enum_IValBaseType.AO: switch( block ) { case 0: return bas.Start; case 1: return bas.EStart; default: return 0; }
                case Enum_IValBaseType.D: switch( block ) { case 0: return bas.Start; case 1: return bas.Start; case 2: return 0; default: return 0; }
                case Enum_IValBaseType.M: switch( block ) { case 0: return bas.Start; case 1: return bas.Start; default: return 0; }
                case Enum_IValBaseType.S: switch( block ) { case 0: return bas.Start; case 1: return bas.Start; default: return 0; }
                }
                return bas?.Start ?? 0;
            }
        }
        /// <summary>
        /// Y block 2 and D block 2 reach int.MaxValue, which is why _SetCount subtracts in long.
        /// Base types with no case use bas.End, or 0 when bas is null.
        /// </summary>
        public int Maxinum
        {
            get
            {
                switch( bas?.E )
                {
                case Enum_IValBaseType.T:
                case Enum_IValBaseType.TV: switch( block ) { case 0: return 199; case 1: return 249; case 2: return bas.End; default: return 0; }
                case Enum_IValBaseType.C:
                case Enum_IValBaseType.CV: switch( block ) { case 0: return 199; case 1: return 234; case 2: return bas.End; default: return 0; }
                case Enum_IValBaseType.X: switch( block ) { case 0: return bas.End; case 1: return bas.EEnd; default: return 0; }
                case Enum_IValBaseType.Y: switch( block ) { case 0: return bas.End; case 1: return bas.EEnd; case 2: return int.MaxValue; default: return 0; }
                case Enum_IValBaseType.AI: switch( block ) { case 0: return bas.End; case 1: return bas.EEnd; default: return 0; }
                case Enum_IValBaseType.AO: switch( block ) { case 0: return bas.End; case 1: return bas.EEnd; default: return 0; }
                case Enum_IValBaseType.D: switch( block ) { case 0: return 7999; case 1: return 7999; case 2: return int.MaxValue; default: return 0; }
                case Enum_IValBaseType.M: switch( block ) { case 0: return 7999; case 1: return 7999; default: return 0; }
                case Enum_IValBaseType.S: switch( block ) { case 0: return bas.End; case 1: return bas.End; default: return 0; }
                }
                return bas?.End ?? 0;
            }
        }

        // 共有モード
        public LibValRangeShareMode ShareMode { get { return sharemode; } set { _SetShareMode( value ); } }
        ILibValRangeShareMode ILibValRange.ShareMode { get { return ShareMode; } }
        public IList<LibValRangeShareMode> ShareModeList { get { return G_ShareModeList; } }
        /// <summary>
        /// One static list shared by every range: index 0 is Private and index 1 is Shared.
        /// SetPrivateMode, SetShareMode and the constructor's LastOrDefault rely on that order, and
        /// header loading matches entries by E, so all ranges hold these same instances.
        /// </summary>
        public static List<LibValRangeShareMode> G_ShareModeList = new List<LibValRangeShareMode>() {
            new LibValRangeShareMode( Enum_LibValRangeShareMode.Private ) ,
            new LibValRangeShareMode( Enum_LibValRangeShareMode.Shared ) ,
        };
        // 設定
        protected void _SetParent( Library value ) { parent = value; IvProp( "Parent" ); }
        protected void _SetBas( IValBaseType value ) { bas = value; IvProp( "Bas" ); }
        protected void _SetBlock( int value ) { block = value; IvProp( "Block" ); }
        /// <summary>
        /// Start is clamped only from below: on a timer in block 1, setting 150 stores 200. Start_S
        /// is notified as well because it shows the same value. Count is not re-clamped here, so
        /// callers set Start before Count.
        /// </summary>
        protected void _SetStart( int value ) { start = Math.Max( value , Mininum ); IvProp( "Start" ); IvProp( "Start_S" ); }
        /// <summary>
        /// Count is cut so the range ends no later than Maxinum: with Maxinum 249 and start 210, a
        /// value of 100 becomes 249 - 210 + 1 = 40. The long arithmetic keeps a Maxinum of
        /// int.MaxValue with start 0 from overflowing, and the Min result never exceeds value, so
        /// the int cast holds.
        /// </summary>
        protected void _SetCount( int value ) { count = ( int )Math.Min( value , ( long )Maxinum - start + 1 ); IvProp( "Count" ); }
        protected void _SetShareMode( LibValRangeShareMode value ) { sharemode = value; IvProp( "ShareMode" ); }

        // 読込
        public void Load( LibValRange that )
        {
            // Copies the layout in the order the clamps need; Parent and ShareMode are not copied.
            Bas = that.Bas;
            Block = that.Block;
            Start = that.Start;
            Count = that.Count;
        }

        // 保存
        public void Save( LibraryValueRangeHeader hd )
        {
            // A null bas is written as base type 0. sharemode.E is read directly, so ShareMode
            // must be set before saving.
            hd.bBaseType = ( byte )( bas?.E ?? 0 );
            hd.bBlock = ( byte )block;
            hd.bShareMode = ( byte )sharemode.E;
            hd.dwStart = Start;
            hd.dwCount = Count;
        }

        // 読込
        public void Load( LibraryValueRangeHeader hd )
        {
            // Type and block are restored first, then Start, then Count, so both clamps use the
            // loaded block.
            Bas = ValBaseType.Get( ( Enum_IValBaseType )hd.bBaseType );
            Block = hd.bBlock;
            // A share mode byte that matches no entry leaves ShareMode null.
            ShareMode = ShareModeList.FirstOrDefault( _sharemode => ( int )_sharemode.E == hd.bShareMode );
            Start = hd.dwStart;
            Count = hd.dwCount;
        }

        // グローバルメモリ判別
        public bool IsGlobalMemory() { return ( bas?.E == Enum_IValBaseType.D ) && ( block == 2 ); }

        // パルス割り出し判別
        public bool IsPulseAllocateIndex() { return ( bas?.E == Enum_IValBaseType.Y ) && ( block == 2 ); }

        // 非共有設定にする
        public void SetPrivateMode() { ShareMode = ShareModeList[ 0 ]; }
        // 共有設定にする
        public void SetShareMode() { ShareMode = ShareModeList[ 1 ]; }

        // PropertyChangedイベント
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Setters pass the public property name, so bound views refresh just that property.
        /// </summary>
        protected void IvProp( string propname ) { if ( PropertyChanged != null ) { PropertyChanged( this , new PropertyChangedEventArgs( propname ) ); } }
    }
}
