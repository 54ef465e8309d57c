/*
 * Two IGLData<T> element stores. GLData keeps its elements in its own array, whose capacity stays
 * a power of two and is resized whenever Count changes. GLCombinedDataPart is a window into a
 * GLCombinedData<T> parent: it shifts indexes by its DataOffset and passes fill and copy calls
 * through to the parent. Resizing a part goes through the parent's Move. Changing a part's offset
 * or Source updates the start indexes of a GLPoints source that uses the part.
 */
using System;

namespace Draverio.GL
{
    /// <summary>
    /// GL頂点バッファ.<para/>
    /// 単一のデータを保存する。
    /// </summary>
    public class GLData<T> : IGLData<T>
    {
        /// <summary>
        /// Capacity starts at 4, and _SetCount only doubles or halves it, so it is always a power
        /// of two.
        /// </summary>
        private T[]         data    = new T[4];

        private int         count   = 0;

        /// <summary>
        /// データ.
        /// </summary>
        public T[] Data             { get { return data; } }

        /// <summary>
        /// 頂点データの数.
        /// </summary>
        public int  Count
        {
            get { return count; }
            set { _SetCount( value ); }
        }

        /// <summary>
        /// 頂点データ.
        /// </summary>
        /// <param name="id"></param>
        public T    this[ int id ]
        {
            get {
                // The bounds check uses the array capacity, not count. Slots past Count but inside
                // the capacity can still be read and written. Reads out of range return
                // default(T), and writes out of range are ignored.
                if ( id < 0 || id >= data.Length ) return default( T );
                return data[ id ];
            }
            set {
                if ( id >= 0 && id < data.Length ) data[ id ] = value;
            }
        }
        
        /// <summary>
        /// Doubles capacity until it holds count, then halves it while half still fits, stopping at
        /// 1. For example, with capacity 4 and a count of 9, it grows 4 to 8 to 16. With capacity
        /// 16 and a count of 2, it shrinks to 8, then 4, then 2. Shrinking keeps only the leading
        /// elements that fit.
        /// </summary>
        protected virtual void _SetCount( int value )
        {
            int     n   = data.Length;
            count = value;

            // 拡張
            for ( ; n < count; n *= 2 ) ;

            // 縮小
            for ( ; n > 1 && n / 2 >= count; n /= 2 ) ;

            // 容量に変化があったら配列を作り直す
            if ( n != data.Length ) {
                T[] d   = new T[ n ];
                Array.Copy( data, d, Math.Min( n, data.Length ) );

                data    = d;
            }
        }

        public void Fill( T _value, int _start, int _count )
        {
            // Count grows to cover the filled range but is never reduced here.
            Count   = Math.Max( Count, _start + _count );
            
            for ( int i = _start; i < _start + _count; i++ ) data[ i ]  = _value;
        }

        public void CopySelf( int s0, int sn, int t0 )
        {
            Count   = Math.Max( Count, t0 + sn );
            
            // The copy direction handles overlapping ranges. When the target comes first, it
            // copies forward; otherwise it copies backward, so no source element is overwritten
            // before it is read. Equal offsets copy nothing.
            if ( t0 < s0 ) {
                for ( int i = 0; i < sn; i++ )    data[ t0 + i ]    = data[ s0 + i ];
                return;
            }
            if ( t0 > s0 ) {
                for ( int i = sn - 1; i >= 0; i-- )   data[ t0 + i ]    = data[ s0 + i ];
            }
        }

        /// <summary>
        /// Writes from index 0 of this buffer.
        /// </summary>
        public void CopyFrom( IGLData<T> that, int _start, int _count )
        {
            CopyFrom( 0, that, _start, _count );
        }

        public void CopyFrom( int _herestart, IGLData<T> that, int _start, int _count )
        {
            Count   = Math.Max( Count, _herestart + _count );

            // Reads through the other buffer's indexer, so what an out-of-range source index gives
            // depends on that buffer.
            for ( int i = 0; i < _count; i++ ) data[ _herestart + i ]   = that[ _start + i ];
        }
    }

