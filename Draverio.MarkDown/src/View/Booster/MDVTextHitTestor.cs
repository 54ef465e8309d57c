/*
 * Maps points in page coordinates to character positions inside rendered text lines. The
 * constructor snapshots every line that has formatted text into a TextContext, holding its last
 * rendered position and a box of MaxTextWidth by Height, sorted by top. Each query binary-searches
 * for the last context whose top is at or above the point. It then walks backward while the
 * previous context's bottom reaches the current top, so it scans one band of vertically
 * overlapping lines. HitTest reads the individual TextLines through FormattedText's non-public
 * GetEnumerator, obtained by reflection.
 */
using System.Linq;
using System.Collections.Generic;
using Draverio.MarkDown.Core;

namespace Draverio.MarkDown.View.Booster
{
    using System;
    using System.Windows;
    using System.Reflection;
    using System.Windows.Media;
    using System.Windows.Documents;
    using System.Windows.Media.TextFormatting;

    /// <summary>
    /// テキストのヒットテスティングを実施します。
    /// </summary>
    public class MDVTextHitTestor : IDisposable
    {
        /// <summary>
        /// FormattedText.GetEnumeratorメソッドを取得します。
        /// </summary>
        public static readonly MethodInfo _FormattedText_GetEnumerator = typeof(FormattedText).GetMethod(
            "GetEnumerator", BindingFlags.Instance | BindingFlags.NonPublic);

        /// <summary>
        /// ページを取得設定します。
        /// </summary>
        private MDVFlowDocumentPage page;
        /// <summary>
        /// TextLineのリストを取得します。
        /// </summary>
        private readonly List<TextContext> tcs = new List<TextContext>();

        /// <summary>
        /// MDVTextHitTestorクラスの新しいインスタンスを生成します。
        /// </summary>
        /// <param name="lines">テキスト行のコレクション。</param>
        public MDVTextHitTestor(IEnumerable<MDVTextLine> lines)
        {
            // Lines that are null or have no Text become null and are filtered out, so every
            // stored context has a core with text.
            tcs.AddRange(
                lines.Select(delegate (MDVTextLine _line)
                {
                    if (_line == null)
                        return null;
                    if (_line.Text == null)
                        return null;

                    TextContext ctx = new TextContext();
                    ctx.core = _line;

                    // Boxes use the position recorded at the last render, so a hit tester built
                    // before a re-render describes the older layout.
                    Point p = _line.LastRenderredPos;
                    ctx.rect = new Rect(p, new Size(_line.Text.MaxTextWidth, _line.Text.Height));

                    return ctx;
                }).Where(_tc => _tc != null));

            // The binary searches in every query depend on this ascending order by top.
            tcs.Sort((_tc0, _tc1) => _tc0.rect.Y.CompareTo(_tc1.rect.Y));
        }

        /// <summary>
        /// インスタンスによって使用されているリソースを解放します。
        /// </summary>
        public void Dispose()
        {
            // Drops the page and all contexts. Every later query then returns false through the
            // empty-list check.
            this.page = null;
            tcs.Clear();
        }
        /// <summary>
        /// ページを取得設定します。
        /// </summary>
        public MDVFlowDocumentPage Page
        {
            get { return page; }
            set { page = value; }
        }

