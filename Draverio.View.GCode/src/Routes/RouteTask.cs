/*
 * Holds an immutable pairing of a route task kind with an untyped payload object.
 */
namespace Draverio.View.GCode.Routes
{
	public struct RouteTask
	{
		private Enum_RouteTask e;
		private object data;

		public RouteTask(Enum_RouteTask _e, object _data)
		{
			e = _e;
			data = _data;
		}

		public Enum_RouteTask E => e;
		public object Data => data;
	}
}
