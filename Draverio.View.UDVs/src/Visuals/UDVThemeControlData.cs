/*
 * Holds a control value over time as a chain of straight segments. Curves are set up first, then
 * BuildFromCurves samples each one into Accuracy segments in list order and raises Updated.
 * GetValue reads the chain by binary search, interpolating inside a segment and holding the
 * nearest end value outside. The explicit ICSVCore members expose the same chain as a read-only
 * two-column table of time and value, and after direct edits to Lines, IvUpdated tells listeners
 * to refresh.
 */
namespace Draverio.View.UDVs.Visuals
{
	using Draverio.Common;
	using Draverio.Common.Files.CSVs;
	using Draverio.Common.UDVs.Objects;
	using System;
	using System.Collections.Generic;
	using System.Linq;

	/// <summary>
	/// UDV主题专用控制数据。
	/// </summary>
	public class UDVThemeControlData : IUDVThemeControlData, ICSVCore
	{
		/// <summary>
		/// 用户指定枚举。
		/// </summary>
		Enum_UDVThemeControlData e;

		int ICSVCore.Width => 2;

		/// <summary>
		/// There is one row per segment start plus a final row for the end of the last segment;
		/// with no lines this is 1, and that row reads empty.
		/// </summary>
		int ICSVCore.Height => lines.Count() + 1;

		string ICSVCore.this[int x, int y]
		{
			get
			{
				if (y < 0) { return string.Empty; }
				if (y > lines.Count()) { return string.Empty; }
				// Row Count is the extra last row holding the last segment's EndTime and EndValue.
				// For segments 0 to 1 (values 0 to 5) and 1 to 2 (values 5 to 3), the rows read
				// 0,0 then 1,5 then 2,3.
				if (y == lines.Count())
				{
					if (lines.Count() <= 0) { return string.Empty; }
					Line l = lines.LastOrDefault();
					if (x == 0) { return l.EndTime + ""; }
					if (x == 1) { return l.EndValue + ""; }
				}
				Line a = lines[y];
				if (x == 0) { return a.StartTime + ""; }
				if (x == 1) { return a.StartValue + ""; }
				return string.Empty;
			}
			// Writes are ignored, so the table cannot change the lines.
			set
			{
			}
		}

		/// <summary>
		/// 最后一次导出此信息时的文件名，用于记录。
		/// </summary>
		private string lastexportfilename;

		/// <summary>
		/// 用户指定枚举。
		/// </summary>
		public Enum_UDVThemeControlData E { get => e; }

		/// <summary>
		/// 用于展示的控件名字。
		/// </summary>
		public string Name { get => ((object)App.LS["UDV.RouteSimulator.Theme.ControlData." + e.ToString()])?.ToString(); }

		/// <summary>
		/// 线条集合。从这里集合中拿出的内容不应直接使用。
		/// </summary>
		public List<Line> Lines { get => lines; }

		/// <summary>
		/// 曲线集合。依次以此集合内的曲线描述来构建出线条集合。
		/// </summary>
		public List<UDVCurveExpression> Curves { get => curves; }

		/// <summary>
		/// 最后一次导出此信息时的文件名，用于记录。
		/// </summary>
		public string LastExportFilename { get => lastexportfilename; set => lastexportfilename = value; }

		/// <summary>
		/// 线条集合。
		/// </summary>
		private List<Line> lines = new List<Line>();

		/// <summary>
		/// 曲线集合。
		/// </summary>
		private List<UDVCurveExpression> curves = new List<UDVCurveExpression>();

		/// <summary>
		/// UDV主题专用控制数据。
		/// </summary>
		/// <param name="_e">用户指定当前数据绑定的控件枚举。</param>
        public UDVThemeControlData(Enum_UDVThemeControlData _e)
        {
			e = _e;
        }

		/// <summary>
		/// 通过已经设置和编辑好的曲线内容来重建直线数据。
		/// </summary>
        public void BuildFromCurves()
        {
			lines.Clear();
			// Curves are appended in list order without sorting, and GetValue's search relies on
			// segments rising in time, so the curves have to be listed in time order without
			// overlap.
			foreach (var c in curves)
			{
				double st = c.StartTime;
				double sv = c.GetY(st);
				// Each curve gives Accuracy segments, each starting where the previous one ended.
				// StartTime 0, EndTime 2 and Accuracy 4 give 0 to 0.5, 0.5 to 1, 1 to 1.5 and 1.5
				// to 2, and an Accuracy of 0 or less adds nothing.
				for (int a = 1; a <= c.Accuracy; a++)
				{
					// Each end time is computed from the index rather than by adding a step
					// repeatedly, so rounding does not build up along the curve.
					double et = c.StartTime + a * (c.EndTime - c.StartTime) / c.Accuracy;
					double ev = c.GetY(et);
					lines.Add(new Line(st, et, sv, ev));
					st = et;
					sv = ev;
				}
			}
			Updated?.Invoke(this, new EventArgs());
        }

		/// <summary>
		/// 用于获取当前数据对应的事件开始的时间。
		/// </summary>
		/// <returns>给出秒数。</returns>
		public double GetStartTime()
            => lines.Count() == 0 ? 0 : lines[0].StartTime;

		/// <summary>
		/// 用于获取当前数据对应的事件结束的时间。
		/// </summary>
		/// <returns>给出秒数。</returns>
		public double GetEndTime()
			=> lines.Count() == 0 ? 0 : lines[lines.Count() - 1].EndTime;