        /// <summary>
        /// point内に含まれている要素を、ヒットテストします。
        /// ベストヒットではなく、点領域内のものだけ返すため、確実に一致しているか判定できます。
        /// </summary>
        /// <param name="vp">テストする2次元座標。</param>
        /// <param name="tp">ヒットした要素。</param>
        /// <returns>ヒットしたかどうか。</returns>
        public bool HitTest(Point vp, out MDVElementPointer tp)
        {
            // Passing no selection disables the nearest-edge fallback, so only exact hits succeed.
            return HitTest(vp, out tp, null);
        }
        /// <summary>
        /// point内に含まれている要素を、ヒットテストします。
        /// ベストヒットではなく、点領域内のものだけ返すため、確実に一致しているか判定できます。
        /// </summary>
        /// <param name="vp">テストする2次元座標。</param>
        /// <param name="tp">ヒットした要素。</param>
        /// <param name="sel">テキスト選択メソッド。</param>
        /// <returns>ヒットしたかどうか。</returns>
        public bool HitTest(Point vp, out MDVElementPointer tp, MDVTextSelection sel)
        {
            // tp stays default whenever the method returns false.
            tp = default(MDVElementPointer);

            if (tcs.Count == 0)
                return false;

            int i = 0, j = tcs.Count - 1;

            while (i < j)
            {
                // The midpoint rounds up so that i = _m always moves the range forward. With tops
                // 0, 20, 40 and vp.Y 25: _m = 1 sets i to 1, then _m = 2 sets j to 1, leaving i =
                // 1. A point above every line leaves i at 0.
                int _m = (i + j + 1) / 2;

                if (tcs[_m].rect.Y <= vp.Y)
                    i = _m;
                else
                    j = _m - 1;
            }

            // The starting index is kept because the loop below consumes i and the selection
            // fallback restarts from here.
            int m = i;

            for (; i >= 0; i--)
            {
                var _tc = tcs[i];

                if (_tc.core.Text != null)
                {
                    // Any exception from reflection or line access is caught and the context
                    // counts as a miss.
                    try
                    {
                        if (vp.X >= _tc.rect.Left && vp.X <= _tc.rect.Right)
                        {
                            var e = _FormattedText_GetEnumerator.Invoke(_tc.core.Text, new object[0]) as System.Collections.IEnumerator;

                            // y tracks the top of each wrapped TextLine, starting at the box top
                            // and growing by each line's height.
                            var y = _tc.rect.Top;
                            e.Reset();

                            while (e.MoveNext())
                            {
                                var line = e.Current as TextLine;

                                if (vp.Y >= y && vp.Y <= y + line.Height)
                                {
                                    // x is measured from the line's own start offset inside the
                                    // box, so indented lines are handled.
                                    var x = vp.X - _tc.rect.X - line.Start;

                                    if (x <= line.Width)
                                    {
                                        var hit = line.GetCharacterHitFromDistance(x);

                                        if (hit.FirstCharacterIndex >= 0)
                                        {
                                            tp = new MDVElementPointer(_tc.core, hit.FirstCharacterIndex);
                                            return true;
                                        }
                                    }
                                }

                                // Once the point lies above the current line's top, later lines
                                // are lower still, so the scan stops.
                                if (vp.Y < y)
                                    break;

                                y += line.Height;
                            }
                        }
                    }
                    catch
                    {
                    }
                }

                // Stops when the previous context ends above this one's top, so the walk covers
                // only the overlapping band.
                if (i == 0 || tcs[i - 1].rect.Bottom < _tc.rect.Top)
                    break;
            }

            // テキストが選択中の時、最も位置が近いのを出す。
            if (sel?.IsSelecting == true)
            {
                // During a selection a point in a gap still resolves, to the nearest line edge on
                // the point's row. d holds the smallest horizontal distance found so far.
                MDVElementPointer etp = default(MDVElementPointer);
                double d = double.MaxValue;

                for (i = m; i >= 0; i--)
                {
                    var _tc = tcs[i];

                    if (_tc.core.Text != null)
                    {
                        try
                        {
                            var e = _FormattedText_GetEnumerator.Invoke(_tc.core.Text, new object[0]) as System.Collections.IEnumerator;

                            var y = _tc.rect.Top;
                            // len is the character offset of the current TextLine's start within
                            // the formatted text.
                            int len = 0;

                            e.Reset();

                            while (e.MoveNext())
                            {
                                var line = e.Current as TextLine;

                                if (vp.Y >= y && vp.Y <= y + line.Height)
                                {
                                    var x = vp.X - _tc.rect.X - line.Start;

                                    // A point left of the line maps to the line's first character.
                                    // A point right of the line maps to len plus the line's
                                    // length. Points horizontally inside a line are not considered
                                    // here.
                                    if (x <= 0)
                                    {
                                        x = -x;

                                        if (x < d)
                                        {
                                            d = x;
                                            etp = new MDVElementPointer(_tc.core, len);
                                        }
                                    }
                                    else if (x >= line.Width)
                                    {
                                        x -= line.Width;

                                        if (x < d)
                                        {
                                            d = x;
                                            etp = new MDVElementPointer(_tc.core, len + line.Length);
                                        }
                                    }
                                }

                                if (vp.Y < y)
                                    break;

                                y += line.Height;
                                len += line.Length;
                            }
                        }
                        catch
                        {
                        }
                    }

                    if (i == 0 || tcs[i - 1].rect.Bottom < _tc.rect.Top)
                        break;
                }

                // A null Element means no row in the band contained the point's Y.
                if (etp.Element != null)
                {
                    tp = etp;
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// vy以下+1行目で最初のX位置にある要素を返します。
        /// </summary>
        /// <param name="vy">Base横位置。</param>
        /// <param name="tp">ヒットした要素。</param>
        /// <returns>ヒットしたかどうか。</returns>
        public bool HeadFromY(double vy, out MDVElementPointer tp)
        {
            tp = default(MDVElementPointer);

            if (tcs.Count == 0)
                return false;

            int i = 0, j = tcs.Count - 1;

            while (i < j)
            {
                int _m = (i + j + 1) / 2;

                if (tcs[_m].rect.Y <= vy)
                    i = _m;
                else
                    j = _m - 1;
            }

            TextContext etc = null;

            // When i is 0, which also happens for a point above every line, the band is scanned
            // forward from the first context. Otherwise it is scanned backward. Either way the
            // leftmost box wins.
            if (i == 0)
            {
                for (; i < tcs.Count; i++)
                {
                    var _tc = tcs[i];

                    if (etc == null || etc.rect.X > _tc.rect.X)
                        etc = _tc;

                    if (i + 1 >= tcs.Count)
                        break;

                    var _tcn = tcs[i + 1];

                    if (_tc.rect.Bottom < _tcn.rect.Top)
                        break;
                }
            }
            else
            {
                for (; i >= 0; i--)
                {
                    var _tc = tcs[i];

                    if (etc == null || etc.rect.X > _tc.rect.X)
                        etc = _tc;

                    if (i - 1 < 0 || tcs[i - 1].rect.Bottom < _tc.rect.Top)
                        break;
                }
            }

            if (etc == null)
                return false;

            // Offset 0 points at the first character of the leftmost line.
            tp = new MDVElementPointer(etc.core, 0);
            return true;
        }
        /// <summary>
        /// vy以下+1行目で最後のX位置にある要素を返します。
        /// </summary>
        /// <param name="vy">Base横位置。</param>
        /// <param name="tp">ヒットした要素。</param>
        /// <returns>ヒットしたかどうか。</returns>
        public bool TailFromY(double vy, out MDVElementPointer tp)
        {
            tp = default(MDVElementPointer);

            if (tcs.Count == 0)
                return false;

            int i = 0, j = tcs.Count - 1;

            while (i < j)
            {
                int _m = (i + j + 1) / 2;

                if (tcs[_m].rect.Y <= vy)
                    i = _m;
                else
                    j = _m - 1;
            }

            TextContext etc = null;

            for (; i >= 0; i--)
            {
                var _tc = tcs[i];

                if (_tc.core.Text != null)
                {
                    // Picks the context whose box reaches furthest right within the band.
                    if (etc == null || etc.rect.Right < _tc.rect.Right)
                        etc = _tc;
                }

                if (i - 1 < 0 || tcs[i - 1].rect.Bottom < _tc.rect.Top)
                    break;
            }

            if (etc == null)
                return false;

            // An offset equal to the text length points just past the last character.
            tp = new MDVElementPointer(etc.core, etc.core.Text.Text.Length);
            return true;
        }

        /// <summary>
        /// FormattedTextとRect。
        /// </summary>
        private class TextContext
        {
            /// <summary>
            /// rect starts as Rect.Empty, but the constructor sets it for every stored context.
            /// </summary>
            public MDVTextLine core;
            public Rect rect = Rect.Empty;
        }
    }
}
