/*
 * Tracks a mouse-driven text selection that starts at a caret point and may cover several
 * flow-document pages. The caller drives it with StartSelecting, then repeated UpdateSelecting
 * calls, then EndSelecting. Each update orders the caret point and the current point into start
 * and end and converts them to raw-text offsets. It then invalidates only the pages whose
 * highlighting may have changed.
 */
using System;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Documents;
using Draverio.MarkDown.View;
using Math = System.Math;

namespace Draverio.MarkDown.View.Booster
{
	/// <summary>
	/// ページエディタ上のテキスト選択範囲を管理する
	/// </summary>
	public class MDVTextSelection
	{
		/// <summary>
		/// -1 means no selection.
		/// </summary>
		private int startindex = -1;
		private int endindex = -1;
		
		private MDVElementPointer caretpointer;
		private MDVElementPointer startpointer;
		private MDVElementPointer endpointer;
		private MDVFlowDocumentPage caretpage;
		private MDVFlowDocumentPage startpage;
		private MDVFlowDocumentPage endpage;
		private bool isselecting;
		private bool isselectingabovecaret;
		private bool isselectingbelowcaret;

		public int StartIndex { get { return startindex; } }
		public int EndIndex { get { return endindex; } }
		public MDVElementPointer CaretPointer { get { return caretpointer; } }
		public MDVElementPointer StartPointer { get { return startpointer; } }
		public MDVElementPointer EndPointer { get { return endpointer; } }
		public MDVFlowDocumentPage CaretPage { get { return caretpage; } }
		public MDVFlowDocumentPage StartPage { get { return startpage; } }
		public MDVFlowDocumentPage EndPage { get { return endpage; } }
		public bool IsSelecting { get { return isselecting; } }
		public bool IsSelectingAboveCaret { get { return isselectingabovecaret; } }
		public bool IsSelectingBelowCaret { get { return isselectingbelowcaret; } }
		
		/// <summary>
		/// テキスト選択を開始する
		/// </summary>
		/// <param name="page"></param>
		/// <param name="tp"></param>
		public void StartSelecting(MDVFlowDocumentPage page, MDVElementPointer tp)
		{
			// The previous range's pages are saved before the reset so that their highlight can be
			// repainted away.
			var ssp = startpage;
			var sep = endpage;
			caretpage = page;
			caretpointer = tp;
			startpage = null;
			startpointer = new MDVElementPointer();
			startindex = -1;
			endpage = null;
			endpointer = new MDVElementPointer();
			endindex = -1;
			isselecting = true;
			isselectingabovecaret = false;
			isselectingbelowcaret = false;
			
			if (ssp != null && sep != null)
				RedrawPages(ssp.index, sep.index);
		}

		/// <summary>
		/// テキスト選択を終了する
		/// </summary>
		public void EndSelecting()
		{
			isselecting = false;
		}

		/// <summary>
		/// テキスト選択を更新する
		/// </summary>
		/// <param name="page"></param>
		/// <param name="tp"></param>
		public void UpdateSelecting(MDVFlowDocumentPage page, MDVElementPointer tp)
		{
			var ssp_ = startpage?.index ?? -1;
			var sep_ = endpage?.index ?? -1;
			var isa_ = isselectingabovecaret;
			var isb_ = isselectingbelowcaret;

			// A point at or after the caret makes the caret the start, so the selection extends
			// below the caret. Otherwise it extends above.
			if (caretpointer.CompareTo(tp) <= 0)
			{
				startpage = caretpage;
				startpointer = caretpointer;
				endpage = page;
				endpointer = tp;
				isselectingabovecaret = false;
				isselectingbelowcaret = true;
			}
			else
			{
				startpage = page;
				startpointer = tp;
				endpage = caretpage;
				endpointer = caretpointer;
				isselectingabovecaret = true;
				isselectingbelowcaret = false;
			}
			startindex = GetRawTextIndex(startpointer);
			endindex = GetRawTextIndex(endpointer);
			// The end pointer sits after the last selected character in both directions, so the end
			// index is stepped back by one to make it inclusive.
			endindex--;
			
			var ssp = startpage?.index ?? -1;
			var sep = endpage?.index ?? -1;
			var isa = isselectingabovecaret;
			var isb = isselectingbelowcaret;
			// Example: the caret is on page 2, the previous end was page 4 and the new end is page
			// 6, both below the caret. Only pages 4 to 6 are redrawn.
			if (isa_ == false && isb_ == false)
			{
				// キャレット位置線上から引っ張って変更したとき
				RedrawPages(ssp, sep);
			}
			else if (isa_ && isa)
			{
				// キャレット位置の上方の行で引っ張りなおしたとき
				var sr0 = Math.Min(ssp_, ssp);
				var sr1 = Math.Max(ssp_, ssp);
				RedrawPages(sr0, sr1);
			}
			else if (isb_ && isb)
			{
				// キャレット位置の下方の行で引っ張りなおしたとき
				var sr0 = Math.Min(sep_, sep);
				var sr1 = Math.Max(sep_, sep);
				RedrawPages(sr0, sr1);
			}
			else
			{
				// キャレット位置をまたいで選択方向を反転させたとき
				var sr0 = Math.Min(Math.Min(ssp_, sep_), Math.Min(ssp, sep));
				var sr1 = Math.Max(Math.Max(ssp_, sep_), Math.Max(ssp, sep));
				RedrawPages(sr0, sr1);
			}
		}

		/// <summary>
		/// ページ範囲を指定してページを再描画する
		/// </summary>
		/// <param name="start_pid"></param>
		/// <param name="end_pid"></param>
		protected void RedrawPages(int start_pid, int end_pid)
		{
			// Any of the known pages serves only to find the canvas holding all pages, whose
			// children are indexed by page index.
			var page = startpage ?? endpage ?? caretpage;
			if ((page?.Parent as Canvas) is Canvas parent)
				for (var i = start_pid; i <= end_pid; i++)
				{
					// A -1 index from a missing page is clamped to 0, and indices past the last
					// child stop the loop.
					if (i < 0)
						i = 0;
					if (i >= parent.Children.Count)
						break;
					(parent.Children[i] as MDVFlowDocumentPage)?.InvalidateVisual();
				}
		}

		/// <summary>
		/// 指定位置の元となるテキストのインデックスを取得する
		/// </summary>
		/// <param name="tp"></param>
		/// <returns></returns>
		protected int GetRawTextIndex(MDVElementPointer tp)
		{
			// The raw offset is the inline's raw-text start plus the pointer's position within it.
			// For example, 120 + 5 gives 125. A missing raw text or a negative start yields -1.
			if (tp.Element?.Inline?.RawText == null)
				return -1;
			if (tp.Element.Inline.RawTextIndex < 0)
				return -1;
			return tp.Element.Inline.RawTextIndex + tp.Index;
		}

		/// <summary>
		/// テキスト行の変更方法
		/// </summary>
		public enum TextLineChangeStrategy
		{
			Default = 0,
			LeftPointerOpenned = 1,
			RightPointerOpenned = 2,
		}
	}
}
