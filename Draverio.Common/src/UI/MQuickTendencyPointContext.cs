/*
 * Carries the Y range produced by merging MQuickTendencyPoint values, and merges further with
 * points or other contexts. Each merge returns a new context, or null for other types. A newly
 * created instance holds 0 for both bounds, so a range started from one always includes 0.
 */
using Draverio.Common.Collection;
using Draverio.Common.Converters;
using Draverio.Extensions.Interfaces;
using Draverio.UDVs;
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Xaml;

namespace Draverio.Common.UI
{
	/// ---------------------------------------------------------------------------
	/// <summary>
	/// 包含上下文内容的对象,用于内部传输使用
	/// </summary>
	/// ---------------------------------------------------------------------------
	internal class MQuickTendencyPointContext : IContextValue
	{
		/// ---------------------------------------------------------------------------
		/// <summary>
		/// 合并上下文
		/// </summary>
		/// ---------------------------------------------------------------------------
		public IContextValue Combine(IContextValue _that)
		{
			// Extends the range to the point's Y, so 2..5 with Y -1 gives -1..5.
			if (_that is MQuickTendencyPoint)
			{
				MQuickTendencyPoint that = (MQuickTendencyPoint)_that;
				return new MQuickTendencyPointContext
				{
					ymin = Math.Min(this.ymin, that.Y),
					ymax = Math.Max(this.ymax, that.Y)
				};
			}

			// Union of two ranges: 2..5 with 4..9 gives 2..9.
			if (_that is MQuickTendencyPointContext)
			{
				MQuickTendencyPointContext that = (MQuickTendencyPointContext)_that;
				return new MQuickTendencyPointContext
				{
					ymin = Math.Min(this.ymin, that.ymin),
					ymax = Math.Max(this.ymax, that.ymax)
				};
			}

			// Unsupported types and null yield null.
			return null;
		}






		/// ---------------------------------------------------------------------------
		/// <summary>
		/// 最小Y坐标
		/// </summary>
		/// ---------------------------------------------------------------------------
		internal double ymin;

		/// ---------------------------------------------------------------------------
		/// <summary>
		/// 最大Y坐标
		/// </summary>
		/// ---------------------------------------------------------------------------
		internal double ymax;
	}
}
