/*
 * Converts one MMDTextLine and the text lines nested in its runs into a single WPF FormattedText,
 * then measures it or draws it. Build flattens the text into a string and a list of styled ranges.
 * It picks the value covering the most characters for each font property as the base style, then
 * applies the other ranges as overrides. RenderLine removes margins and calls RenderText, which
 * draws selection highlights, inline background boxes, the text and a scroll cover. Static state
 * is shared by every instance: brush caches, scratch tallies cleared by each Build, heading
 * presets, and the list of drawn lines that GetHitTestor hands off and empties.
 */
using Draverio.MarkDown.Core;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.TextFormatting;
using System.Xml.Linq;


namespace Draverio.MarkDown.View.Booster
{
	public class MDVTextLine : MDVElement
	{
		/// <summary>
		/// Style overrides for the characters Start to Start+Count-1 of the built string; a null
		/// property means the range does not set it.
		/// </summary>
		protected class TypefaceInSegment
		{
			public string Family;
			public FontStyle? Style;
			public FontWeight? Weight;
			public FontStretch? Stretch;
			public double? FontSize;
			public Color? FontColor;
			public Color? BackColor;
			public int Start;
			public int Count;
		}
		/// <summary>
		/// Heading preset selected by core.Capital; non-null fields replace the base style and
		/// margin in Build.
		/// </summary>
		protected class TypefaceInCapital
		{
			public string Family;
			public FontStyle? Style;
			public FontWeight? Weight;
			public FontStretch? Stretch;
			public double? FontSize;
			public Color? FontColor;
			public int Capital = 1;
			public Thickness? Margin;
		}
		/// <summary>
		/// RenderText uses the selected pair for highlighted text; Build starts from the text
		/// colour, or the capital colour for headings.
		/// </summary>
		private static Color _background_unselected = Colors.Transparent;
		private static Color _background_selected = Colors.DeepSkyBlue;
		private static Color _foreground_capital = Colors.Black;
		private static Color _foreground_text = Color.FromArgb(255, 32, 32, 32);
		private static Color _foreground_reference = Color.FromArgb(255, 64, 64, 64);
		private static Color _foreground_unselected = Colors.Black;
		private static Color _foreground_selected = Colors.White;

		/// <summary>
		/// Per-value character counts for the line being built, filled by Total; being static, they
		/// are cleared at the start of every Build.
		/// </summary>
		private static readonly Dictionary<string, int> total_family = new Dictionary<string, int>();
		private static readonly Dictionary<FontStyle, int> total_style = new Dictionary<FontStyle, int>();
		private static readonly Dictionary<FontWeight, int> total_weight = new Dictionary<FontWeight, int>();
		private static readonly Dictionary<FontStretch, int> total_stretch = new Dictionary<FontStretch, int>();
		private static readonly Dictionary<double, int> total_fontsize = new Dictionary<double, int>();
		private static readonly Dictionary<Color, int> total_foreground = new Dictionary<Color, int>();
		/// <summary>
		/// Brushes cached by colour so repeated renders reuse one object per colour.
		/// </summary>
		private static readonly Dictionary<Color, SolidColorBrush> color_brushes = new Dictionary<Color, SolidColorBrush>();
		private static readonly Dictionary<Color, LinearGradientBrush> color_grads = new Dictionary<Color, LinearGradientBrush>();

		private static readonly Dictionary<int, TypefaceInCapital> capital_tfs = new Dictionary<int, TypefaceInCapital>();
		/// <summary>
		/// Every line drawn by RenderText since the last GetHitTestor call, in drawing order.
		/// </summary>
		private static readonly List<MDVTextLine> renderreds = new List<MDVTextLine>();

		private MMDTextLine core;
		/// <summary>
		/// Null until Build runs; RenderLine and RenderText build it on demand.
		/// </summary>
		private FormattedText text;
		private Point lastrenderredpos;
		/// <summary>
		/// Extra spacing around this line, added to MarginLine in RenderLine; a heading preset with
		/// a Margin overwrites it.
		/// </summary>
		private Thickness margin = new Thickness(0);

