/*
 * Carries what one archive load produced: the curves and the timelines built over them, with both
 * lists created empty along with the object.
 */
using System.Collections.Generic;

namespace Draverio.Core.Programs.Values
{
	public class ValPath7zLoadResult
	{
		public List<ValPathItem> Items
		{
			get
			{
				return items;
			}
		}
		public List<ValPathTimeline> Timelines
		{
			get
			{
				return timelines;
			}
		}

		private List<ValPathItem> items = new List<ValPathItem>();
		private List<ValPathTimeline> timelines = new List<ValPathTimeline>();
	}
}
