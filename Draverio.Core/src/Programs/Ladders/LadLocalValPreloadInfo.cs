/*
 * Plain data holder that pairs a ladder key id with a local value's name and comment; its setters
 * store values without validation or notification.
 */
namespace Draverio.Core.Programs.Ladders
{
	public class LadLocalValPreloadInfo : Common.Programs.Ladders.ILadLocalValPreloadInfo
	{
		private int ladderkeyid;
		private string name;
		private string comment;

		public int LadderKeyId { get { return ladderkeyid; } set { ladderkeyid = value; } }
		public string Name { get { return name; } set { name = value; } }
		public string Comment { get { return comment; } set { comment = value; } }
	}
}
