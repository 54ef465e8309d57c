/*
 * Holds four values captured together by one constructor call (a scan item, a stack hit-test
 * report, a value and a rectangle) and exposes them through read-only getters with no setters.
 */
using System.Windows;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.UI.VirStacks;

namespace Draverio.View.Programs.Ladders.Comments
{
	public class LadCommentHit
	{
		private ILadScanItem scanitem;
		private MVirStackHitTestReport hittest;
		private ILadVal val;
		private Rect rect;

		public LadCommentHit(ILadScanItem _scanitem, MVirStackHitTestReport _hittest, ILadVal _val, Rect _rect)
		{
			scanitem = _scanitem;
			hittest = _hittest;
			val = _val;
			rect = _rect;
		}

		public ILadScanItem ScanItem { get { return scanitem; } }

		public MVirStackHitTestReport HitTest { get { return hittest; } }

		public ILadVal Val { get { return val; } }

		public Rect Rect { get { return rect; } }
	}
}