    /// <summary>
    /// GL頂点バッファ.<para/>
    /// 一部分
    /// </summary>
    public class GLCombinedDataPart<T> : IGLData<T>, IDisposable
    {
        /// <summary>
        /// Dispose sets this to null, so indexing or forwarding after Dispose dereferences null.
        /// </summary>
        private GLCombinedData<T>      parent;
        
        private int             dataoffset  = 0;

        private int             count       = 0;
        
        private object          source      = null;

        /// <summary>
        /// コンストラクタ.
        /// </summary>
        /// <param name="_parent"></param>
        /// <param name="_dataoffset"></param>
        /// <param name="_count"></param>
        public GLCombinedDataPart( GLCombinedData<T> _parent, int _dataoffset, int _count )
        {
            parent      = _parent;
            dataoffset  = _dataoffset;
            count       = _count;
        }

        public void Dispose()
        {
            parent      = null;
        }

        /// <summary>
        /// 元のバッファ.
        /// </summary>
        public GLCombinedData<T>  Parent  { get { return parent; } }

        /// <summary>
        /// データオフセット.
        /// </summary>
        public int      DataOffset
        {
            get { return dataoffset; }
            set { _SetDataOffset( value ); }
        }

        /// <summary>
        /// このバッファのサイズ.
        /// </summary>
        public int Count
        {
            get { return count; }
            set { _SetCount( value ); }
        }

        /// <summary>
        /// ソース.
        /// </summary>
        public object   Source
        {
            get { return source; }
            set { _SetSource( value ); }
        }

        public T    this[ int id ]
        {
            // The offset maps part indexes onto the parent; there is no check against this part's
            // count.
            get { return parent[ id + dataoffset ]; }
            set { parent[ id + dataoffset ] = value; }
        }

        public void Fill( T _value, int _start, int _count )
        {
            parent.Fill( _value, _start + dataoffset, _count );
        }

        public void CopySelf( int s0, int sn, int t0 )
        {
            parent.CopySelf( s0 + dataoffset, sn, t0 + dataoffset );
        }

        public void CopyFrom( IGLData<T> that, int _start, int _count )
        {
            // Writes through this part's indexer starting at 0, element by element, instead of
            // forwarding a single call to the parent.
            for ( int i = 0; i < _count; i++ ) this[ i ]  = that[ _start + i ];
        }

        public void CopyFrom( int _herestart, IGLData<T> that, int _start, int _count )
        {
            parent.CopyFrom( _herestart + dataoffset, that, _start, _count );
        }

        protected void _SetSource( object value )
        {
            source  = value;
            _CheckSource();
        }

        protected void _SetDataOffset( int value )
        {
            dataoffset  = value;
            _CheckSource();
        }

        protected void _SetCount( int value )
        {
            if ( count == value ) return;

            // Move receives the old and new sizes before count changes, so count still holds the
            // old size during the call.
            parent.Move( this, 1, count, value );

            count = value;
        }

        /// <summary>
        /// For each GLPoints buffer that is this part, the start index becomes the offset in
        /// elements: Dimension values per vertex or normal, 2 per texture coordinate. For example,
        /// an offset of 12 with Dimension 3 gives an IndexStart of 4.
        /// </summary>
        protected void  _CheckSource()
        {
            if ( source is Shapes.GLPoints ) {
                Shapes.GLPoints     p   = (Shapes.GLPoints)source;
                
                if ( (object)p.Data == this )   p.IndexStart       = DataOffset / p.Dimension;
                if ( (object)p.NormalData == this ) p.NormalIndexStart  = DataOffset / p.Dimension;
                if ( (object)p.TexData == this ) p.TexIndexStart     = DataOffset / 2;
            }
        }
    }
}
