/*
 * Formats vertical axis labels of the PLSR trend box. Values stay unrounded when there is no view
 * or the acceleration curve is visible; otherwise they are rounded to whole numbers, so 12.6 shows
 * as 13.
 */
using System;

namespace Draverio.Core.Programs.Ladders.LadExs.PLSRs
{
	public class PLSRTendencyVerticalFormatProvider : Common.UI.IMTendencyBoxFormatProvider
	{
		private PLSRParamsView parent;
		public PLSRTendencyVerticalFormatProvider(PLSRParamsView _parent)
		{
			this.parent = _parent;
		}
		public PLSRParamsView Parent
		{
			get { return parent; }
		}
		public string GetFormat(double value)
		{
			if (this.parent == null)
				return value.ToString();
			// The acceleration flag is checked on its own, so labels stay unrounded even when the
			// pulse or frequency curve is the one that sets the viewport.
			if (this.parent.IsAccelVisibled)
				return value.ToString();
			return Math.Round(value).ToString();
		}
	}
}
