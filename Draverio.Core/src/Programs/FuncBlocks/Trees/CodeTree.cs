/*
 * Keeps an incrementally updated syntax tree over a text buffer. Each node is one of three kinds:
 * a single recognised token (a format), a matched delimiter pair enclosing child nodes, or a plain
 * span. IvChange drives an edit in three steps. First, _Measure descends into the node the edit
 * falls inside, shifts later siblings lazily through Delta, flags damaged children and returns the
 * span to rescan. Next, IvChange tokenises that span with the culture's word trie. Last, _Arrange
 * swaps the damaged children for the new tokens and re-pairs openers and closers in
 * _ArrangeFromTempList. Child positions can lag until UpdateDelta applies pending deltas, so
 * Search and the arrange steps call it first.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Text;
namespace Draverio.Core.Programs.FuncBlocks.Trees
{
	using Draverio.Common;
	using Draverio.Common.Collection;
	using Draverio.Common.Programs.FuncBlocks.Trees;

	/// <summary>
	/// Search's binary search relies on children being ordered by Index and not overlapping. Count
	/// and the indexer treat a null children list as empty.
	/// </summary>
	public class CodeTree : ICodeTree, IQList<ICodeTree>, IDisposable
	{
		private CodeTreeCultureInfo cultureinfo;
		private CodeTree parent;
		private CodeTreeFormat format;
		private CodeTreePair pair;
		private List<CodeTree> children;
		/// <summary>
		/// Start position in the text. For a child it can be stale by the pending Deltas of itself
		/// and earlier siblings until the parent runs UpdateDelta.
		/// </summary>
		private int index;
		private int length;
		/// <summary>
		/// Pending shift for this node and every later sibling. UpdateDelta adds the running sum of
		/// sibling deltas to each Index, so a Delta of 3 on the second child moves the second,
		/// third and later children by 3.
		/// </summary>
		private int delta;
		/// <summary>
		/// Set when a child receives a nonzero Delta. UpdateDelta() returns at once while it is
		/// false.
		/// </summary>
		private bool hasdelta;
		/// <summary>
		/// Flags written by the parent's _Measure: None for untouched children, Measured for the
		/// child the edit lies inside, and LeftDestroy or RightDestroy for damaged ends. _Arrange
		/// treats any non-None child as one to rebuild or replace.
		/// </summary>
		private Enum_CodeTreeMeasure measurestatus;
		private Enum_CodeTreeArrange arrangestatus;
		/// <summary>
		/// ORs the HighMask of every pair that this node's tokens or delimiters, or any
		/// descendant's, list in Lefts. _ArrangeFromTempList tests it to decide whether a nested
		/// node must be flattened to reach a closer for a priority opener.
		/// </summary>
		private int highmask;

		/// <summary>
		/// Shared by every instance. It must be filled and then consumed by _ArrangeFromTempList
		/// before any other arrange step clears it. _Arrange fills it only after a recursive
		/// child._Arrange has returned.
		/// </summary>
		private static readonly List<CodeTree> TempList = new List<CodeTree>();
		
		/// <summary>
		/// Token node: its length is the token text's length, and its mask comes from the pairs the
		/// token can close.
		/// </summary>
		public CodeTree(CodeTree _parent, CodeTreeCultureInfo _cultureinfo, CodeTreeFormat _format, int _index)
		{
			parent = _parent;
			cultureinfo = _cultureinfo;
			format = _format;
			pair = null;
			index = _index;
			length = _format.Text.Length;
			_UpdateHighMask();
		}
		public CodeTree(CodeTree _parent, CodeTreeCultureInfo _cultureinfo, CodeTreePair _pair, int _index, int _length)
		{
			parent = _parent;
			cultureinfo = _cultureinfo;
			format = null;
			pair = _pair;
			index = _index;
			length = _length;
			_UpdateHighMask();
		}
		/// <summary>
		/// Plain span: only the text's length is kept, and HighMask stays 0 because _UpdateHighMask
		/// is not called.
		/// </summary>
		public CodeTree(CodeTree _parent, CodeTreeCultureInfo _cultureinfo, string _text, int _index)
		{
			parent = _parent;
			cultureinfo = _cultureinfo;
			format = null;
			pair = null;
			index = _index;
			length = _text.Length;
		}
		/// <summary>
		/// Wraps an existing run of nodes in a new pair node. Each moved child is reparented before
		/// the mask is gathered from them.
		/// </summary>
		protected CodeTree(CodeTree _parent, CodeTreeCultureInfo _cultureinfo, CodeTreePair _pair, int _index, int _length, List<CodeTree> _children)
		{
			parent = _parent;
			cultureinfo = _cultureinfo;
			format = null;
			pair = _pair;
			index = _index;
			length = _length;
			children = _children;
			foreach (var child in children)
			{
				child.Parent = this;
			}
			_UpdateHighMask();
		}
		/// <summary>
		/// Disposes descendants and drops every reference, leaving Count at 0. _Arrange clears a
		/// node's own children list before disposing it whenever those children must survive.
		/// </summary>
		public void Dispose()
		{
			children?.Dispose();
			children?.Clear();
			parent = null;
			cultureinfo = null;
			format = null;
			pair = null;
			children = null;
		}

		public override string ToString()
		{
			StringBuilder builder = new StringBuilder();
			// Prints as "(index,length,delta)", for example "(4,2,0)", followed by the token or
			// the pair.
			builder.Append(string.Format("({0},{1},{2})", index, length, delta));
			if (format != null)
			{
				builder.Append(format);
			}
			else if (pair != null)
			{
				builder.Append(pair);
			}
			return builder.ToString();
		}

		public void PrintForDebug(int level)
		{
			for (int i = 0; i < Count; i++)
			{
				this[i].PrintForDebug(level + 1);
			}
		}

		public CodeTreeCultureInfo CultureInfo
		{
			get { return cultureinfo; }
		}
		public CodeTree Parent
		{
			get { return parent; }
			set { _SetParent(value); }
		}
		ICodeTree ICodeTree.Parent
		{
			get { return Parent; }
			set { Parent = (CodeTree)value; }
		}
		public CodeTreeFormat Format
		{
			get { return format; }
			set { _SetFormat(value); }
		}
		ICodeTreeFormat ICodeTree.Format
		{
			get { return Format; }
			set { Format = (CodeTreeFormat)value; }
		}
		public CodeTreePair Pair
		{
			get { return pair; }
			set { _SetPair(value); }
		}
		ICodeTreePair ICodeTree.Pair
		{
			get { return Pair; }
			set { Pair = (CodeTreePair)value; }
		}
		public IList<CodeTree> Children
		{
			// A fresh empty array stands in for a null list, so callers can iterate without null
			// checks; adding to it fails because arrays are fixed-size.
			get { return children ?? (IList<CodeTree>)new CodeTree[]{}; }
		}
		public int Index
		{
			get { return index; }
			set { _SetIndex(value); }
		}
		public int Length
		{
			get { return length; }
			set { _SetLength(value); }
		}
		public int Left
		{
			get { return Index; }
		}
		public int Right
		{
			// Inclusive end: Index 5 and Length 3 give Right 7, and Length 0 gives Index - 1.
			get { return Index + Length - 1; }
		}
		public int Delta
		{
			get { return delta; }
			set { _SetDelta(value); }
		}
		public bool HasDelta
		{
			get { return hasdelta; }
			set { _SetHasDelta(value); }
		}
		public Enum_CodeTreeMeasure MeasureStatus
		{
			get { return measurestatus; }
		}
		public Enum_CodeTreeArrange ArrangeStatus
		{
			get { return arrangestatus; }
		}
		public int HighMask
		{
			get { return highmask; }
			set { highmask = value; }
		}
		public ICodeTree this[int id]
		{
			get
			{
				// Out-of-range ids yield null rather than throwing.
				if (id < 0 || id >= Count)
				{
					return null;
				}
				return children[id];
			}
		}
		public int Count
		{
			get
			{
				if (children == null)
				{
					return 0;
				}
				return children.Count();
			}
		}

		protected void _SetParent(CodeTree value)
		{
			parent = value;
		}
		protected void _SetFormat(CodeTreeFormat value)
		{
			format = value;
		}
		protected void _SetPair(CodeTreePair value)
		{
			pair = value;
		}
		protected void _SetIndex(int value)
		{
			index = value;
		}
		protected void _SetLength(int value)
		{
			length = value;
		}
		/// <summary>
		/// A nonzero delta marks the parent, so the shift is applied on the parent's next
		/// UpdateDelta. Resetting to 0 leaves the parent's flag alone.
		/// </summary>
		protected void _SetDelta(int value)
		{
			delta = value;
			if (delta != 0 && parent != null)
			{
				parent.HasDelta = true;
			}
		}
		protected void _SetHasDelta(bool value)
		{
			hasdelta = value;
		}

		/// <summary>
		/// Uses the pair's opening token, otherwise its own token, otherwise the leftmost token
		/// found down the first-child chain. Null when none exists.
		/// </summary>
		public CodeTreeFormat GetLeftFormat()
		{
			if (Pair != null)
			{
				return Pair.Left;
			}
			if (Format != null)
			{
				return Format;
			}
			return children?.FirstOrDefault()?.GetLeftFormat();
		}
		public CodeTreeFormat GetRightFormat()
		{
			if (Pair != null)
			{
				return Pair.Right;
			}
			if (Format != null)
			{
				return Format;
			}
			return children?.LastOrDefault()?.GetRightFormat();
		}
		public string GetLeftText()
		{
			return GetLeftFormat()?.Text ?? string.Empty;
		}
		public string GetRightText()
		{
			return GetRightFormat()?.Text ?? string.Empty;
		}

		/// <summary>
		/// Applies pending deltas one level down. With child deltas [0,2,0,1] the running sums
		/// 0,2,2,3 are added to the four indices. Each sum is also pushed onto that child's first
		/// grandchild, which flags the child so its own children shift on its next update.
		/// </summary>
		public void UpdateDelta()
		{
			if (!HasDelta)
			{
				return;
			}
			var delta_accumulation = 0;
			foreach (var child in children)
			{
				var first_child = child.Children.FirstOrDefault();
				delta_accumulation += child.Delta;
				child.Index += delta_accumulation;
				child.Delta = 0;
				if (first_child != null)
				{
					first_child.Delta += delta_accumulation;
				}
			}
			HasDelta = false;
		}
		/// <summary>
		/// Same as UpdateDelta(), but also inserts the edit's delta at the first child lying wholly
		/// after the edited range and grows this node's Length. With children at 0, 10 and 20 and
		/// an edit at 5, length 2, delta +3, the children move to 0, 13 and 23.
		/// </summary>
		protected void UpdateDelta(int _index, int _length, int _delta)
		{
			var delta_accumulation = 0;
			var delta_added = false;
			foreach (var child in Children)
			{
				var first_child = child.Children.FirstOrDefault();
				delta_accumulation += child.Delta;
				if (!delta_added && _index + _length <= child.Index)
				{
					delta_added = true;
					delta_accumulation += _delta;
				}
				child.Index += delta_accumulation;
				child.Delta = 0;
				if (first_child != null)
				{
					first_child.Delta += delta_accumulation;
				}
			}
			Length += _delta;
			HasDelta = false;
		}

		public void IvReset(string text)
		{
			// Replaces this node's whole span. Index 0 and Length 10 with a 12-character text give
			// delta 2.
			IvChange(Index, Length, text.Length - Length, text.ToIList());
		}
		/// <summary>
		/// _length is the number of old characters replaced and _delta the change in length. _text
		/// is the full new text, indexed by absolute position.
		/// </summary>
		public void IvChange(int _index, int _length, int _delta, IList<char> _text)
		{
			// An empty text empties the node and skips measuring.
			if (_text.Count == 0)
			{
				children = null;
				pair = null;
				format = null;
				index = 0;
				length = 0;
				return;
			}
			var range = _Measure(_index, _length, _delta, _text);
			var fmts = new List<CodeTreeFormat>();
			var idxs = new List<int>();
			var word_tree = cultureinfo.WordTree;
			var word_tree_temp = (WordTree)null;
			// Characters just outside the rescanned span, or '\0' at the text's ends, feed the
			// AcceptSurround checks at the span's edges.
			var char_before = range.Index > 0 ? _text[range.Index - 1] : '\0';
			var range_right = range.Index + range.Length;
			var char_behind = range_right < _text.Count ? _text[range_right] : '\0';
			// The loop runs one step past the span so a word ending on its last character is still
			// checked against the character behind it.
			for (int ri = range.Index; ri <= range_right; ri++)
			{
				var ch = ri == range_right ? char_behind : _text[ri];
				// With IgnoreCase, ASCII lower-case letters are upper-cased before the trie
				// lookup.
				if (cultureinfo.IgnoreCase && ch >= 'a' && ch <= 'z')
				{
					ch = (char)(ch - 'a' + 'A');
				}
				// The current trie node completes a word and its neighbours are acceptable, so the
				// word is recorded and matching restarts from the root.
				if (word_tree.Format?.AcceptSurround(char_before, ch) ?? false)
				{
					// The word ended at ri - 1, so a 3-character word seen at ri = 10 starts at 7.
					idxs.Add(ri - word_tree.Format.Text.Length);
					fmts.Add(word_tree.Format);
					char_before = word_tree.Format.Text.LastOrDefault();
					word_tree = cultureinfo.WordTree;
				}
				if (ri >= range_right)
				{
					break;
				}
				// On a failed transition, falls back through Previous until a node can take ch or
				// the root is reached. char_before becomes the character just before the kept
				// suffix.
				while (word_tree != cultureinfo.WordTree && (word_tree_temp = word_tree[ch]) == null)
				{
					word_tree_temp = word_tree?.Previous ?? cultureinfo.WordTree;
					char_before = word_tree.Text[word_tree.Text.Length - word_tree_temp.Text.Length - 1];
					word_tree = word_tree_temp;
				}
				if (word_tree == cultureinfo.WordTree)
				{
					word_tree_temp = word_tree[ch];
				}
				if (word_tree_temp != null)
				{
					word_tree = word_tree_temp;
				}
				else
				{
					// No word can start with ch, so ch becomes the left neighbour of the next
					// candidate.
					char_before = ch;
				}
			}
			_Arrange(range.Index, range.Length, fmts, idxs);
		}
		/// <summary>
		/// Positions outside the text read as '\0'.
		/// </summary>
		protected char GetChar(int _index, IList<char> _text)
		{
			if (_index < 0)
			{
				return '\0';
			}
			if (_index >= _text.Count)
			{
				return '\0';
			}
			return _text[_index];
		}
		/// <summary>
		/// Marks damaged children and returns the span that must be tokenised again. The recursion
		/// descends only into a child that fully contains the edit, so the range returned by the
		/// deepest call is merged upward.
		/// </summary>
		protected CodeRange _Measure(int _index, int _length, int _delta, IList<char> _text)
		{
			measurestatus = Enum_CodeTreeMeasure.Measured;
			CodeRange? range = null;
			// Statuses are reset on every measure, so flags from an earlier edit never reach
			// _Arrange.
			for (int i = 0; i < Count; i++)
			{
				children[i].measurestatus = Enum_CodeTreeMeasure.None;
			}
			for (int i = 0; i < Count; i++)
			{
				var child = children[i];
				// With an edit over [5,8), a child at 3..6 loses its right end and a child at
				// 6..10 loses its left end.
				if (_index <= child.Left && child.Right < _index + _length)
				{
					child.measurestatus |= Enum_CodeTreeMeasure.LeftDestroy | Enum_CodeTreeMeasure.RightDestroy;
				}
				else if (_length > 0 && child.Left <= _index && _index + _length - 1 <= child.Right)
				{
					range = child._Measure(_index, _length, _delta, _text);
				}
				else if (_length == 0 && child.Left < _index && _index <= child.Right)
				{
					range = child._Measure(_index, _length, _delta, _text);
				}
				else if (_index <= child.Left && child.Left < _index + _length)
				{
					child.measurestatus |= Enum_CodeTreeMeasure.LeftDestroy;
				}
				else if (_index <= child.Right && child.Right < _index + _length)
				{
					child.measurestatus |= Enum_CodeTreeMeasure.RightDestroy;
				}
			}
			// Runs after the recursive calls, which still needed the old positions. Afterwards,
			// children past the edit sit at their new positions.
			UpdateDelta(_index, _length, _delta);
			// An edited token cannot survive partly, so the whole token is destroyed and
			// rescanned.
			if (format != null)
			{
				measurestatus |= Enum_CodeTreeMeasure.LeftDestroy | Enum_CodeTreeMeasure.RightDestroy;
				return new CodeRange(Index, Length, 0, _text.Count - 1);
			}
			var dist = new CodeRange(_index, _length + _delta, 0, _text.Count - 1);
			if (range.HasValue)
			{
				dist.Add(range.Value);
			}
			// First and last characters of the inserted text, at their new positions.
			var ren_left = GetChar(_index, _text);
			var ren_right = GetChar(_index + _length + _delta - 1, _text);
			var p_left_text = pair?.Left?.Text ?? string.Empty;
			var p_right_text = pair?.Right?.Text ?? string.Empty;
			// 配對左邊文字
			if (!string.IsNullOrEmpty(p_left_text))
			{
				var ml = _index;
				// The left delimiter occupies Left..p-1: with Left 10 and a two-character
				// delimiter, p is 12. An edit starting at 11 hits it, and one starting at 12 is
				// re-checked against the new first character.
				var p = Left + p_left_text.Length;
				// 左邊配對取消
				if (ml < p || (ml == p && !pair.Left.AcceptSurround('\n', ren_left)))
				{
					measurestatus |= Enum_CodeTreeMeasure.LeftDestroy;
					dist.Add(Left);
					dist.Add(Right);
				}
			}
			if ((measurestatus & Enum_CodeTreeMeasure.LeftDestroy) == 0)
			{
				var f_child = Children.FirstOrDefault();
				// When the rescanned span ends before an untouched first child, it is widened
				// right by up to KeywordMaxLength. This lets a keyword that runs from the edit
				// into the following plain text be found again.
				if (f_child != null && f_child.MeasureStatus == Enum_CodeTreeMeasure.None && f_child.Left > dist.Right && f_child.Left - 1 >= Left + p_left_text.Length)
				{
					dist.Add(Math.Min(dist.Right + cultureinfo.KeywordMaxLength, f_child.Left - 1));
				}
			}
			// 配對右邊文字
			if (!string.IsNullOrEmpty(p_right_text))
			{
				// Mirrors the left check: the right delimiter occupies p+1..Right, and mr is the
				// last new character.
				var mr = _index + _length + _delta - 1;
				var p = Right - p_right_text.Length;
				// 右邊配對取消
				if (mr > p || (mr == p && !pair.Right.AcceptSurround(ren_right, '\0')))
				{
					measurestatus |= Enum_CodeTreeMeasure.RightDestroy;
					dist.Add(Left);
					dist.Add(Right);
				}
			}
			if ((measurestatus & Enum_CodeTreeMeasure.RightDestroy) == 0)
			{
				var l_child = Children.LastOrDefault();
				if (l_child != null && l_child.MeasureStatus == Enum_CodeTreeMeasure.None && l_child.Right < dist.Left && l_child.Right + 1 <= Right - p_right_text.Length)
				{
					dist.Add(Math.Max(dist.Left - cultureinfo.KeywordMaxLength, l_child.Right + 1));
				}
			}
			// 內無文本
			if (Count == 0 && Left + p_left_text.Length <= Right - p_right_text.Length)
			{
				// The whole interior between the delimiters is rescanned.
				dist.Add(Left + p_left_text.Length);
				dist.Add(Right - p_right_text.Length);
			}
			// 內有文本
			for (int i = 0; i < Count; i++)
			{
				var child = children[i];
				var child_prev = i - 1 >= 0 ? children[i - 1] : null;
				var child_next = i + 1 < children.Count() ? children[i + 1] : null;
				if (child.MeasureStatus != Enum_CodeTreeMeasure.None)
				{
					// 子文本存在改變
					var child_ld = (child.MeasureStatus & Enum_CodeTreeMeasure.LeftDestroy) != 0;
					var child_rd = (child.MeasureStatus & Enum_CodeTreeMeasure.RightDestroy) != 0;
					if (child_ld && child_rd)
					{
						// 整個被銷毀
					}
					else if (child_ld)
					{
						// 左端被銷毀
						if ((child.Pair?.Right?.E == Enum_CodeTreeFormat.Enter0)
							|| (child.Pair?.Right?.E == Enum_CodeTreeFormat.Enter1))
						{
							dist.Add(child.Right + 1);
						}
						else
						{
							dist.Add(child.Right);
						}
					}
					else if (child_rd)
					{
						// 右端被銷毀
						dist.Add(child.Left);
					}
				}
				else
				{
					// 新繪製文本出現
					if (_index + _length + _delta - 1 == child.Index - 1)
					{
						// 前面有繪製文本
						if (!child.GetLeftFormat().AcceptSurround(ren_right, '\0'))
						{
							// 繪製文本取消
							child.measurestatus = Enum_CodeTreeMeasure.LeftDestroy;
							dist.Add(child.Right);
						}
					}
					if (_index == child.Index + child.Length)
					{
						// 後面有繪製文本
						if (!child.GetRightFormat().AcceptSurround('\0', ren_left))
						{
							// 繪製文本取消
							child.measurestatus = Enum_CodeTreeMeasure.RightDestroy;
							dist.Add(child.Left);
						}
					}
					// When the span lies wholly before this child, it is widened left by up to
					// KeywordMaxLength. It stops at the interior start, or at the end of a damaged
					// previous child.
					if (dist.Right < child.Left)
					{
						// 向左擴展危險
						if (child_prev == null)
						{
							// 前面無文本
							if ((measurestatus & Enum_CodeTreeMeasure.LeftDestroy) != 0)
							{
								// 無需擴展
							}
							else if (Left + p_left_text.Length < dist.Left)
							{
								dist.Add(Math.Max(dist.Left - cultureinfo.KeywordMaxLength, Left + p_left_text.Length));
							}
						}
						else
						{
							// 前面有文本
							if (child_prev.MeasureStatus == Enum_CodeTreeMeasure.None)
							{
								// 前部分無需繪製
							}
							else if (child_prev.Right + 1 < dist.Left)
							{
								dist.Add(Math.Max(dist.Left - cultureinfo.KeywordMaxLength, child_prev.Right + 1));
							}
						}
					}
					if (dist.Left > child.Right)
					{
						// 向右擴展危險
						if (child_next == null)
						{
							// 後面無文本
							if ((measurestatus & Enum_CodeTreeMeasure.RightDestroy) != 0)
							{
								// 無需擴展
							}
							else if (Right - p_right_text.Length > dist.Right)
							{
								dist.Add(Math.Min(dist.Right + cultureinfo.KeywordMaxLength, Right - p_right_text.Length));
							}
						}
						else
						{
							// 後面有文本
							if (child_next.MeasureStatus == Enum_CodeTreeMeasure.None)
							{
								// 後部分無需繪製
							}
							else if (child_next.Left - 1 > dist.Right)
							{
								dist.Add(Math.Min(dist.Right + cultureinfo.KeywordMaxLength, child_next.Left - 1));
							}
						}
					}
				}
			}
			return dist;
		}
		/// <summary>
		/// Returns true when this node has given up its pair and its children must be spliced into
		/// the parent; false when it keeps its pair.
		/// </summary>
		protected bool _Arrange(int _index, int _length, IList<CodeTreeFormat> _fmts, IList<int> _idxs)
		{
			// Indices must be current, since new tokens carry absolute positions and are merged in
			// position order.
			UpdateDelta();
			var x = -1;
			var y = -1;
			// x and y bound the run of damaged children. They stay -1 when the edit touched no
			// child.
			for (var i = 0; i < Count; i++)
			{
				if (children[i].MeasureStatus != Enum_CodeTreeMeasure.None)
				{
					if (x < 0)
					{
						x = i;
					}
					y = i;
				}
			}
			if (x < 0)
			{
				// New tokens go before the first child that starts after the edited range, or at
				// the end.
				for (var i = 0; x < 0 && i < Count; i++)
				{
					if (children[i].Index > (_index + _length - 1))
					{
						x = i;
					}
				}
				if (x < 0)
				{
					x = Count;
				}
				TempList.Clear();
				for (int i = 0; i < x; i++)
				{
					var child = children[i];
					TempList.Add(child);
				}
				for (int i = 0; i < _fmts.Count(); i++)
				{
					var fmt = _fmts[i];
					var idx = _idxs[i];
					var tree = new CodeTree(this, cultureinfo, fmt, idx);
					TempList.Add(tree);
				}
				for (int i = x; i < Count; i++)
				{
					var child = children[i];
					TempList.Add(child);
				}
				_ArrangeStatusUpdate(new CodeTree[] { }, TempList);
				return _ArrangeFromTempList();
			}
			// The edit lay inside exactly one child, so that child is arranged recursively.
			if (x == y && Children[x].MeasureStatus == Enum_CodeTreeMeasure.Measured)
			{
				var child = Children[x];
				if (child._Arrange(_index, _length, _fmts, _idxs))
				{
					TempList.Clear();
					for (var i = 0; i < x; i++)
					{
						var self_child = children[i];
						TempList.Add(self_child);
					}
					for (var i = 0; i < child.Count; i++)
					{
						var child_child = child.Children[i];
						TempList.Add(child_child);
					}
					// The grandchildren now belong to TempList, so the list is emptied before the
					// child is disposed.
					child.children?.Clear();
					for (var i = y + 1; i < Count; i++)
					{
						var self_child = children[i];
						TempList.Add(self_child);
					}
					for (var i = x; i <= y; i++)
					{
						children[i].Dispose();
					}
					_ArrangeStatusUpdate(new CodeTree[] { child }, TempList);
					return _ArrangeFromTempList();
				}
				// The child kept its pair, so this level's child list is unchanged.
				_ArrangeStatusUpdate(new CodeTree[] { child }, new CodeTree[] { child });
				return false;
			}
			else
			{
				var olds = new List<CodeTree>();
				for (var i = x; i <= y; i++)
				{
					if (i >= children.Count)
					{
						break;
					}
					olds.Add(children[i]);
				}
				var news = new List<CodeTree>();
				TempList.Clear();
				for (int i = 0; i < x; i++)
				{
					var child = children[i];
					TempList.Add(child);
				}
				for (int i = 0; i < _fmts.Count(); i++)
				{
					var fmt = _fmts[i];
					var idx = _idxs[i];
					var tree = new CodeTree(this, cultureinfo, fmt, idx);
					TempList.Add(tree);
					news.Add(tree);
				}
				for (int i = y + 1; i < Count; i++)
				{
					var child = children[i];
					TempList.Add(child);
				}
				_ArrangeStatusUpdate(olds, news);
				// Disposed only after TempList is built, because the old children are not copied
				// into it.
				for (var i = x; i <= y; i++)
				{
					children[i].Dispose();
				}
				return _ArrangeFromTempList();
			}
		}
		/// <summary>
		/// Rebuilds children from TempList in order, pairing openers with closers. view is a stack
		/// of child positions holding unmatched openers.
		/// </summary>
		protected bool _ArrangeFromTempList()
		{
			var view = new List<int>();
			// ph is the first priority pair opened so far, pha_idx its opener's place in view, and
			// pha_hm its mask. ph2 records whether this node's own pair survives (Hold), was
			// closed early (Already) or must be broken (Destroy).
			var ph = (CodeTreePair)null;
			var pha_idx = -1;
			var pha_hm = 0;
			var ph2 = Enum_CodeTreePairHandle.Hold;
			if (children == null)
			{
				children = new List<CodeTree>();
			}
			children.Clear();
			for (int i = 0; i < TempList.Count(); i++)
			{
				var value = TempList[i];
				var val2 = Enum_CodeTreeHandle.None;
				value.Parent = this;
				if (pha_idx >= 0)
				{
					// The priority opener was popped by a match, so its tracking is dropped.
					if (pha_idx >= view.Count())
					{
						pha_idx = -1;
						pha_hm = 0;
					}
				}
				if (value.Format != null)
				{
					var left_count = value.Format.Lefts.Count();
					if (left_count > 0)
					{
						var lf_start_idx = view.Count() - 1;
						var lf_stop_idx = -1;
						var lf_step = -1;
						// Line-break and graph-comment-end closers search openers from the oldest;
						// other closers search from the innermost.
						if (value.Format?.E == Enum_CodeTreeFormat.Enter0
						 || value.Format?.E == Enum_CodeTreeFormat.Enter1
						 || value.Format?.E == Enum_CodeTreeFormat.CommentGraphEnd)
						{
							lf_start_idx = 0;
							lf_stop_idx = view.Count();
							lf_step = 1;
						}
						for (int j = lf_start_idx; j != lf_stop_idx; j += lf_step)
						{
							var k = view[j];
							if (k >= 0 && k < children.Count())
							{
								var child = children[k];
								foreach (var pair in child.Format.Rights)
								{
									if (pair.Right == value.Format)
									{
										if (j == pha_idx)
										{
											pha_idx = -1;
											pha_hm = 0;
											ph = null;
										}
										val2 = Enum_CodeTreeHandle.Pair;
										// Everything after the opener becomes the new pair node's
										// children. An opener at 4 and a closer with Right 9 give
										// length 6.
										child = new CodeTree(this, cultureinfo, pair, child.Index, value.Right - child.Left + 1, children.GetRange(k + 1, children.Count() - k - 1));
										view.RemoveRange(j, view.Count() - j);
										children.RemoveRange(k, children.Count() - k);
										children.Add(child);
										break;
									}
								}
								if (val2 != Enum_CodeTreeHandle.None)
								{
									break;
								}
								foreach (var pair in child.Format.Rights)
								{
									// An open pair that refuses to be closed beyond this token
									// stops the search, and the token stays single.
									if (pair.AcceptBeyond(value.Format) == false)
									{
										val2 = Enum_CodeTreeHandle.Single;
										children.Add(value);
										break;
									}
								}
								if (val2 != Enum_CodeTreeHandle.None)
								{
									break;
								}
							}
						}
					}
					// A closer matching this node's own left delimiter wraps every child so far
					// into a new pair starting at Index. This is done at most once per rebuild.
					if (val2 == Enum_CodeTreeHandle.None && ph2 == Enum_CodeTreePairHandle.Hold && pair != null)
					{
						if (value.Format.Lefts.Count() > 0)
						{
							foreach (var pp in pair.Left.Rights)
							{
								if (pp.Right == value.Format)
								{
									val2 = Enum_CodeTreeHandle.Pair;
									ph2 = Enum_CodeTreePairHandle.Already;
									var phav = new CodeTree(this, cultureinfo, pp, Index, value.Right - Index + 1, children.ToList());
									view.Clear();
									children.Clear();
									children.Add(phav);
								}
							}
						}
					}
					if (val2 == Enum_CodeTreeHandle.None)
					{
						val2 = Enum_CodeTreeHandle.Single;
						children.Add(value);
					}
					var right_count = value.Format.Rights.Count();
					if (val2 == Enum_CodeTreeHandle.Single && right_count > 0)
					{
						// A single token that can open pairs is pushed as an unmatched opener.
						view.Add(children.Count() - 1);
						if (ph == null)
						{
							ph = value.Format.Rights.FirstOrDefault(p => p.Priority > 0);
							if (ph != null)
							{
								pha_idx = view.Count() - 1;
								pha_hm = ph.HighMask;
							}
						}
					}
				}
				else if ((value.HighMask & pha_hm) != 0)
				{
					val2 = Enum_CodeTreeHandle.High;
					var j = value._ArrangeFromHighMask(pha_hm, children);
					var k = view[pha_idx];
					if (j >= 0 && j < children.Count())
					{
						var left = children[k];
						var right = children[j];
						value = new CodeTree(this, cultureinfo, ph, left.Index, right.Index + right.Length - left.Index, children.GetRange(k + 1, j - k - 1));
						view.RemoveRange(pha_idx, view.Count() - pha_idx);
						children.RemoveRange(k, j - k + 1);
						children.Insert(k, value);
					}
				}
				else
				{
					val2 = Enum_CodeTreeHandle.Single;
					children.Add(value);
				}
			}
			if (pair == null)
			{
				// A node without a pair never holds its children back, so the parent always
				// splices them in.
				return true;
			}
			if (ph2 == Enum_CodeTreePairHandle.Hold)
			{
				// An unmatched opener that refuses to be closed past this node's right delimiter
				// breaks the pair.
				for (int i = view.Count() - 1; i >= 0; i--)
				{
					var j = view[i];
					foreach (var pair in children[j].Format.Rights)
					{
						if (pair.AcceptBeyond(this.pair.Right) == false)
						{
							ph2 = Enum_CodeTreePairHandle.Destroy;
							break;
						}
					}
				}
			}
			// The pair is dissolved: its delimiters become standalone tokens at the ends (the left
			// one only when broken), and returning true lets the parent splice everything in.
			if (ph2 != Enum_CodeTreePairHandle.Hold)
			{
				if (ph2 == Enum_CodeTreePairHandle.Destroy)
				{
					var lf = new CodeTree(this, cultureinfo, pair.Left, Index);
					children.Insert(0, lf);
				}
				var rt = new CodeTree(this, cultureinfo, pair.Right, Right - pair.Right.Text.Length + 1);
				children.Add(rt);
				pair = null;
				_UpdateHighMask();
				return true;
			}
			_UpdateHighMask();
			return false;
		}
		/// <summary>
		/// Appends this subtree flattened into _trees, and returns the position of the first token
		/// whose pair mask meets _highmask, or -1. Only the first child whose mask meets it is
		/// opened further; later children are appended whole.
		/// </summary>
		protected int _ArrangeFromHighMask(int _highmask, IList<CodeTree> _trees)
		{
			UpdateDelta();
			if (format != null)
			{
				_trees.Add(this);
				return _trees.Count() - 1;
			}
			var success = false;
			var ret = -1;
			var child = new CodeTree(this, cultureinfo, pair.Left, Index);
			_trees.Add(child);
			if (!success && pair?.Left?.HitHighMask(_highmask) == true)
			{
				ret = _trees.Count() - 1;
				success = true;
			}
			for (int i = 0; i < Count; i++)
			{
				var child2 = children[i];
				if (success || (child2.HighMask & _highmask) == 0)
				{
					_trees.Add(child2);
				}
				else
				{
					ret = child2._ArrangeFromHighMask(_highmask, _trees);
					success = true;
				}
			}
			var child3 = new CodeTree(this, cultureinfo, pair.Right, Right - pair.Right.Text.Length + 1);
			_trees.Add(child3);
			if (!success && pair?.Right?.HitHighMask(_highmask) == true)
			{
				ret = _trees.Count() - 1;
				success = true;
			}
			return ret;
		}
		protected void _ArrangeStatusUpdate(IEnumerable<CodeTree> _oldtrees, IEnumerable<CodeTree> _newtrees)
		{
			// Flags VariableZoneChanged when any removed or inserted tree is a variable-section
			// pair.
			arrangestatus = Enum_CodeTreeArrange.None;
			foreach (var child in _oldtrees.Concat(_newtrees))
			{
				switch (child.Pair?.E)
				{
					case Enum_CodeTreePair.VAR_ZONE:
					case Enum_CodeTreePair.VAR_INPUT_ZONE:
					case Enum_CodeTreePair.VAR_OUTPUT_ZONE:
					case Enum_CodeTreePair.VAR_IN_OUT_ZONE:
					case Enum_CodeTreePair.VAR_GLOBAL_ZONE:
					case Enum_CodeTreePair.VAR_TEMP_ZONE:
					case Enum_CodeTreePair.VAR_STAT_ZONE:
					case Enum_CodeTreePair.VAR_EXTERNAL_ZONE:
					case Enum_CodeTreePair.VAR_INST_ZONE:
					case Enum_CodeTreePair.VAR_CONFIG_ZONE:
						arrangestatus |= Enum_CodeTreeArrange.VariableZoneChanged;
						break;
				}
			}
		}
		/// <summary>
		/// Recomputed from scratch so that masks of removed children do not linger.
		/// </summary>
		protected void _UpdateHighMask()
		{
			highmask = 0;
			if (format != null)
			{
				_UpdateHighMask(format);
			}
			if (pair != null)
			{
				_UpdateHighMask(pair.Left);
				_UpdateHighMask(pair.Right);
			}
			for (int i = 0; i < Count; i++)
			{
				var child = children[i];
				highmask |= child.HighMask;
			}
		}
		protected void _UpdateHighMask(CodeTreeFormat _fmt)
		{
			foreach (var pair in _fmt.Lefts)
			{
				highmask |= pair.HighMask;
			}
		}

		/// <summary>
		/// Inclusive range: positions outside the text are skipped, and i1 &lt; i0 yields an empty
		/// string.
		/// </summary>
		public string Cut(IList<char> text, int i0, int i1)
		{
			var b = new StringBuilder();
			for (int i = i0; i <= i1; i++)
			{
				if (i < 0 || i >= text.Count())
				{
					continue;
				}
				b.Append(text[i]);
			}
			return b.ToString();
		}
		public string CutIn(IList<char> text)
		{
			// Text between the delimiters, or the whole span when there is no pair.
			return Cut(text, Left + (pair?.Left?.Text?.Length ?? 0), Right - (pair?.Right?.Text?.Length ?? 0));
		}
		/// <summary>
		/// Text between child i and the previous child, or the interior start when i is 0.
		/// </summary>
		public string CutLeft(IList<char> text, int i)
		{
			if (i < 0 || i >= Count)
			{
				return string.Empty;
			}
			var i0 = i - 1 < 0 ? Left + (pair?.Left?.Text?.Length ?? 0) : this[i - 1].Right + 1;
			var i1 = this[i].Left - 1;
			return Cut(text, i0, i1);
		}
		public string CutRight(IList<char> text, int i)
		{
			if (i < 0 || i >= Count)
			{
				return string.Empty;
			}
			var i0 = this[i].Right + 1;
			var i1 = i + 1 >= Count ? Right - (pair?.Right?.Text?.Length ?? 0) : this[i + 1].Left - 1;
			return Cut(text, i0, i1);
		}
		/// <summary>
		/// Walks left from child i to the nearest child accepted by ishit, or to -1. It returns the
		/// text between that child's end and child i's start and moves i there. The result is
		/// empty, with i unchanged, when child i itself hits. A null ishit never hits.
		/// </summary>
		public string CutLeft(IList<char> text, Func<ICodeTree, bool> ishit, ref int i)
		{
			if (i < 0 || i >= Count)
			{
				return string.Empty;
			}
			var i0 = i;
			var j = i;
			while (j >= 0 && !(ishit?.Invoke(this[j]) ?? false)) j--;
			if (j == i0)
			{
				return string.Empty;
			}
			else
			{
				i = j;
			}
			var i1 = j < 0 ? Left + (pair?.Left?.Text?.Length ?? 0) : this[j].Right + 1;
			i0 = this[i0].Left - 1;
			return Cut(text, i1, i0);
		}
		public string CutRight(IList<char> text, Func<ICodeTree, bool> ishit, ref int i)
		{
			if (i < 0 || i >= Count)
			{
				return string.Empty;
			}
			var i0 = i;
			var j = i;
			while (j < Count && !(ishit?.Invoke(this[j]) ?? false)) j++;
			if (j == i0)
			{
				return string.Empty;
			}
			else
			{
				i = j;
			}
			i0 = this[i0].Right + 1;
			var i1 = j >= Count ? Right - (pair?.Right?.Text?.Length ?? 0) : this[j].Left - 1;
			return Cut(text, i0, i1);
		}

		public bool CanFuncArgs()
		{
			return pair?.E == Enum_CodeTreePair.Round;
		}
		public bool CanFuncCode()
		{
			return pair?.E == Enum_CodeTreePair.Flower;
		}
		public bool CanFuncAttr()
		{
			return pair?.E == Enum_CodeTreePair.Rect;
		}
		/// <summary>
		/// Whitespace and line-break tokens, plus whatever CanComment accepts.
		/// </summary>
		public bool CanSpace()
		{
			switch (format?.E)
			{
				case Enum_CodeTreeFormat.Space:
				case Enum_CodeTreeFormat.Tab:
				case Enum_CodeTreeFormat.Enter0:
				case Enum_CodeTreeFormat.Enter1:
					return true;
			}
			return CanComment();
		}
		public bool CanComment()
		{
			switch (pair?.E)
			{
				case Enum_CodeTreePair.PAIR_TREE:
					if (cultureinfo?.E == Enum_CodeTreeCultureInfo.PL_DOTNET)
					{
						var first_child = children.FirstOrDefault();
						var last_child = children.LastOrDefault();
						if (first_child == null || last_child == null)
						{
							return false;
						}
						if (first_child.Format?.E != Enum_CodeTreeFormat.CommentGraphStart)
						{
							return false;
						}
						if (last_child.Format?.E != Enum_CodeTreeFormat.CommentGraphEnd)
						{
							return false;
						}
						// In this culture the pair counts as a comment only when a graph-comment
						// start begins one position after Index and a graph-comment end finishes
						// one position before Right.
						var idx = first_child.Index;
						if (idx != index + 1)
						{
							return false;
						}
						var edx = last_child.Right + 1;
						if (edx != Right)
						{
							return false;
						}
						return true;
					}
					return false;
				case Enum_CodeTreePair.CommentLine:
				case Enum_CodeTreePair.CommentGraph:
				case Enum_CodeTreePair.CommentLine1:
					return true;
				default:
					return false;
			}
		}

		public bool Inside(int _index)
		{
			return _index >= Left && _index <= Right;
		}
		public bool PairLeftHit(int _index)
		{
			// With Left 10 and a two-character opening delimiter, positions 10 and 11 hit.
			return !string.IsNullOrEmpty(Pair?.Left?.Text) && _index >= Left && _index < Left + Pair.Left.Text.Length;
		}
		public bool PairRightHit(int _index)
		{
			return !string.IsNullOrEmpty(Pair?.Right?.Text) && _index >= Right - Pair.Right.Text.Length + 1 && _index <= Right;
		}
		/// <summary>
		/// Returns the deepest node containing _index. The result is this node when the index falls
		/// on its delimiters or in text between children.
		/// </summary>
		public ICodeTree Search(int _index)
		{
			UpdateDelta();
			if (PairLeftHit(_index))
			{
				return this;
			}
			if (PairRightHit(_index))
			{
				return this;
			}
			if (Count == 0)
			{
				return this;
			}
			if (Count == 1)
			{
				return Children[0].Search(_index);
			}
			var l = 0;
			var r = Count - 1;
			// Narrows to at most two candidates, which are then tested with Inside.
			while (l + 1 < r)
			{
				var m = (l + r) >> 1;
				var tree = Children[m];
				if (_index < tree.Left)
				{
					r = m - 1;
				}
				else if (_index > tree.Right)
				{
					l = m + 1;
				}
				else
				{
					return tree.Search(_index);
				}
			}
			if (Children[l].Inside(_index))
			{
				return Children[l].Search(_index);
			}
			if (Children[r].Inside(_index))
			{
				return Children[r].Search(_index);
			}
			return this;
		}
		/// <summary>
		/// Starts from the nearest enclosing pair node. It returns that node's first direct child
		/// at or after _index whose token kind matches the one registered for _text, or null.
		/// </summary>
		public ICodeTree SearchFace(string _text, int _index)
		{
			UpdateDelta();
			if (pair == null && parent != null)
			{
				return parent.SearchFace(_text, _index);
			}
			CodeTreeFormat fmt = null;
			if (!cultureinfo.Formats.TryGetValue(_text, out fmt))
			{
				return null;
			}
			for (int i = 0; i < Count; i++)
			{
				var child = this[i];
				if (child != null && child.Index >= _index)
				{
					if (child.Format?.E == fmt.E)
					{
						return child;
					}
				}
			}
			return null;
		}
		public bool IsOneline()
		{
			// A tab or line-break token, as a node's own token or its closing delimiter, makes it
			// multi-line; so does any multi-line descendant.
			switch (Format?.E ?? Pair?.Right?.E)
			{
				case Enum_CodeTreeFormat.Tab:
				case Enum_CodeTreeFormat.Enter0:
				case Enum_CodeTreeFormat.Enter1:
					return false;
			}
			for (int i = 0; i < Count; i++)
			{
				var child = this[i];
				if (child != null && !child.IsOneline())
				{
					return false;
				}
			}
			return true;
		}
		public bool IsTabZone()
		{
			return pair?.IsTabZone() ?? false;
		}
		/// <summary>
		/// Counts strict ancestors that are tab zones: a node under two nested tab zones gets 2.
		/// </summary>
		public int GetTabHeight()
		{
			var ret = parent?.GetTabHeight() ?? 0;
			if (parent?.IsTabZone() ?? false)
			{
				ret++;
			}
			return ret;
		}
	}
}
