using System;
using System.ComponentModel;


namespace Draverio.Common.Simulate.Breakpoints
{
	/// <summary>
	/// A breakpoint on a ladder unit. IsHit ignores SkipCount, and SkipCount sets how many hits are
	/// let through.
	/// </summary>
	public interface ISimulateBreakpoint : INotifyPropertyChanged
	{
		/// <summary>
		/// 位置を取得します。
		/// </summary>
		Programs.Ladders.ILadUnit Unit
		{
			get;
		}


		/// <summary>
		/// ID.BPID を取得します。
		/// </summary>
		int BPID
		{
			get;
		}


		/// <summary>
		/// アクティブフラグを取得または設定します。
		/// </summary>
		Boolean IsActive
		{
			get;
			set;
		}


		/// <summary>
		/// SkipCount の値を考慮に入れずにヒットしたかのフラグを取得します。
		/// ブレイクポイントの表示で使います。
		/// </summary>
		Boolean IsHit
        {
			get;
        }


		/// <summary>
		/// ブレイク条件を取得または設定します。
		/// </summary>
		IBreakpointCondition Cond
		{
			get;
			set;
		}


		/// <summary>
		/// 「ブレイクポイント条件ウィンドウ」で最終的に表示するリストを返します。
		/// </summary>
		System.Collections.Generic.IList<IBreakpointCondition> CondList
		{
			get;
		}


		/// <summary>
		/// ヒットした後、通過を許可する回数を取得または設定します。
		/// </summary>
		int SkipCount
		{
			get;
			set;
		}
	}
}
