/*
 * Formats horizontal axis labels of the PLSR trend box as whole numbers using Math.Round.
 * Midpoints round to even, so 12.6 shows as 13 and 2.5 shows as 2.
 */
using System;

namespace Draverio.Core.Programs.Ladders.LadExs.PLSRs
{
	public class PLSRTendencyHorizontalFormatProvider : Common.UI.IMTendencyBoxFormatProvider
	{
		private PLSRParamsView parent;
		public PLSRTendencyHorizontalFormatProvider(PLSRParamsView _parent)
		{
			this.parent = _parent;
		}
		public PLSRParamsView Parent
		{
			get { return parent; }
		}
		public string GetFormat(double value)
		{
			return Math.Round(value).ToString();
		}
	}
}