		private readonly List<TypefaceInSegment> tfs = new List<TypefaceInSegment>();
		/// <summary>
		/// When true, Apply reapplies only foreground colours, so a selection repaint does not set
		/// fonts again.
		/// </summary>
		private bool tf_foreground_only = false;
		/// <summary>
		/// Base style chosen by Build; Apply skips any override equal to these.
		/// </summary>
		private string _default_family;
		private FontStyle _default_style;
		private FontWeight _default_weight;
		private FontStretch _default_stretch;
		private double _default_fontsize;
		private SolidColorBrush _default_foreground;
		/// <summary>
		/// Selected range relative to the start of text, computed in RenderText from the reader's
		/// selection.
		/// </summary>
		private int _selected_start;
		private int _selected_count;

		/// <summary>
		/// Presets for heading levels 1 to 6, with sizes falling from 22 to 14; only levels 1 and 2
		/// set a margin.
		/// </summary>
		static MDVTextLine()
		{
			capital_tfs[1] = new TypefaceInCapital()
			{
				Capital = 1,
				FontSize = 22,
				Weight = FontWeights.Bold,
				Margin = new Thickness(0, 2, 0, 2),
			};
			capital_tfs[2] = new TypefaceInCapital()
			{
				Capital = 2,
				FontSize = 20,
				Weight = FontWeights.Bold,
				Margin = new Thickness(1, 1, 0, 1),
			};
			capital_tfs[3] = new TypefaceInCapital()
			{
				Capital = 3,
				FontSize = 18,
				Weight = FontWeights.SemiBold,
			};
			capital_tfs[4] = new TypefaceInCapital()
			{
				Capital = 4,
				FontSize = 16,
				Weight = FontWeights.SemiBold,
			};
			capital_tfs[5] = new TypefaceInCapital()
			{
				Capital = 5,
				FontSize = 14,
				Weight = FontWeights.Bold,
			};
			capital_tfs[6] = new TypefaceInCapital()
			{
				Capital = 4,
				FontSize = 14,
				Weight = FontWeights.DemiBold,
			};
		}
		/// <summary>
		/// Returns a cached brush, creating and freezing it on first use so the shared instance
		/// cannot be changed by a caller.
		/// </summary>
		public static SolidColorBrush GetBrush(Color c)
		{
			SolidColorBrush r;
			if (color_brushes.TryGetValue(c, out r))
				return r;
			color_brushes[c] = r = new SolidColorBrush(c);
			r.Freeze();
			return r;
		}
		/// <summary>
		/// Builds a left-to-right gradient from the colour with alpha 0 to the same colour, so text
		/// under it fades into that colour; results are cached per colour.
		/// </summary>
		public static LinearGradientBrush GetGrad(Color c1)
		{
			LinearGradientBrush r;
			if (color_grads.TryGetValue(c1, out r))
				return r;
			Color c0 = c1;
			c0.A = 0;
			r = new LinearGradientBrush(new GradientStopCollection
			{
				new GradientStop(c0, 0),
				new GradientStop(c1, 1),
			});
			r.StartPoint = new Point(0, 0);
			r.EndPoint = new Point(1, 0);
			color_grads[c1] = r;
			return r;
		}
		/// <summary>
		/// Passes the collected lines to a new hit tester, then empties the shared list so the next
		/// render pass starts a fresh collection.
		/// </summary>
		public static MDVTextHitTestor GetHitTestor()
		{
			MDVTextHitTestor r = new MDVTextHitTestor(renderreds);
			renderreds.Clear();
			return r;
		}


		public MDVTextLine(MMDTextLine _core) { this.core = _core; }
		public MMDTextLine Core { get { return this.core; } }

