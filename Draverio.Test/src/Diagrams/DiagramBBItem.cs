/*
 * Feeds a value path item a synthetic signal. RandomSins fills the list with randomized sine
 * terms. Each AddNewPoint call sums those terms at the milliseconds elapsed since the
 * grandparent's StartTime, stores the sum as the item's value and notifies that grandparent. With
 * no terms the sum is 0.
 */
using Draverio.Common.Programs.Values;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Draverio.Test.Diagrams
{
	public class DiagramBBItem
	{
		IValPathItem vpitem;
		List<FuncXY> fxys = new List<FuncXY>();
		public DiagramBBItem(IValPathItem _vpitem)
		{
			vpitem = _vpitem;
		}
		public void RandomSins(int num)
		{
			fxys.Clear();
			for (int i = 0; i < num; i++)
			{
				var t_item = new SinFuncXY();
				t_item.RandomAttributes();
				fxys.Add(t_item);
			}
		}
		public void AddNewPoint(DateTime now)
		{
			var t_vps = vpitem.Parent.Parent;
			var t_vp = vpitem.Store;
			var t_vi = t_vp.Parent;
			var t_dtx = (now - t_vps.StartTime).TotalMilliseconds;
			var t_sum = fxys.Sum(_fxy => _fxy.F(t_dtx));
			// Reflection sets BinaryTime only when the runtime type of the parent object has such
			// a property; otherwise this step is skipped silently.
			t_vi.GetType().GetProperty("BinaryTime")?.SetValue(t_vi, now);
			t_vp.Value = (float)t_sum;
			t_vps.NoticeChange(vpitem);
		}
		public abstract class FuncXY
		{
			public abstract double F(double x);
		}
		public class SinFuncXY : FuncXY
		{
			public double Period = 2 * Math.PI;
			public double Phase = 0;
			public double Amplify = 1;
			public double Offset = 0;
			static Random Rand = new Random();
			public void RandomAttributes()
			{
				Period = 2 * Math.PI *(0.5 + 1.5 * Rand.NextDouble());
				Phase = 2 * Math.PI * Rand.NextDouble();
				Amplify = 0.5 + 1.5 * Rand.NextDouble();
				Offset = 0;
			}
			public override double F(double x)
			{
				return Math.Sin(x * Period + Phase) * Amplify + Offset;
			}
		}
	}
}