		/// <summary>
		/// 用于根据给出的时间点获取当前数据所描述的值。
		/// 此函数用于运行过程中的数据抽样取值。
		/// </summary>
		/// <param name="time">时间，采样的参数。</param>
		/// <returns>数值。</returns>
		public double GetValue(double time)
		{
			{
				// With no lines, every time reads 0.
				if (lines.Count() == 0)
				{
					return 0;
				}
			}

			int left;
			int right;
			int middle;

			left = 0;
			right = lines.Count() - 1;
			// The loop narrows left and right until they are equal or adjacent, returning early
			// when the middle segment holds the time. Setting right to middle - 1 cannot pass
			// left, because the loop only runs while right is at least left + 2.
			while (left + 1 < right)
			{
				middle = (left + right) >> 1;
				var line = lines[middle];
				var v1 = line.GetValue(time);
				if (v1.HasValue)
				{
					return v1.Value;
				}
				if (time < line.StartTime)
				{
					right = middle - 1;
				}
				else
				{
					left = middle;
				}
			}

			double? v;

			var rline = lines[right];

			// Past the end of the right segment, including after the last one, the value holds at
			// its EndValue.
			if (time > rline.EndTime)
			{
				return rline.EndValue;
			}

			v = rline.GetValue(time);
			if (v.HasValue)
			{
				return v.Value;
			}

			var lline = lines[left];

			// Before the left segment, including before the first one, the value holds at its
			// StartValue.
			if (time < lline.StartTime)
			{
				return lline.StartValue;
			}
			v = lline.GetValue(time);
			if (v.HasValue)
			{
				return v.Value;
			}
			// Between the left segment's end and the next start, the left EndValue is held. For
			// one line from time 0 to 2 with values 0 to 4, time 3 gives 4, time -1 gives 0 and
			// time 1 gives 2.
			return lline.EndValue;
		}

		/// <summary>
		/// 用于绘制线条中线条持有量发生改变的事件。
		/// </summary>
		public event EventHandler Updated;

		/// <summary>
		/// 触发内容改变事件。
		/// </summary>
		public void IvUpdated()
		{
			// Besides this method, only BuildFromCurves raises Updated, so callers that edit Lines
			// directly call this.
			Updated?.Invoke(this, new EventArgs());
		}

		/// <summary>
		/// 用于获取当前数据中拥有的线条数量。
		/// </summary>
		/// <returns>当前数据中拥有的线条数量。</returns>
		public int GetLinesCount() => lines.Count();

		/// <summary>
		/// 用于获取当前数据中指定编号的线条所包含的数据。
		/// </summary>
		/// <param name="id">线条编号，从0开始。</param>
		/// <param name="x0">线条参数数据</param>
		/// <param name="x1">线条参数数据</param>
		/// <param name="y0">线条参数数据</param>
		/// <param name="y1">线条参数数据</param>
		/// <returns>查询是否成功。</returns>
		public bool GetLine(int id, out double x0, out double x1, out double y0, out double y1)
        {
			// The outputs are zeroed first, so a failed lookup leaves them at 0.
			x0 = x1 = y0 = y1 = 0;
			if (id < 0) { return false; }
			if (id >= lines.Count()) { return false; }
			Line l = lines[id];
			x0 = l.StartTime;
			x1 = l.EndTime;
			y0 = l.StartValue;
			y1 = l.EndValue;
			return true;
		}

		/// <summary>
		/// 线条集合数据类型，描述单条线条的实际含义。
		/// </summary>
		public class Line
		{
			private double starttime;
			private double endtime;
			private double startvalue;
			private double endvalue;

			/// <summary>
			/// 线条集合数据类型。
			/// </summary>
			/// <param name="_starttime">线段开始时间。</param>
			/// <param name="_endtime">线段结束时间。</param>
			/// <param name="_startvalue">线段起始值。</param>
			/// <param name="_endvalue">线段结束后到下一条线段起始前的值。</param>
			public Line(double _starttime, double _endtime, double _startvalue, double _endvalue)
			{
				starttime = _starttime;
				endtime = _endtime;
				startvalue = _startvalue;
				endvalue = _endvalue;
			}
			/// <summary>
			/// 线段开始时间。
			/// </summary>
			public double StartTime { get => starttime; set => starttime = value; }
			/// <summary>
			/// 线段结束时间。
			/// </summary>
			public double EndTime { get => endtime; set => endtime = value; }
			/// <summary>
			/// 线段起始值。
			/// </summary>
			public double StartValue { get => startvalue; set => startvalue = value; }
			/// <summary>
			/// 线段结束后到下一条线段起始前的值。
			/// </summary>
			public double EndValue { get => endvalue; set => endvalue = value; }

			/// <summary>
			/// 如果给出时间在当前线段的包含范围内，则获取当前线段对应的值。
			/// </summary>
			/// <param name="time">时间。</param>
			/// <returns>对应值。不满足时返回 null 。</returns>
			public double? GetValue(double time)
			{
				if (time < starttime) { return null; }
				if (time > endtime) { return null; }
				// A zero-length segment returns its end value instead of dividing by zero.
				if (starttime == endtime) { return endvalue; }
				// This is linear interpolation with both ends inclusive: a segment from time 0 to
				// 2 with values 10 to 20 gives 12.5 at time 0.5.
				return startvalue + (endvalue - startvalue) * (time - starttime) / (endtime - starttime);
			}
		}
	}
}
