/*
 * A rectangle stored as its left, top, width and height. It tests whether a point lies within it,
 * with every edge counted as inside, and grows to cover a point or another rectangle. Each grow
 * reports whether any edge moved, and it can be converted to a WPF Rect.
 */
using System;
using System.Linq;

using System.Windows;

namespace Draverio.Common.UI.Tendencies
{
	/// <summary>表示傾向を表示するためのウィンドウの長方形領域を定義する構造体です。</summary>
	public struct MTendencyRectangle
	{
		/// <summary>
		/// 初期化します。
		/// </summary>
		/// <param name="_x">領域の左端の位置を表すX座標</param>
		/// <param name="_y">領域の上端の位置を表すY座標</param>
		public MTendencyRectangle(double _x, double _y)
		{
			X = _x;
			Y = _y;
			// Zero size makes a rectangle that covers only its corner point; the Append methods
			// can then grow it.
			W = H = 0.0;
		}
		/// <summary>
		/// 初期化します。
		/// </summary>
		/// <param name="_x">領域の左端の位置を表すX座標</param>
		/// <param name="_y">領域の上端の位置を表すY座標</param>
		/// <param name="_w">領域の幅</param>
		/// <param name="_h">領域の高さ</param>
		public MTendencyRectangle(double _x, double _y, double _w, double _h)
		{
			X = _x;
			Y = _y;
			W = _w;
			H = _h;
		}
		/// <summary>領域の左端の位置を表すX座標を取得/設定します。</summary>
		public double X;
		/// <summary>領域の上端の位置を表すY座標を取得/設定します。</summary>
		public double Y;
		/// <summary>領域の幅を取得/設定します。</summary>
		public double W;
		/// <summary>領域の高さを取得/設定します。</summary>
		public double H;
		/// <summary>指定したX座標の位置が領域のX軸上に存在するか調べます。</summary>
		public bool InsideX(double lx)
		{
			if (lx < X) return false;
			// The right edge is inclusive: lx = X + W counts as inside.
			if (lx > X + W) return false;
			return true;
		}
		/// <summary>指定したY座標の位置が領域のY軸上に存在するか調べます。</summary>
		public bool InsideY(double ly)
		{
			if (ly < Y) return false;
			if (ly > Y + H) return false;
			return true;
		}
		/// <summary>指定した座標の位置が領域上に存在するか調べます。</summary>
		public bool Inside(double lx, double ly)
		{
			if (!InsideX(lx)) return false;
			if (!InsideY(ly)) return false;
			return true;
		}
		/// <summary>指定した座標を含む領域にサイズを変更します。</summary>
		public bool Append(double lx, double ly)
		{
			// Both far edges are computed, each edge is widened to include the point, and width
			// and height are then recomputed. Example: X=0, W=10, Y=0, H=5, appending (12,-3)
			// gives X=0, W=12, Y=-3, H=8 and returns true. A point already inside changes nothing
			// and returns false.
			double AX = X;
			double BX = X + W;
			double AY = Y;
			double BY = Y + H;
			double XX = AX;
			double YX = BX;
			double XY = AY;
			double YY = BY;
			XX = Math.Min(XX, lx);
			YX = Math.Max(YX, lx);
			XY = Math.Min(XY, ly);
			YY = Math.Max(YY, ly);
			X = XX;
			W = YX - XX;
			Y = XY;
			H = YY - XY;
			if (XX != AX) return true;
			if (YX != BX) return true;
			if (XY != AY) return true;
			if (YY != BY) return true;
			return false;
		}
		/// <summary>指定した領域を含む領域にサイズを変更します。</summary>
		public bool Append(MTendencyRectangle that)
		{
			double AX = X;
			double BX = X + W;
			double AY = Y;
			double BY = Y + H;
			double XX = AX;
			double YX = BX;
			double XY = AY;
			double YY = BY;
			// Each edge is widened to reach the other rectangle's matching edge, using its far
			// edges X+W and Y+H; the method returns true only if an edge moved.
			XX = Math.Min(XX, that.X);
			YX = Math.Max(YX, that.X + that.W);
			XY = Math.Min(XY, that.Y);
			YY = Math.Max(YY, that.Y + that.H);
			X = XX;
			W = YX - XX;
			Y = XY;
			H = YY - XY;
			if (XX != AX) return true;
			if (YX != BX) return true;
			if (XY != AY) return true;
			if (YY != BY) return true;
			return false;
		}
		/// <summary>System.Windows.Rectオブジェクトに変換します。</summary>
		public System.Windows.Rect ToRect()
		{
			// Negative width or height is clamped to zero because Rect does not accept negative
			// sizes.
			return new Rect() { X = X, Y = Y, Width = Math.Max(0.0, W), Height = Math.Max(0.0, H) };
		}
	}
}