		public override MMDInline Inline { get { return core; } }
		public FormattedText Text { get { return this.text; } }
		public Point LastRenderredPos { get { return this.lastrenderredpos; } }
		public Thickness Margin { get { return this.margin; } set { margin = value; } }
		public override void Build()
		{
			// Skips the rebuild when text exists and no top-level runs were added since the last
			// build.
			if (text != null && core.Runs.Count <= this._subDoneIndex) return;
			StringBuilder sb = new StringBuilder();
			tfs.Clear();
			// Flattening must come before the tallies, because Total reads the segments BuildIn
			// produced.
			BuildIn(core, sb, tfs);
			_subDoneIndex = core.Runs.Count;
			ClearTotals();
			foreach (var tf in this.tfs)
				Total(tf);
			string family = "Microsoft YaHei";
			Color fore = _foreground_text;

			// Headings take the capital colour; other lines walk up their ancestors, where b1
			// marks a colour found and b0 a family found, so the nearest ancestor wins.
			if (core.Capital > 0) fore = _foreground_capital;
			else
			{
				bool b0 = false, b1 = false;
				MDVElement l0 = this, l;
				for (l = Parent; l != null; l0 = l, l = l.Parent)
				{
					// l0 is the ancestor directly under the table, a cell, and IndexOfParent /
					// Columns.Count gives its row. For example, with 3 columns, index 4 is row 1,
					// which is odd and uses Content1; row 0 is the caption. A table always ends
					// the walk.
					if (l is MDVTable)
					{
						MDVTable tbl = l as MDVTable;
						if (tbl.Columns.Count <= 0) break;
						if (l0.IndexOfParent < tbl.Columns.Count)
						{
							if (!b1 && MMDTable.Foreground_Caption is SolidColorBrush)
							{
								fore = (MMDTable.Foreground_Caption as SolidColorBrush).Color;
								b1 = true;
							}
							break;
						}
						if ((l0.IndexOfParent / tbl.Columns.Count & 1) == 1)
						{
							if (!b1 && MMDTable.Foreground_Content1 is SolidColorBrush)
							{
								fore = (MMDTable.Foreground_Content1 as SolidColorBrush).Color;
								b1 = true;
							}
						}
						else
						{
							if (!b1 && MMDTable.Foreground_Content0 is SolidColorBrush)
							{
								fore = (MMDTable.Foreground_Content0 as SolidColorBrush).Color;
								b1 = true;
							}
						}
						break;
					}
					else if (l is MDVParagraph)
					{
						MDVParagraph par = l as MDVParagraph;
						MMDParagraph mpar = par.Core;
						if (!b1 && mpar != null)
						{
							// Text inside a paragraph quoted more deeply than its parent gets the
							// reference colour.
							int lmpar = mpar.Parent?.GetReferenceLevel() ?? 0;
							if (mpar.Reference > lmpar)
							{
								fore = _foreground_reference;
								b1 = true;
							}
						}
						if (par.Provider != null)
						{
							if (!b1)
							{
								Color? c = par.Provider.TextColor;
								if (c != null)
								{
									fore = c.Value;
									b1 = true;
								}
							}
							if (!b0)
							{
								string s = par.Provider.TextFont;
								if (s != null)
								{
									family = s;
									b0 = true;
								}
							}
						}
					}
					else continue;
					if (b1) if (b0) break;
				}
			}

			int family_count = 0, style_count = 0, weight_count = 0,
				stretch_count = 0, fontsize_count = 0, fontcolor_count = 0;
			FontStyle style = FontStyles.Normal;
			FontWeight weight = FontWeights.Normal;
			FontStretch stretch = FontStretches.Normal;
			double fontsize = 14;
			SolidColorBrush foregrnd = GetBrush(fore);

			// Heading presets override the inherited family and colour as well as size, weight and
			// margin.
			if (core.Capital > 0 && capital_tfs.TryGetValue(core.Capital, out TypefaceInCapital tfc))
			{
				if (tfc.Family != null)
					family = tfc.Family;
				if (tfc.FontSize != null)
					fontsize = tfc.FontSize.Value;
				if (tfc.FontColor != null)
					foregrnd = GetBrush(tfc.FontColor.Value);
				if (tfc.Style != null)
					style = tfc.Style.Value;
				if (tfc.Weight != null)
					weight = tfc.Weight.Value;
				if (tfc.Stretch != null)
					stretch = tfc.Stretch.Value;
				if (tfc.Margin != null)
					this.margin = tfc.Margin.Value;
			}

			// Each count starts at the full length and drops the characters whose range sets a
			// different value, leaving the characters that keep the current default. A range that
			// sets any colour is dropped, even one equal to the default.
			int allcount = sb.Length;
			stretch_count = fontcolor_count = fontsize_count = weight_count = style_count = family_count = allcount;
			foreach (TypefaceInSegment tf in this.tfs)
			{
				if (tf.Family != null && tf.Family != family)
					family_count -= tf.Count;
				if (tf.FontSize != null && tf.FontSize != fontsize)
					fontsize_count -= tf.Count;
				if (tf.FontColor != null)
					fontcolor_count -= tf.Count;
				if (tf.Weight != null && tf.Weight != weight)
					weight_count -= tf.Count;
				if (tf.Style != null && tf.Style != style)
					style_count -= tf.Count;
				if (tf.Stretch != null && tf.Stretch != stretch)
					stretch_count -= tf.Count;
			}
			// A tallied value replaces the default only if it covers strictly more characters. For
			// example, in 10 characters with 6 in Consolas, family_count is 4 and Consolas (6)
			// becomes the base family, so only the other 4 need overrides.
			foreach (var kvp in total_family)
				if (kvp.Value > family_count) { family = kvp.Key; family_count = kvp.Value; }
			foreach (var kvp in total_fontsize)
				if (kvp.Value > fontsize_count) { fontsize = kvp.Key; fontsize_count = kvp.Value; }
			foreach (var kvp in total_foreground)
				if (kvp.Value > fontcolor_count) { foregrnd = GetBrush(kvp.Key); fontcolor_count = kvp.Value; }
			foreach (var kvp in total_style)
				if (kvp.Value > style_count) { style = kvp.Key; style_count = kvp.Value; }
			foreach (var kvp in total_weight)
				if (kvp.Value > weight_count) { weight = kvp.Key; weight_count = kvp.Value; }
			foreach (var kvp in total_stretch)
				if (kvp.Value > stretch_count) { stretch = kvp.Key; stretch_count = kvp.Value; }

			Typeface tf0 = new Typeface(new FontFamily(family), style, weight, stretch);
			FormattedText ftx = new FormattedText(sb.ToString(),
				System.Threading.Thread.CurrentThread.CurrentUICulture,
				FlowDirection.LeftToRight, tf0, fontsize, foregrnd);
			text = ftx;
			// Kept so Apply can skip ranges that match the base style.
			this._default_family = family;
			this._default_style = style;
			this._default_weight = weight;
			this._default_stretch = stretch;
			this._default_fontsize = fontsize;
			this._default_foreground = foregrnd;

			// Overrides go on after the FormattedText exists, in string order.
			foreach (TypefaceInSegment tf in this.tfs)
				Apply(tf);
		}
		/// <summary>
		/// Appends the line's prefix and text, records one segment for them, then recurses into
		/// nested MMDTextLine runs depth-first and ignores other run types. Segments therefore come
		/// out in ascending, non-overlapping order, which the background loop in RenderText relies
		/// on.
		/// </summary>
		protected void BuildIn(MMDTextLine line, StringBuilder sb, List<TypefaceInSegment> tfs)
		{
			if (line == null) return;
			int init = sb.Length;

			// Number -1 adds a bullet and a positive Number adds a numbered prefix. The segment's
			// count includes this prefix, but with empty Text the prefix gets no segment.
			if (line.Number == -1) sb.Append("·  ");
			if (line.Number > 0) sb.AppendFormat("{0}、", line.Number);

			if (!string.IsNullOrEmpty(line.Text))
			{
				sb.Append(line.Text);
				int count = sb.Length - init;
				FontStyle? style = null;
				FontWeight? weight = null;
				FontStretch? stretch = null;
				string family = null;
				double? fontsize = null;
				Color? fontcolor = null, backcolor = null;
				if ((line.TextStyle & Enum_TextStyle.Bold) != 0)
					weight = FontWeights.Bold;
				if ((line.TextStyle & Enum_TextStyle.Itatic) != 0)
					style = FontStyles.Italic;
				if (line.Color is SolidColorBrush)
					fontcolor = (line.Color as SolidColorBrush).Color;
				if (line.FontSize > 0)
					fontsize = line.FontSize;
				if (!string.IsNullOrEmpty(line.FontFamily))
					family = line.FontFamily;
				// Reference text is forced to Consolas at 12 on a light grey box, replacing any
				// family or size set above.
				if (line.Reference > 0)
				{
					family = "Consolas";
					fontsize = 12;
					backcolor = Colors.LightGray;
				}
				// Only ranges that set at least one property are recorded.
				if (weight != null || style != null || stretch != null || family != null || fontsize != null
					|| fontcolor != null || backcolor != null)
					tfs.Add(new TypefaceInSegment()
					{
						Start = init,
						Count = count,
						Family = family,
						Style = style,
						Weight = weight,
						Stretch = stretch,
						FontSize = fontsize,
						FontColor = fontcolor,
						BackColor = backcolor,
					});
			}
			for (int i = 0; i < line.Runs.Count; i++)
			{
				MMDInline mmi = line.Runs[i];
				if (mmi is MMDTextLine)
				{
					MMDTextLine mmtl = mmi as MMDTextLine;
					BuildIn(mmtl, sb, tfs);
				}
			}
			return;
		}
		protected void ClearTotals()
		{
			total_family.Clear();
			total_style.Clear();
			total_weight.Clear();
			total_stretch.Clear();
			total_fontsize.Clear();
			total_foreground.Clear();
		}
		/// <summary>
		/// Adds this segment's length to the tally of each value it sets.
		/// </summary>
		protected void Total(TypefaceInSegment tf)
		{
			if (tf.Family != null)
			{
				if (total_family.ContainsKey(tf.Family))
					total_family[tf.Family] += tf.Count;
				else total_family[tf.Family] = tf.Count;
			}
			if (tf.Style != null)
			{
				if (total_style.ContainsKey(tf.Style.Value))
					total_style[tf.Style.Value] += tf.Count;
				else total_style[tf.Style.Value] = tf.Count;
			}
			if (tf.Weight != null)
			{
				if (total_weight.ContainsKey(tf.Weight.Value))
					total_weight[tf.Weight.Value] += tf.Count;
				else total_weight[tf.Weight.Value] = tf.Count;
			}
			if (tf.Stretch != null)
			{
				if (total_stretch.ContainsKey(tf.Stretch.Value))
					total_stretch[tf.Stretch.Value] += tf.Count;
				else total_stretch[tf.Stretch.Value] = tf.Count;
			}
			if (tf.FontSize != null)
			{
				if (total_fontsize.ContainsKey(tf.FontSize.Value))
					total_fontsize[tf.FontSize.Value] += tf.Count;
				else total_fontsize[tf.FontSize.Value] = tf.Count;
			}
			if (tf.FontColor != null)
			{
				if (total_foreground.ContainsKey(tf.FontColor.Value))
					total_foreground[tf.FontColor.Value] += tf.Count;
				else total_foreground[tf.FontColor.Value] = tf.Count;
			}
		}
		/// <summary>
		/// Sets each differing property on the segment's range; in foreground-only mode, only the
		/// colour is touched.
		/// </summary>
		protected void Apply(TypefaceInSegment tf)
		{
			if (text == null) return;

			if (!this.tf_foreground_only)
			{
				if (tf.Family != null && tf.Family != _default_family)
					text.SetFontFamily(new FontFamily(tf.Family), tf.Start, tf.Count);
				if (tf.Style != null && tf.Style != _default_style)
					text.SetFontStyle(tf.Style.Value, tf.Start, tf.Count);
				if (tf.Weight != null && tf.Weight != _default_weight)
					text.SetFontWeight(tf.Weight.Value, tf.Start, tf.Count);
				if (tf.Stretch != null && tf.Stretch != _default_stretch)
					text.SetFontStretch(tf.Stretch.Value, tf.Start, tf.Count);
				if (tf.FontSize != null && tf.FontSize != _default_fontsize)
					text.SetFontSize(tf.FontSize.Value, tf.Start, tf.Count);
			}
			if (tf.FontColor != null && tf.FontColor != _default_foreground.Color)
				text.SetForegroundBrush(GetBrush(tf.FontColor.Value), tf.Start, tf.Count);
		}
		/// <summary>
		/// A null ctx means measuring: the rect's height grows by the text height plus vertical
		/// margins and nothing is drawn. Otherwise the text is drawn inside the margins. Returns
		/// false when the width or height cannot fit the margins.
		/// </summary>
		public override bool RenderLine(DrawingContext ctx, ref Rect rect)
		{
			if (text == null)
				Build();
			if (text == null) return false;

			Thickness mgn = MarginLine();
			double wd = mgn.Left + mgn.Right + margin.Left + margin.Right;
			double hg = mgn.Top + mgn.Bottom + margin.Top + margin.Bottom;
			if (rect.Width <= wd) return false;

			double my_width = rect.Width - wd, my_height;

			// 量度时的 Rect
			if (ctx == null)
			{
				Rect r0 = new Rect(rect.X + mgn.Left + margin.Left, rect.Y + mgn.Top + margin.Top, my_width, 0);
				RenderText(null, ref r0);
				rect.Height += r0.Height;
				rect.Height += hg;
				return true;
			}
			// 渲染时的 Rect
			if (rect.IsEmpty) return false;
			if (rect.Height <= hg) return false;
			my_height = rect.Height - hg;

			Rect r = new Rect(rect.X + mgn.Left + margin.Left, rect.Y + mgn.Top + margin.Top, my_width, my_height);
			RenderText(ctx, ref r);

			// Uses r as left by RenderText, plus the bottom margins, as the point to consume the
			// outer rect up to.
			ConsumeRect(ref rect, r.Y + mgn.Bottom + margin.Bottom);
			return true;
		}
		/// <summary>
		/// Wraps text to the rect width, resetting MaxTextWidth only when it differs by more than
		/// 0.1 to avoid needless reflow.
		/// </summary>
		protected virtual bool RenderText(DrawingContext ctx, ref Rect rect)
		{
			if (text == null) Build();
			if (text == null) return false;
			if (Math.Abs(rect.Width - text.MaxTextWidth) > 0.1)
				text.MaxTextWidth = rect.Width;

			// 量度时特殊操作
			if (ctx == null)
			{
				rect.Height += text.Height;
				return true;
			}

			Point tl = rect.TopLeft;

			// 正式渲染时的一些特殊操作-selection
			if (this.Reader?.Selection is MDVTextSelection ts)
			{
				if (Inline is MMDInline mi && mi.RawText != null && mi.RawTextIndex >= 0)
				{
					int old_si = _selected_start, old_sc = _selected_count;
					// Both ranges are in raw-text positions with inclusive ends. For example,
					// RawTextIndex 100 and length 10 give 100..109; a selection of 105..120 gives
					// start 5 and count 5.
					int my_start = mi.RawTextIndex, my_end = my_start + text.Text.Length - 1;
					int sel_start = ts.StartIndex, sel_end = ts.EndIndex;
					if (sel_start < 0 || sel_end < 0)
					{
						_selected_start = 0;
						_selected_count = 0;
					}
					else
					{
						int comb_start = Math.Max(my_start, sel_start);
						int comb_end = Math.Min(my_end, sel_end);
						if (comb_start <= comb_end)
						{
							this._selected_start = comb_start - my_start;
							this._selected_count = comb_end - comb_start + 1;
						}
						else
						{
							this._selected_start = 0;
							this._selected_count = 0;
						}
					}
					// On a change, all colours are reset to the base, segment colours are
					// reapplied, and the selection is painted white; exceptions from this are
					// swallowed.
					if (old_si != this._selected_start || old_sc != this._selected_count)
					{
						this.tf_foreground_only = true;
						try
						{
							text.SetForegroundBrush(this._default_foreground);
							foreach (var tfx in this.tfs)
								Apply(tfx);
							text.SetForegroundBrush(GetBrush(_foreground_selected), this._selected_start, this._selected_count);
						}
						catch
						{ }
						this.tf_foreground_only = false;
					}
				}
			}

			// 正式渲染时的一些特殊操作-backcolor
			if (this.tfs.Any(_tf => _tf.BackColor != null))
			{
				// Walks the laid-out lines through the enumerator method MDVTextHitTestor holds,
				// tracking each line's character range and top y.
				System.Collections.IEnumerator lines = MDVTextHitTestor._FormattedText_GetEnumerator.Invoke(this.text, new object[0]) as System.Collections.IEnumerator;
				double my_ytop = tl.Y;
				int my_index = 0, tfindex = 0;
				lines.Reset();
				while (lines.MoveNext())
				{
					TextLine line = lines.Current as TextLine;
					int my_mini = my_index, my_maxi = my_index + line.Length;
					// tfindex persists across lines because segments are ascending; a segment that
					// runs past this line causes a break without advancing, so the next line draws
					// its remainder.
					for (; tfindex < tfs.Count; tfindex++)
					{
						TypefaceInSegment tfs = this.tfs[tfindex];
						int start = tfs.Start, end = tfs.Count + start;
						if (end <= my_mini) continue;
						if (start >= my_maxi) break;
						if (tfs.BackColor != null)
						{
							Brush bg = GetBrush(tfs.BackColor.Value);
							start = Math.Max(start, my_mini);
							end = Math.Min(end, my_maxi);
							double x0 = line.GetDistanceFromCharacterHit(new CharacterHit(start, 0));
							double x1 = line.GetDistanceFromCharacterHit(new CharacterHit(end, 0));
							// Insets the box by 3 on each side and draws it with a corner radius
							// of 2.
							x0 += 3;
							x1 -= 3;
							ctx.DrawRoundedRectangle(bg, null, new Rect(tl.X + x0, my_ytop, x1 - x0, line.Height), 2, 2);
						}
						if (tfs.Start + tfs.Count > my_maxi) break;
					}
					my_ytop += line.Height;
					my_index += line.Length;
				}
			}

			// 渲染-选择状态
			if (this._selected_count > 0)
			{
				Brush bg = GetBrush(_background_selected);
				// A full selection is one rectangle; otherwise each line gets the overlap of its
				// range with the selection.
				if (this._selected_start == 0 && this._selected_count == this.text.Text.Length)
				{
					Rect r = new Rect(rect.X, rect.Y, rect.Width, text.Height);
					ctx.DrawRectangle(bg, null, r);
				}
				else
				{
					System.Collections.IEnumerator lines = MDVTextHitTestor._FormattedText_GetEnumerator.Invoke(this.text, new object[0]) as System.Collections.IEnumerator;
					double my_ytop = tl.Y;
					int my_index = 0;
					lines.Reset();
					while (lines.MoveNext())
					{
						TextLine line = lines.Current as TextLine;
						// The left bound is the later of line start and selection start, and the
						// right bound is the earlier of line end and selection end; a rectangle is
						// drawn only if the result is non-empty.
						int sel_end = Math.Max(my_index, this._selected_start);
						int sel_start = Math.Min(my_index + line.Length, this._selected_start + this._selected_count);
						if (sel_end < sel_start)
						{
							double x0 = line.GetDistanceFromCharacterHit(new CharacterHit(sel_end, 0));
							double x1 = line.GetDistanceFromCharacterHit(new CharacterHit(sel_start, 0));
							ctx.DrawRectangle(bg, null, new Rect(tl.X + x0, my_ytop, x1 - x0, line.Height));
						}
						my_ytop += line.Height;
						my_index += line.Length;
					}
				}
			}
			// Drawn after the highlights so the text sits on top of them.
			ctx.DrawText(text, tl);

			// 渲染-滚动
			if (Reader != null)
			{
				// ScrollIndex is a fractional raw-text position: text before it stays visible and
				// the rest is painted over with the background.
				double scrollidx = Reader.ScrollIndex;
				if (Inline is MMDInline mi && mi.RawText != null && mi.RawTextIndex >= 0)
				{
					int my_start = mi.RawTextIndex, my_end = my_start + text.Text.Length;
					Brush bk = GetBackground();
					if (scrollidx <= my_start)
						ctx.DrawRectangle(bk, null, rect);
					else if (scrollidx >= my_end)
					{ }
					else
					{
						// Relative to the start of this text. For example, 12.25 with character 12
						// at x 100 and character 13 at x 108 starts the cover at 102.
						scrollidx -= my_start;
						// 逐行绘制
						System.Collections.IEnumerator lines = MDVTextHitTestor._FormattedText_GetEnumerator.Invoke(this.text, new object[0]) as System.Collections.IEnumerator;
						double my_ytop = tl.Y;
						int my_index = 0;
						lines.Reset();
						Brush sbrush = GetScrollingBrush(bk);
						while (lines.MoveNext())
						{
							TextLine line = lines.Current as TextLine;
							int my_mini = my_index, my_maxi = my_index + line.Length;
							Rect line_rect = new Rect(tl.X + line.Start, my_ytop, line.Width, line.Height);
							if (scrollidx <= my_mini)
							{
								// 这一行及之后行都不渲染
								ctx.DrawRectangle(bk, null, line_rect);
							}
							else if (scrollidx >= my_maxi)
							{
								// 之前行不渲染
							}
							else
							{
								int scrlidxscrl = (int)scrollidx;
								double scrollsubidx = scrollidx - scrlidxscrl;

								double? xxxx = null;

								try
								{
									double xx0 = line.GetDistanceFromCharacterHit(new CharacterHit(scrlidxscrl, 0));
									double xx1 = line.GetDistanceFromCharacterHit(new CharacterHit(scrlidxscrl + 1, 0));

									double x0 = line_rect.X + xx0 + (xx1 - xx0) * scrollsubidx;
									Rect rf = new Rect(x0, line_rect.Y, line_rect.Right - x0, line_rect.Height);
									ctx.DrawRectangle(bk, null, rf);
									xxxx = x0;
								}
								catch
								{ }

								// Before the cover, a gradient up to 40 wide fades the text,
								// clipped to the line edges.
								try
								{
									// 绘制渐变色
									if (sbrush != null && xxxx != null)
									{
										double x0 = xxxx.Value;
										double xmax = 40;
										xmax = Math.Min(xmax, x0 - line_rect.Left);
										xmax = Math.Min(xmax, line_rect.Right - x0);
										if (xmax > 0)
										{
											Rect rt = new Rect(x0 - xmax, line_rect.Y, xmax, line_rect.Height);
											ctx.DrawRectangle(sbrush, null, rt);
										}
									}
								}
								catch
								{ }
							}
							my_ytop += line.Height;
							my_index += line.Length;
						}
					}
				}
			}
			// Records the drawing position and registers the line for the next hit tester.
			lastrenderredpos = tl;
			renderreds.Add(this);

			ConsumeRect(ref rect, tl.Y + text.Height);
			return true;
		}
		/// <summary>
		/// Mirrors Build's table rule (row 0 is the caption, odd rows use content, even rows use
		/// alternate) or uses the nearest paragraph background, defaulting to white; a table
		/// without columns does not stop the walk.
		/// </summary>
		protected virtual Brush GetBackground()
		{
			MDVElement last = this;
			for (MDVElement ele = Parent; ele != null; last = ele, ele = ele.Parent)
			{
				if (ele is MDVTable)
				{
					MDVTable tbl = ele as MDVTable;
					if (tbl.Columns.Count > 0)
					{
						int count = last.IndexOfParent / tbl.Columns.Count;
						if (count == 0) return tbl.CaptionBackground;
						if ((count & 1) == 1) return tbl.ContentBackground;
						return tbl.ContentAlterBackground;
					}
				}
				if (ele is MDVParagraph)
				{
					MDVParagraph pvp = ele as MDVParagraph;
					if (pvp.Background != null) return pvp.Background;
				}
			}
			return Brushes.White;
		}
		/// <summary>
		/// Only solid backgrounds get a fade gradient; for any other brush, null disables the fade.
		/// </summary>
		protected virtual Brush GetScrollingBrush(Brush bg)
		{
			if (!(bg is SolidColorBrush)) return null;
			return GetGrad((bg as SolidColorBrush).Color);
		}
	}
}
