#define TRACE

using System.Text;
using System.Diagnostics;

namespace Draverio.Common.Files
{
	/// <summary>
	/// Backspaceを文字列に含めるためのエンコード処理
	/// </summary>
	public class AcceptBackspaceEncoding : ASCIIEncoding
	{
		/// <summary>
		/// デコーダ取得
		/// </summary>
		/// <returns>デコーダ</returns>
		public override Decoder GetDecoder()
		{
			// Each call wraps a fresh ASCII decoder, so decoder state is never shared between
			// callers.
			return new AcceptBackspaceDecoder( base.GetDecoder() );
		}
	}

	/// <summary>
	/// Backspaceを文字列に含めるためのエンコード処理
	/// </summary>
	public class AcceptBackspaceDecoder : Decoder
	{
		private Decoder origin;

		public AcceptBackspaceDecoder( Decoder _origin )
		{
			this.origin = _origin;
		}

		/// <summary>
		/// バイト数からデコードで使用される文字数を算出する。
		/// </summary>
		/// <param name="bytes">読み取り元バイト配列</param>
		/// <param name="index">開始位置</param>
		/// <param name="count">読み取り元バイト数</param>
		/// <returns>デコードで使用される文字数</returns>
		public override int GetCharCount( byte[] bytes, int index, int count )
		{
			// The count comes unchanged from the wrapped decoder. Only the logging is added.
			var charcount = this.origin.GetCharCount( bytes, index, count );
			Trace.WriteLine( "AcceptBackspaceDecoder.GetCharCount=" + charcount );
			return charcount;
		}

		/// <summary>
		/// バイト配列からデコードで使用される文字数を算出する。
		/// </summary>
		/// <param name="bytes">読み取り元バイト配列</param>
		/// <param name="byteIndex">バイト配列読み取り開始位置</param>
		/// <param name="byteCount">バイト数</param>
		/// <param name="chars">書き込み先文字配列</param>
		/// <param name="charIndex">文字配列書き込み開始位置</param>
		/// <returns>デコードで使用される文字数</returns>
		public override int GetChars( byte[] bytes, int byteIndex, int byteCount, char[] chars, int charIndex )
		{
			var result = this.origin.GetChars( bytes, byteIndex, byteCount, chars, charIndex );
			var b = new StringBuilder();
			// Only the chars written by this call are logged, from charIndex up to charIndex +
			// result, not the whole buffer.
			for ( var c = charIndex; c < charIndex + result; c++ ) b.Append( chars[c] );
			Trace.WriteLine( "AcceptBackspaceDecoder.GetChars:result=" + result.ToString() + ",text=" + b );
			return result;
		}
	}
}
