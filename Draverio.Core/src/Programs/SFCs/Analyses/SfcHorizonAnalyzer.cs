/*
 * Analyses one horizontal row y of an SFC between columns x0 and x1 to decide whether a horizontal
 * line of a given type can be placed there. The constructor scans the row once, collecting the
 * shooters reaching up and down and the non-VLine units on the row; these three lists are the
 * state that every later method reads. AssertInsert chooses a placement (joining an existing
 * HLine, InsertBefore, InsertAfter or Occupied) by building SfcHorizonContext objects with the
 * fill and occupy helpers, shaping them with _MultiOneFirst and checking them with Assert. Each
 * helper first builds dense per-column lists indexed by offset from x0, then compacts them onto
 * the context through _SaveUp or _SaveDown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections;

using Draverio.Common;
using Draverio.Common.Programs.SFCs;
using Draverio.Common.Programs.SFCs.Analyses;

namespace Draverio.Core.Programs.SFCs.Analyses
{
    /// <summary>
    /// 水平線上にある全ユニットを解析するための実装クラス。
    /// </summary>
    public class SfcHorizonAnalyzer : ISfcHorizonAnalyzer, IDisposable
    {
        /// <summary>
        /// 親SFCを参照または設定する。
        /// </summary>
        private ISfc parent;

        /// <summary>
        /// Y座標を参照または設定する。
        /// </summary>
        private int y;

        /// <summary>
        /// 挿入できると推定される最も左の座標を参照または設定する。
        /// </summary>
        private int x0;

        /// <summary>
        /// 挿入できると推定される最も右の座標を参照または設定する。
        /// </summary>
        private int x1;

        /// <summary>
        /// 上方向に伸びている全線情報を参照または設定する。
        /// </summary>
        private List<ISfcShooter> ups;

        /// <summary>
        /// 下方向に伸びている全線情報を参照または設定する。
        /// </summary>
        private List<ISfcShooter> downs;

        /// <summary>
        /// 線上にあるユニットの全情報を参照または設定する。
        /// </summary>
        private List<ISfcUnit> occupieds;

        /// <summary>
        /// 初期化を行う。
        /// </summary>
        /// <param name="_parent">引数を代入するメンバー「親SFC」。</param>
        /// <param name="_y">引数を代入するメンバー「Y座標」。</param>
        /// <param name="_x0">引数を代入するメンバー「挿入箇所」。</param>
        /// <param name="_x1">引数を代入するメンバー「挿入箇所」。</param>
        public SfcHorizonAnalyzer(ISfc _parent, int _y, int _x0, int _x1)
        {
            parent = _parent;
            y = _y;
            x0 = _x0;
            x1 = _x1;
            ups = new List<ISfcShooter>();
            downs = new List<ISfcShooter>();
            occupieds = new List<ISfcUnit>();
            // Initialize runs last because it reads parent, y, x0 and x1 and appends to the three
            // lists, so all of them must already be assigned.
            Initialize();
        }

        /// <summary>
        /// オブジェクトが使うリソースを解放する。
        /// </summary>
        public void Dispose()
        {
            // After this every list field is null, so calling AssertInsert, AssertExists or any
            // fill helper afterwards would throw a NullReferenceException.
            ups?.Clear();
            downs?.Clear();
            occupieds?.Clear();
            parent = null;
            ups = null;
            downs = null;
            occupieds = null;
        }

        /// <summary>
        /// 親SFCを取得する。
        /// </summary>
        public Common.Programs.SFCs.ISfc Parent
        {
            get { return parent; }
        }

        /// <summary>
        /// Y座標を取得する。
        /// </summary>
        public int Y
        {
            get { return y; }
        }
        /// <summary>
        /// 挿入できると推定される最も左の座標を取得する。
        /// </summary>
        public int X0
        {
            get { return x0; }
        }

        /// <summary>
        /// 挿入できると推定される最も右の座標を取得する。
        /// </summary>
        public int X1
        {
            get { return x1; }
        }

        /// <summary>
        /// 初期化を行う。
        /// </summary>
        protected void Initialize()
        {
            // The range is inclusive at both ends and scanned left to right, so occupieds ends up
            // ordered by ascending X with at most one unit per column.
            for (int x = x0; x <= x1; x++) {
                ISfcShooter up = parent.Shooter(x, y, Enum_ISfcDirect.Up);
                ISfcShooter down = parent.Shooter(x, y, Enum_ISfcDirect.Down);
                ISfcUnit occupied = parent[x, y];

                if (up != null) {
                    ups.Add(up);
                }
                if (down != null) {
                    downs.Add(down);
                }
                // VLine units are left out, so vertical lines crossing the row never count as
                // occupying it.
                if (occupied != null &&
                    occupied.Type.E != Enum_SfcType.VLine) {
                    occupieds.Add(occupied);
                }
            }
        }

        /// <summary>
        /// 指定したHLineを水平線に挿入可能であるかどうかを判定する。
        /// </summary>
        /// <param name="linetype">HLineの型。</param>
        /// <returns>挿入可能性表現の分析結果。</returns>
        public ISfcHorizonContext AssertInsert(ISfcType linetype)
        {
            // The checks run in a fixed order, and the first one that decides returns:
            // incompatible HLines, HLines not linking left, joining an existing HLine,
            // InsertBefore, InsertAfter, and finally the Occupied fallback.
            ISfcUnit occupied;
            // Rejects the first HLine whose type differs from the requested line type; the Invalid
            // context carries an OccupiedInvalid error at that unit's cell.
            if ((occupied = occupieds.FirstOrDefault(
                (ISfcUnit oc) =>
                    oc.Type.IsHLine && !(oc.Type.E == linetype.E))) != null) {
                // 線型の異なるHLineが存在する場合
                return _CreateErroredInsert(Enum_SfcError.OccupiedInvalid,
                                            occupied);
            }

            // Any HLine on the row that does not link left is rejected in the same way.
            if ((occupied = occupieds.FirstOrDefault((ISfcUnit oc) =>
                oc.Type.IsHLine && !oc.IsLinkTo(Enum_ISfcDirect.Left))) != null) {
                // 左に伸びていない、右にあるHLine
                return _CreateErroredInsert(Enum_SfcError.OccupiedInvalid,
                                            occupied);
            }

            // From here every HLine on the row has the requested type and links left, so the
            // insert is judged against the line already there.
            if (occupieds.FirstOrDefault(
                (ISfcUnit oc) => oc.Type.IsHLine) != null) {
                // HLineが線上にある場合

                if ((occupied = occupieds.FirstOrDefault(
                    (ISfcUnit oc) => !oc.Type.IsLine)) != null) {
                    // HLine以外のものが乗っていたら
                    return _CreateErroredInsert(Enum_SfcError.OccupiedInvalid,
                                                occupied);
                }
                // Because occupieds is ordered by X, topts is the rightmost unit that does not
                // link right, the right end of the existing line; if every unit links right,
                // control falls to the error below.
                var topts = occupieds.LastOrDefault(
                    (ISfcUnit oc) => !oc.IsLinkTo(Enum_ISfcDirect.Right));
                if (topts != null) {
                    // まだ挿入可能な場合
                    int x = topts.X, next;
                    // Walks left from that end while the cell links left, stopping on an empty
                    // cell or on one that does not; e.g. with x = 6 and cells 6 and 5 linking left
                    // but 4 not, next ends at 4, giving the range 4..6. The walk is not bounded by
                    // x0.
                    for (next = x;
                        parent[next, y]?.IsLinkTo(Enum_ISfcDirect.Left) ?? false;
                        next--) ;
                    // 対象とする範囲は最も左の線の終点から
                    // 最も右の線の起点までのものとなる
                    // 挿入可能性を計算させる
                    SfcHorizonAnalyzer correct = new SfcHorizonAnalyzer(parent, y, next, x);
                    // A new analyzer over next..x judges the existing line as if it were already
                    // placed; the cast requires AssertExists to return an SfcHorizonContext.
                    var insert = (SfcHorizonContext)correct.AssertExists(
                        linetype);
                    if (!insert.IsValid)
                        return insert;
                    // For OneMulti the downward entries, and for MultiOne the upward entries, of
                    // this analyzer's own x0..x1 range are appended to the narrower context; other
                    // shapes are left unchanged.
                    switch (insert.GetStruct()) {
                        case Enum_SfcHorizonStruct.OneMulti:
                            _FillDown(insert);
                            break;
                        case Enum_SfcHorizonStruct.MultiOne:
                            _FillUp(insert);
                            break;
                    }
                    // The rules are checked again after the append, since the added entries can
                    // break them; a failure is stored on the context rather than returned as an
                    // Invalid one.
                    var inserterror = Assert(insert, linetype);
                    if (inserterror != null) {
                        insert.Error = inserterror;
                    }
                    return insert;
                }
                // No right end was found: the row's first unit is reported, and it exists because
                // an HLine was found above.
                return _CreateErroredInsert(Enum_SfcError.OccupiedInvalid,
                                            occupieds.FirstOrDefault());
            }

            // With a non-line unit on the row, InsertBefore is tried first: the upper side comes
            // from shooters only, while the occupied units form the lower side.
            if ((occupied = occupieds.FirstOrDefault(
                (ISfcUnit oc) => !oc.Type.IsLine)) != null) {
                // 埋まっているものがある場合は左下に流し込む

                var opt2 = new SfcHorizonContext(
                    this, Enum_SfcHorizonContext.InsertBefore);
                _FillUp(opt2);
                _OccupyDown(opt2);
                _MultiOneFirst(opt2);
                
                // A context is returned only when it passes both Assert and IsValid; otherwise the
                // InsertAfter attempt follows.
                if (Assert(opt2, linetype) == null && opt2.IsValid) {
                    // 左下に流し込めて、不正がないなら
                    return opt2;   // ここで終了
                }
            }

            // Same condition as above, so this runs only after InsertBefore was rejected; it
            // mirrors that attempt, with the occupied units forming the upper side.
            if ((occupied = occupieds.FirstOrDefault(
                (ISfcUnit oc) => !oc.Type.IsLine)) != null) {
                // 埋まっているものがある場合は左上に流し込む

                var opt3 = new SfcHorizonContext(
                    this, Enum_SfcHorizonContext.InsertAfter);
                _OccupyUp(opt3);
                _FillDown(opt3);
                _MultiOneFirst(opt3);
                
                if (Assert(opt3, linetype) == null && opt3.IsValid) {
                    // 左上に流し込めて、不正がないなら
                    return opt3;   // ここで終了
                }
            }

            // Fallback for a row with no non-line unit, or when both attempts failed: both sides
            // come from shooters only, and unlike the attempts above the context is returned even
            // with an error set on it.
            var opt1 = new SfcHorizonContext(
                this, Enum_SfcHorizonContext.Occupied);
            _FillUp(opt1);
            _FillDown(opt1);
            _MultiOneFirst(opt1);

            var error = Assert(opt1, linetype);
            if (error != null) {
                opt1.Error = error;
            }
            return opt1;
        }

        /// <summary>
        /// 水平線分が既に存在しているかのように判定する。
        /// </summary>
        /// <param name="linetype">ルールを適応する線型</param>
        /// <returns>挿入可能性表現の分析結果。</returns>
        public ISfcHorizonContext AssertExists(ISfcType linetype)
        {
            // Treats the row's units as already placed: each side lists only the columns whose
            // unit links that way, using the shooter's start unit where one exists, and the result
            // is then checked by Assert.
            var opt1 = new SfcHorizonContext(
                this, Enum_SfcHorizonContext.Occupied);
            _OccupyApply(opt1);

            var error = Assert(opt1, linetype);
            if (error != null) {
                opt1.Error = error;
            }
            return opt1;
        }

        /// <summary>
        /// 指定した水平線配置に対し、解析を行う。
        /// </summary>
        /// <param name="insert">参照する水平線配置情報。</param>
        /// <param name="linetype">ルールを適応する線型。</param>
        /// <returns>解析結果情報。</returns>
        public ISfcError Assert(ISfcHorizonContext insert, ISfcType linetype)
        {
            // 左座標が最初にないといけない
            if (insert.Ups.Count() == 0 ||
                insert.Ups[0].X != insert.X0) {
                // The first upward entry must sit at column X0, and the error points to the cell
                // just above it; e.g. with X0 = 3 and Ups starting at X = 5 the check fails here.
                return new SfcError(Enum_SfcError.ConnectionInvalid,
                                    parent,
                                    new SfcPoint {
                                        X = insert.X0,
                                        Y = insert.Y - 1
                                    });
            }
            // The same rule applies to the downward side, reported at the cell just below X0.
            if (insert.Downs.Count() == 0 ||
                insert.Downs[0].X != insert.X0) {
                return new SfcError(Enum_SfcError.ConnectionInvalid,
                                    parent,
                                    new SfcPoint {
                                        X = insert.X0,
                                        Y = insert.Y + 1
                                    });
            }

            // ルールを照合する
            bool isS2T = insert.IsStepToTran(linetype);

            // Entries without a unit (placeholders) are skipped, so only real units are matched.
            // For a step-to-transition line every upper unit must be Step or Start; otherwise
            // every upper unit must be Tran.
            for (int i = 0; i < insert.Ups.Count(); i++) {
                ISfcUnit item = insert.UpUnits[i];
                ISfcPoint pt = insert.Ups[i];
                if (item != null) {
                    if (isS2T) {
                        // ステップからトランジションの線型に対して
                        // ステップまたは終端ステップが存在しない場合エラー
                        if ((item.Type.E != Enum_SfcType.Step &&
                            item.Type.E != Enum_SfcType.Start)) {
                            return new SfcError(Enum_SfcError.ConnectionInvalid,
                                                parent, pt);
                        }
                        continue;
                    }

                    // トランジションがあるだけで他のものはエラー
                    if (item.Type.E != Enum_SfcType.Tran) {
                        return new SfcError(Enum_SfcError.ConnectionInvalid,
                                            parent, pt);
                    }
                }
            }
            // Lower side: Tran for a step-to-transition line, otherwise Step, End or Jump. The
            // first unit that breaks the rule is reported at its recorded point.
            for (int i = 0; i < insert.Downs.Count(); i++) {
                ISfcUnit item = insert.DownUnits[i];
                ISfcPoint pt = insert.Downs[i];
                if (item != null) {
                    if (isS2T) {
                        // ステップからトランジションの線型に対して
                        // トランジションが存在しない場合エラー
                        if ((item.Type.E != Enum_SfcType.Tran)) {
                            return new SfcError(Enum_SfcError.ConnectionInvalid,
                                                parent, pt);
                        }
                        continue;
                    }

                    // ステップ、終了分岐、ジャンプがあるだけで他のものはエラー
                    if (item.Type.E != Enum_SfcType.Step &&
                        item.Type.E != Enum_SfcType.End &&
                        item.Type.E != Enum_SfcType.Jump) {
                        return new SfcError(Enum_SfcError.ConnectionInvalid,
                                            parent, pt);
                    }
                }
            }
            // null means no rule was broken; callers store any non-null result on the context's
            // Error.
            return null;
        }

        /// <summary>
        /// 水平線の上書き情報に対して、空いているところを雛形で埋める。
        /// </summary>
        /// <param name="ctx">対象及び参照する水平線の上書き情報。</param>
        protected void _FillUp(ISfcHorizonContext ctx)
        {
            // Fills dense per-column scratch lists first, then _SaveUp compacts them onto ctx; the
            // other context-level helpers below follow the same pattern.
            var n_ups = new List<ISfcUnit>();
            var n_pts = new List<ISfcPoint>();
            _FillUp(n_ups, n_pts);
            _SaveUp(ctx, n_ups, n_pts);
        }

        /// <summary>
        /// 水平線の上書き情報に対して、空いているところを雛形で埋める。
        /// </summary>
        /// <param name="ctx">対象及び参照する水平線の上書き情報。</param>
        protected void _FillDown(ISfcHorizonContext ctx)
        {
            var n_ups = new List<ISfcUnit>();
            var n_pts = new List<ISfcPoint>();
            _FillDown(n_ups, n_pts);
            _SaveDown(ctx, n_ups, n_pts);
        }

        /// <summary>
        /// 水平線の上書き情報に対して、空いているところを上方向雛形で埋め、
        /// 埋まっているところは上方向空き線型で埋める。
        /// </summary>
        /// <param name="ctx">対象及び参照する水平線の上書き情報。</param>
        protected void _OccupyUp(ISfcHorizonContext ctx)
        {
            // Order matters: shooters fill the lists first, then occupied units overwrite any
            // shooter in the same column, with their point one row above the unit.
            var n_ups = new List<ISfcUnit>();
            var n_pts = new List<ISfcPoint>();
            _FillUp(n_ups, n_pts);
            _OccupyUp(n_ups, n_pts);
            _SaveUp(ctx, n_ups, n_pts);
        }

        /// <summary>
        /// 水平線の上書き情報に対して、空いているところを下方向雛形で埋め、
        /// 埋まっているところは下方向空き線型で埋める。
        /// </summary>
        /// <param name="ctx">対象及び参照する水平線の上書き情報。</param>
        protected void _OccupyDown(ISfcHorizonContext ctx)
        {
            var n_ups = new List<ISfcUnit>();
            var n_pts = new List<ISfcPoint>();
            _FillDown(n_ups, n_pts);
            _OccupyDown(n_ups, n_pts);
            _SaveDown(ctx, n_ups, n_pts);
        }

        /// <summary>
        /// 水平線の上書き情報に対して、空いているところは存在せず、
        /// 挿入したい線型の接続状態や線型に応じて埋める。
        /// </summary>
        /// <param name="ctx">対象及び参照する水平線の上書き情報。</param>
        protected void _OccupyApply(ISfcHorizonContext ctx)
        {
            // Both sides share the scratch lists, so they are cleared between passes; without this
            // the down pass would save the upward entries a second time.
            var n_ups = new List<ISfcUnit>();
            var n_pts = new List<ISfcPoint>();
            _OccupyApplyUp(n_ups, n_pts);
            _SaveUp(ctx, n_ups, n_pts);
            n_ups.Clear();
            n_pts.Clear();
            _OccupyApplyDown(n_ups, n_pts);
            _SaveDown(ctx, n_ups, n_pts);
        }

        /// <summary>
        /// コンテキストを精密化させる。
        /// </summary>
        /// <param name="ctx">精密化させるコンテキスト。</param>
        protected void _MultiOneFirst(ISfcHorizonContext ctx)
        {
            // With more than one upward entry, the downward side is cut to its first entry, or
            // gets a placeholder at X0 if it is empty, and upward placeholders are added so the
            // side spans X0 to X1. E.g. X0 = 2, X1 = 7, Ups at 2 and 5, Downs at 2 and 6 give Ups
            // 2, 5, 7 and Downs 2.
            if (ctx.Ups.Count() > 1) {
                while (ctx.Downs.Count() > 1) {
                    // The unit list is trimmed in step with the point list, so index i keeps
                    // naming the same entry in both.
                    ctx.Downs.RemoveAt(ctx.Downs.Count() - 1);
                    ctx.DownUnits.RemoveAt(ctx.DownUnits.Count() - 1);
                }
                if (ctx.Downs.Count() == 0) {
                    ctx.Downs.Insert(0, new SfcPoint {
                        X = ctx.X0,
                        Y = ctx.Y + 1
                    });
                    // Placeholders have a null unit, so Assert checks only their position, not a
                    // unit type.
                    ctx.DownUnits.Insert(0, null);
                }
                if (ctx.Ups.Count() == 0 ||
                    ctx.Ups.FirstOrDefault().X != ctx.X0) {
                    ctx.Ups.Insert(0, new SfcPoint {
                        X = ctx.X0,
                        Y = ctx.Y - 1
                    });
                    ctx.UpUnits.Insert(0, null);
                }
                if (ctx.Ups.Count() == 0 ||
                    ctx.Ups.LastOrDefault().X != ctx.X1) {
                    ctx.Ups.Add(new SfcPoint {
                        X = ctx.X1,
                        Y = ctx.Y - 1
                    });
                    ctx.UpUnits.Add(null);
                }
                return;
            }
            // Otherwise the upward side keeps at most one entry, with a placeholder at X0 if it is
            // empty, and the downward side is stretched to both ends with placeholders.
            while (ctx.Ups.Count() > 1) {
                ctx.Ups.RemoveAt(ctx.Ups.Count() - 1);
                ctx.UpUnits.RemoveAt(ctx.UpUnits.Count() - 1);
            }
            if (ctx.Ups.Count() == 0) {
                ctx.Ups.Insert(0, new SfcPoint {
                    X = ctx.X0,
                    Y = ctx.Y - 1
                });
                ctx.UpUnits.Insert(0, null);
            }
            if (ctx.Downs.Count() == 0 ||
                ctx.Downs.FirstOrDefault().X != ctx.X0) {
                ctx.Downs.Insert(0, new SfcPoint {
                    X = ctx.X0,
                    Y = ctx.Y + 1
                });
                ctx.DownUnits.Insert(0, null);
            }
            if (ctx.Downs.Count() == 0 ||
                ctx.Downs.LastOrDefault().X != ctx.X1) {
                ctx.Downs.Add(new SfcPoint {
                    X = ctx.X1,
                    Y = ctx.Y + 1
                });
                ctx.DownUnits.Add(null);
            }
        }

        /// <summary>
        /// 指定したエラー種別に応じたSFCエラーを生成する。
        /// </summary>
        /// <param name="error">エラーの種別。</param>
        /// <param name="unit">エラーのあるユニット。</param>
        /// <returns>生成したエラー。</returns>
        protected SfcHorizonContext _CreateErroredInsert(
            Enum_SfcError error, ISfcUnit unit)
        {
            // The unit's own cell is used as the error point.
            return _CreateErroredInsert(error, new SfcPoint {
                X = unit.X,
                Y = unit.Y
            });
        }

        /// <summary>
        /// 指定したエラー種別に応じたSFCエラーを生成する。
        /// </summary>
        /// <param name="error">エラーの種別。</param>
        /// <param name="pt">エラーのある座標。</param>
        /// <returns>生成したエラー。</returns>
        protected SfcHorizonContext _CreateErroredInsert(
            Enum_SfcError error, ISfcPoint pt)
        {
            // Builds an Invalid context and sets only its Error here.
            return new SfcHorizonContext(this, Enum_SfcHorizonContext.Invalid) {
                Error = new SfcError(error, parent, pt)
            };
        }

        /// <summary>
        /// 空いているとみなして上に雛形を充填する。
        /// </summary>
        /// <param name="units">充填先。</param>
        /// <param name="pts">充填先。</param>
        protected void _FillUp(IList<ISfcUnit> units, IList<ISfcPoint> pts)
        {
            // Each shooter goes to its column offset from x0, and its point is its start unit's
            // cell. E.g. with x0 = 3, a shooter at X = 5 goes to index 2 and indices 0 and 1 are
            // padded with null. Columns left of x0 are skipped, and a later shooter in the same
            // column overwrites an earlier one.
            foreach (ISfcShooter shooter in ups) {
                int pos = shooter.X - x0;
                if (pos < 0) continue;
                // Both lists are padded together, so they stay the same length, which _SaveUp and
                // _SaveDown rely on.
                for (; pos >= units.Count(); units.Add(null)) ;
                for (; pos >= pts.Count(); pts.Add(null)) ;

                units[pos] = shooter.Start;
                pts[pos] = new SfcPoint
                {
                    X = units[pos].X,
                    Y = units[pos].Y
                };
            }
        }

        /// <summary>
        /// 空いているとみなして下に雛形を充填する。
        /// </summary>
        /// <param name="units">充填先。</param>
        /// <param name="pts">充填先。</param>
        protected void _FillDown(IList<ISfcUnit> units, IList<ISfcPoint> pts)
        {
            // Same as the upward fill, but over the downward shooters.
            foreach (ISfcShooter shooter in downs) {
                int pos = shooter.X - x0;
                if (pos < 0) continue;
                for (; pos >= units.Count(); units.Add(null)) ;
                for (; pos >= pts.Count(); pts.Add(null)) ;

                units[pos] = shooter.Start;
                pts[pos] = new SfcPoint
                {
                    X = units[pos].X,
                    Y = units[pos].Y
                };
            }
        }

        /// <summary>
        /// 埋まっているとみなして上に雛形を充填する。
        /// </summary>
        /// <param name="units">充填先。</param>
        /// <param name="pts">充填先。</param>
        protected void _OccupyUp(IList<ISfcUnit> units, IList<ISfcPoint> pts)
        {
            // Each occupied unit goes to its column offset from x0, with its point one row above
            // the unit.
            foreach (ISfcUnit unit in occupieds) {
                int pos = unit.X - x0;
                if (pos < 0) continue;
                for (; pos >= units.Count(); units.Add(null)) ;
                for (; pos >= pts.Count(); pts.Add(null)) ;

                units[pos] = unit;
                pts[pos] = new SfcPoint
                {
                    X = unit.X,
                    Y = unit.Y - 1
                };
            }
        }

        /// <summary>
        /// 埋まっているとみなして下に充填する。
        /// </summary>
        /// <param name="units">充填先。</param>
        /// <param name="pts">充填先。</param>
        protected void _OccupyDown(IList<ISfcUnit> units, IList<ISfcPoint> pts)
        {
            // As the upward version, but with the point one row below the unit.
            foreach (ISfcUnit unit in occupieds) {
                int pos = unit.X - x0;
                if (pos < 0) continue;
                for (; pos >= units.Count(); units.Add(null)) ;
                for (; pos >= pts.Count(); pts.Add(null)) ;

                units[pos] = unit;
                pts[pos] = new SfcPoint
                {
                    X = unit.X,
                    Y = unit.Y + 1
                };
            }
        }

        /// <summary>
        /// 埋まっているとみなして上に適応して充填する。
        /// </summary>
        /// <param name="units">充填先。</param>
        /// <param name="pts">充填先。</param>
        protected void _OccupyApplyUp(IList<ISfcUnit> units, IList<ISfcPoint> pts)
        {
            // The first pass marks only columns whose unit links up, storing a point above the
            // unit with no unit; these marks gate the second pass.
            foreach (ISfcUnit unit in occupieds) {
                if (unit.IsLinkTo(Enum_ISfcDirect.Up)) {
                    int pos = unit.X - x0;
                    if (pos < 0) continue;
                    for (; pos >= units.Count(); units.Add(null)) ;
                    for (; pos >= pts.Count(); pts.Add(null)) ;
                    
                    pts[pos] = new SfcPoint {
                        X = unit.X, Y = unit.Y - 1
                    };
                }
            }

            foreach (ISfcShooter shooter in ups) {
                int pos = shooter.X - x0;
                if (pos < 0) continue;
                for (; pos >= units.Count(); units.Add(null)) ;
                for (; pos >= pts.Count(); pts.Add(null)) ;
                // A shooter is used only where the first pass marked its column, and it replaces
                // the mark with its start unit and that unit's cell; marked columns without a
                // shooter keep a null unit.
                if (pts[pos] != null) {
                    units[pos] = shooter.Start;
                    pts[pos] = new SfcPoint
                    {
                        X = units[pos].X,
                        Y = units[pos].Y
                    };
                }
            }
        }

        /// <summary>
        /// 埋まっているとみなして下に適応して充填する。
        /// </summary>
        /// <param name="units">充填先。</param>
        /// <param name="pts">充填先。</param>
        protected void _OccupyApplyDown(IList<ISfcUnit> units, IList<ISfcPoint> pts)
        {
            // Downward mirror of the upward apply: marks the cells below units that link down,
            // then lets shooters in marked columns supply their start units.
            foreach (ISfcUnit unit in occupieds) {
                if (unit.IsLinkTo(Enum_ISfcDirect.Down)) {
                    int pos = unit.X - x0;
                    if (pos < 0) continue;
                    for (; pos >= units.Count(); units.Add(null)) ;
                    for (; pos >= pts.Count(); pts.Add(null)) ;

                    pts[pos] = new SfcPoint {
                        X = unit.X, Y = unit.Y + 1
                    };
                }
            }

            foreach (ISfcShooter shooter in downs) {
                int pos = shooter.X - x0;
                if (pos < 0) continue;
                for (; pos >= units.Count(); units.Add(null)) ;
                for (; pos >= pts.Count(); pts.Add(null)) ;
                if (pts[pos] != null) {
                    units[pos] = shooter.Start;
                    pts[pos] = new SfcPoint
                    {
                        X = units[pos].X,
                        Y = units[pos].Y
                    };
                }
            }
        }

        /// <summary>
        /// 指定したユニットと座標群を、参照コンテキストの情報に対して
        /// 十分な長さであれば上向きの記録を行う。
        /// </summary>
        /// <param name="insert">記録先コンテキスト。</param>
        /// <param name="units">記録するユニットの配列。</param>
        /// <param name="pts">記録する座標の配列。</param>
        protected void _SaveUp(
            ISfcHorizonContext insert, IList<ISfcUnit> units, IList<ISfcPoint> pts)
        {
            // Compacts the dense lists: columns with neither a unit nor a point are dropped, and
            // the rest are appended left to right, keeping Ups and UpUnits index-aligned as Assert
            // and _MultiOneFirst expect.
            for (int i = 0; i < units.Count(); i++) {
                if (units[i] != null || pts[i] != null) {
                    insert.Ups.Add(pts[i]);
                    insert.UpUnits.Add(units[i]);
                }
            }
        }

        /// <summary>
        /// 指定したユニットと座標群を、参照コンテキストの情報に対して
        /// 十分な長さであれば下向きの記録を行う。
        /// </summary>
        /// <param name="insert">記録先コンテキスト。</param>
        /// <param name="units">記録するユニットの配列。</param>
        /// <param name="pts">記録する座標の配列。</param>
        protected void _SaveDown(
            ISfcHorizonContext insert, IList<ISfcUnit> units, IList<ISfcPoint> pts)
        {
            // Downward counterpart, filling Downs and DownUnits in the same aligned way.
            for (int i = 0; i < units.Count(); i++) {
                if (units[i] != null || pts[i] != null) {
                    insert.Downs.Add(pts[i]);
                    insert.DownUnits.Add(units[i]);
                }
            }
        }
    }
}
