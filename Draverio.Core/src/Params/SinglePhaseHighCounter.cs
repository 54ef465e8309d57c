/*
 * Holds the settings of one single-phase high-speed counter on top of HighCounter. The counter
 * type is derived from its id alone. It keeps a counting Direction and a Negative signal, both
 * taken from one static list of direction wrappers. These values are copied from another counter,
 * read from and written to a file header, and packed into this counter's FSD600 word in the system
 * values. Each overridden Load and Save calls the base version first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Draverio.Common;
using Draverio.Common.Params;
using Draverio.Common.Files;
using Draverio.Common.Programs;
using Draverio.Common.Programs.Values;
using Draverio.Common.Libraries;
using Draverio.Common.Libraries.Values;

namespace Draverio.Core.Params
{
    using CounterParams = HighCounterParams;

    // ソーステキスト
    public class SinglePhaseHighCounter : HighCounter , ISinglePhaseHighCounter
    {
        // コンストラクタ
        public SinglePhaseHighCounter( CounterParams _parent , int _id ) : base( _parent , _id )
        {
             // Both choices start at the first direction, the lowest enum value, because
             // Enum.GetValues returns the values in order. The fields are set directly, so no
             // PropertyChanged is raised.
             direction = _G_DirectionList.FirstOrDefault();
            negative = _G_DirectionList.FirstOrDefault();
        }

        // テキスト化
        public override string ToString()
        {
            // The label number is id + 235, so id 0 reads CV235 and id 9 reads CV244. This matches
            // the high counter block that LibValRange starts at 235.
            if ( E == Enum_HighCounter.DirectedSinglePhase )
            { return String.Format( "CV{0}({1})" , id + 235 , Draverio.Common.Properties.Resources.HighCounter_DirectedSinglePhase ); }
            if ( E == Enum_HighCounter.SinglePhaseDoubleOutput )
            { return String.Format( "CV{0}({1})" , id + 235 , Draverio.Common.Properties.Resources.HighCounter_SinglePhaseDoubleOutput ); }
            return String.Format( "CV{0}({1})" , id + 235 , Draverio.Common.Properties.Resources.HighCounter_SinglePhase );
        }

        // 単相カウンタタイプ
        public override Enum_HighCounter E
        {
            get
            {
                // Ids 0-3 are single phase, 4-7 are directed and 8 and up are double output; id 5,
                // for example, is DirectedSinglePhase.
                if ( id >= 8 ) { return Enum_HighCounter.SinglePhaseDoubleOutput; }
                if ( id >= 4 ) { return Enum_HighCounter.DirectedSinglePhase; }
                return Enum_HighCounter.SinglePhase;
            }
        }

        // 計数方向
        public SinglePhaseHighCounterDirection Direction
        {
            get { return direction; }
            set { _SetDirection( value ); }
        }
        ISinglePhaseHighCounterDirection ISinglePhaseHighCounter.Direction
        {
            get { return Direction; }
            // Assigning a value whose class is not SinglePhaseHighCounterDirection throws
            // InvalidCastException.
            set { _SetDirection( ( SinglePhaseHighCounterDirection )value ); }
        }

        // 負カウント信号
        public SinglePhaseHighCounterDirection Negative
        {
            get { return negative; }
            set { _SetNegative( value ); }
        }
        ISinglePhaseHighCounterDirection ISinglePhaseHighCounter.Negative
        {
            get { return Negative; }
            set { _SetNegative( ( SinglePhaseHighCounterDirection )value ); }
        }

        // 全計数方向リスト
        public IList<ISinglePhaseHighCounterDirection> DirectionList
        { get { return _G_DirectionList.Cast<ISinglePhaseHighCounterDirection>().ToList(); } }

        // 設定
        protected void _SetDirection( SinglePhaseHighCounterDirection value ) { direction = value; IvProp( "Direction" ); }
        protected void _SetNegative( SinglePhaseHighCounterDirection value ) { negative = value; IvProp( "Negative" ); }

        // 読込
        public override void Load( IHighCounter _that )
        {
            base.Load( _that );
            // Direction and Negative are copied only from another single-phase counter, and the
            // shared instances are reused.
            if ( _that is SinglePhaseHighCounter )
            {
                SinglePhaseHighCounter that = ( SinglePhaseHighCounter )_that;
                Direction = that.Direction;
                Negative = that.Negative;
            }
        }
        public override void Load( Common.Files.HighCounterHeader _hd )
        {
            base.Load( _hd );
            if ( _hd is SinglePhaseHighCounterHeader )
            {
                SinglePhaseHighCounterHeader hd = ( SinglePhaseHighCounterHeader )_hd;
                // Enum values stored in the header are matched back to the shared instances; a
                // value with no match yields null.
                Direction = ( SinglePhaseHighCounterDirection )DirectionList.FirstOrDefault( _dir => ( int )_dir.E == hd.dwDirection );
                Negative = ( SinglePhaseHighCounterDirection )DirectionList.FirstOrDefault( _dir => ( int )_dir.E == hd.dwNegative );
            }
        }

        // 保存
        public override void Save( HighCounterHeader _hd )
        {
            base.Save( _hd );
            if ( _hd is SinglePhaseHighCounterHeader )
            {
                SinglePhaseHighCounterHeader hd = ( SinglePhaseHighCounterHeader )_hd;
                // Direction and Negative must be non-null here.
                hd.dwDirection = ( int )Direction.E;
                hd.dwNegative = ( int )Negative.E;
            }
        }

        // 読込
        public override void Load( IValSystem vs )
        {
            base.Load( vs );
            // Reads this counter's FSD600 entry, selected by id, as a 16-bit word.
            uint param = vs.Read<ushort>( vs["FSD600"] , id );
            // The direction is kept in the low two bits of this counter's FSD600 word.
            Direction = ( SinglePhaseHighCounterDirection )DirectionList.FirstOrDefault( _dir => ( uint )_dir.E == ( param & 0x0003 ) );
            // Negative is read only for double-output counters; other types keep their current
            // value. Shift binds tighter than &, so this reads bits 2-3, (param >> 2) & 3.
            if ( E == Enum_HighCounter.SinglePhaseDoubleOutput )
            { Negative = ( SinglePhaseHighCounterDirection )DirectionList.FirstOrDefault( _dir => ( uint )_dir.E == ( param >> 2 & 0x0003 ) ); }
        }

        // 保存
        public override void Save( IValSystem vs )
        {
            base.Save( vs );
            // Bit 4 holds EnableCycle and bits 0-1 hold Direction. Bits 2-3 hold Negative only for
            // double-output counters and stay zero for the other types. Example: EnableCycle true,
            // a Direction whose E is 2 and a Negative whose E is 1 on id 8 give 0x10 | 0x02 | 0x04
            // = 0x16.
            uint param = 0x0000;
            param |= ( uint )( ( EnableCycle ? 1 : 0 ) << 4 );
            param |= ( uint )Direction.E;
            if ( E == Enum_HighCounter.SinglePhaseDoubleOutput )
            { param |= ( uint )Negative.E << 2; }
            vs.Write<ushort>( vs["FSD600"] , ( ushort )param , id );
        }

        // 新しいヘッダを返す
        public override LocatedFileHeader AllocFileHeader() { return FileFormat.AllocHeader( FileHeaderTypes.SinglePhaseHighCounter ); }

        // フィールド
        private SinglePhaseHighCounterDirection direction;
        private SinglePhaseHighCounterDirection negative;
        /// <summary>
        /// Built once from every enum value, in value order, with one wrapper each. All counters
        /// share these instances, and DirectionList returns them in a fresh list on each call.
        /// </summary>
        public static readonly List<SinglePhaseHighCounterDirection> _G_DirectionList = Enum.GetValues( typeof( Enum_SinglePhaseHighCounterDirection ) ).Cast<Enum_SinglePhaseHighCounterDirection>().Select( e => new SinglePhaseHighCounterDirection( e ) ).ToList();
    }
}
