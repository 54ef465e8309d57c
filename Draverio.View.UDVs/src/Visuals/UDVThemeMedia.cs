/*
 * Holds the axis timelines for one route theme and can derive them from an expected 2D shape. The
 * constructor picks which axes exist for the theme in Initialize, then Reset seeds each axis with
 * a default line curve over 0 to 10000. KnifeCutExpectedShape later replaces those timelines with
 * per-segment lines: it walks the shape's outline and calls KnifeCutPoint2D once per point. Each
 * KnifeCutPoint2D call closes the open line on every axis at the new time and opens a zero-length
 * one. The control data list is the state that all these steps share, and GetValue, GetStartTime
 * and GetEndTime read it back.
 */
using Draverio.Common.MotionControls.GCode;
using Draverio.Common.UDVs.Objects;
using Draverio.Common.Maths.Geometries;
using Draverio.GCode.Executes;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace Draverio.View.UDVs.Visuals
{
    /// <summary>
    /// UDV主题媒体
    /// </summary>
    public class UDVThemeMedia : IUDVThemeMedia, IGExecutionMedia
    {
        /// <summary>
        /// 记录主题枚举。
        /// </summary>
        private Enum_RouteTheme e;

        /// <summary>
        /// 刀具
        /// </summary>
        private IGKnife knife;
        /// <summary>
        /// 备料
        /// </summary>
        private IGMaterial material;
        /// <summary>
        /// 预期料件
        /// </summary>
        private IGMaterial expectedshape;
        /// <summary>
        /// 运动数据列表
        /// </summary>
        private List<IGMotion> motions = new List<IGMotion>();
        /// <summary>
        /// 变量数据列表
        /// </summary>
        private Dictionary<string, IList<IGVariableChange>> variablerecords = new Dictionary<string, IList<IGVariableChange>>();
        /// <summary>
        /// 控制数据表
        /// </summary>
        private List<IUDVThemeControlData> controldatas = new List<IUDVThemeControlData>();

        /// <summary>
        /// 进给倍率
        /// 作为预览UDV数据的时候需设置为大于0。
        /// </summary>
        private double lengthspan = 1;

        /// <summary>
        /// 构造
        /// </summary>
        /// <param name="_e">主题枚举</param>
        public UDVThemeMedia(Enum_RouteTheme _e)
        {
            // The theme must be stored first because Initialize and Reset both switch on it; there
            // is no setter, so it stays fixed for the instance.
            e = _e;

            // Initialize has to fill the control data list before Reset runs, because Reset only
            // loops over what is already in that list and would otherwise do nothing.
            Initialize();
            Reset(0, 10000);
        }

        /// <summary>
        /// 是否是运行时数据。
        /// false为UI绑定数据，产生于设计画面的UDV设置应用操作。
        /// true为生成的GCode执行操作的数据。
        /// </summary>
        public bool IsRuntime
        {
            // These flags return constants, so every instance reports design-time, 2D, player data
            // with positions shown; only Is2D is virtual and can be overridden.
            get => false;
        }
        /// <summary>
        /// 是否为2D模式。
        /// </summary>
        public virtual bool Is2D
        {
            get => true;
        }
        /// <summary>
        /// 使用Motions进行变量数据写入。
        /// </summary>
        public bool IsUseMotions
        {
            get => false;
        }
        /// <summary>
        /// 只给播放器使用的标识。
        /// </summary>
        public bool IsPlayer
        {
            get => true;
        }
        /// <summary>
        /// 显示实际坐标。
        /// 暗示编辑器不需要显示与坐标相关的额外信息（不大于理解）。
        /// </summary>
        public bool IsShowPosition
        {
            get => true;
        }
        /// <summary>
        /// 获取主题枚举。
        /// </summary>
        public Enum_RouteTheme E
        {
            get => e;
        }
        /// <summary>
        /// 获取运动数据列表。
        /// </summary>
        public IList<IGMotion> Motions
        {
            // The live list is returned, not a copy, so callers that edit it change this media's
            // own state; the same holds for VariableRecords and ControlDatas.
            get => motions;
        }
        /// <summary>
        /// 获取变量数据列表。
        /// </summary>
        public IDictionary<string, IList<IGVariableChange>> VariableRecords
        {
            get => variablerecords;
        }
        /// <summary>
        /// 控制数据表
        /// </summary>
        public IList<IUDVThemeControlData> ControlDatas
        {
            get => controldatas;
        }
        /// <summary>
        /// 刀具
        /// </summary>
        public IGKnife Knife
        {
            get => knife;
            set => knife = value;
        }
        /// <summary>
        /// 备料
        /// GCO文件的执行将使用指定的该物料。
        /// </summary>
        public IGMaterial Material
        {
            get => material;
            set => material = value;
        }
        /// <summary>
        /// 预期料件
        /// 编辑UDV数据时，以此为基础生成刀具切割路径参考。
        /// </summary>
        public IGMaterial ExpectedShape
        {
            get => expectedshape;
            set => expectedshape = value;
        }
        /// <summary>
        /// 路径
        /// G代码执行单位。
        /// </summary>
        public double LengthSpan
        {
            get => lengthspan;
            set => lengthspan = value;
        }

        /// <summary>
        /// 获取对应轴的值。
        /// </summary>
        /// <param name="time">特定时刻</param>
        /// <param name="name">轴名称</param>
        public double? GetValue(string name, double time)
        {
            // A null or empty name returns null before ToLower, which would throw on null.
            if (string.IsNullOrEmpty(name))
                return null;

            IUDVThemeControlData controldata = null;

            // Matching ignores case, so "_X" and "_x" both work. Only knife axes can be reached by
            // name, so MaterialC can't be read here. An axis the theme lacks, such as "_y" under
            // KnifeHorizontalMove_MaterialRotate, falls through to the null return.
            switch (name.ToLower())
            {
                case "_x":
                    controldata = controldatas.FirstOrDefault(_data => _data.E == Enum_UDVThemeControlData.KnifeX);
                    break;
                case "_y":
                    controldata = controldatas.FirstOrDefault(_data => _data.E == Enum_UDVThemeControlData.KnifeY);
                    break;
                case "_z":
                    controldata = controldatas.FirstOrDefault(_data => _data.E == Enum_UDVThemeControlData.KnifeZ);
                    break;
                case "_a":
                    controldata = controldatas.FirstOrDefault(_data => _data.E == Enum_UDVThemeControlData.KnifeA);
                    break;
                case "_b":
                    controldata = controldatas.FirstOrDefault(_data => _data.E == Enum_UDVThemeControlData.KnifeB);
                    break;
                case "_c":
                    controldata = controldatas.FirstOrDefault(_data => _data.E == Enum_UDVThemeControlData.KnifeC);
                    break;
                default:
                    break;
            }

            if (controldata == null)
                return null;

            return controldata.GetValue(time);
        }

        /// <summary>
        /// 获取数据起点时刻。
        /// </summary>
        public double GetStartTime()
        {
            // Only the first control data is read; under both handled themes that is MaterialC,
            // since Initialize adds it first. An empty list, as for any other theme, gives 0.
            return ControlDatas.FirstOrDefault()?.GetStartTime() ?? 0;
        }
        /// <summary>
        /// 获取数据终点时刻。
        /// </summary>
        public double GetEndTime()
        {
            // Same first-entry rule as GetStartTime; an empty list gives 5000.
            return ControlDatas.FirstOrDefault()?.GetEndTime() ?? 5000;
        }

        /// <summary>
        /// 初始化数据并填充基本参数。
        /// </summary>
        protected void Initialize()
        {
            // Themes other than these two leave the list as it was, which is empty for a new
            // instance, so Reset and the cutting methods then have no axes to work on.
            switch (e)
            {
                case Enum_RouteTheme.KnifeHorizontalMove_MaterialRotate:
                    controldatas.Clear();
                    controldatas.Add(new UDVThemeControlData(Enum_UDVThemeControlData.MaterialC));
                    controldatas.Add(new UDVThemeControlData(Enum_UDVThemeControlData.KnifeX));
                    break;
                case Enum_RouteTheme.KnifeVerticalMove_MaterialRotate:
                    controldatas.Clear();
                    controldatas.Add(new UDVThemeControlData(Enum_UDVThemeControlData.MaterialC));
                    controldatas.Add(new UDVThemeControlData(Enum_UDVThemeControlData.KnifeX));
                    controldatas.Add(new UDVThemeControlData(Enum_UDVThemeControlData.KnifeY));
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// 重设UDV需要的数据
        /// UDV数据设置界面重置数据使用，此方法会重设ControlData,造成之前的旧数据无法保存，慎用。
        /// </summary>
        public void Reset(double timestart, double timeend)
        {
            // Each axis is rebuilt from one fresh curve. With the constructor's span of 0 to
            // 10000, MaterialC gets a line through the values 0 and 360, and each knife linear
            // axis gets a flat line at 0.
            foreach (UDVThemeControlData controldata in controldatas)
            {
                switch (controldata.E)
                {
                    case Enum_UDVThemeControlData.MaterialC:
                        switch (e)
                        {
                            case Enum_RouteTheme.KnifeHorizontalMove_MaterialRotate:
                            case Enum_RouteTheme.KnifeVerticalMove_MaterialRotate:
                                controldata.Curves.Clear();
                                controldata.Curves.Add(UDVPolygonExpression.CreateLine(timestart, timeend, 0, 360));
                                controldata.BuildFromCurves();
                                break;
                            default:
                                break;
                        }

                        break;
                    case Enum_UDVThemeControlData.KnifeX:
                    case Enum_UDVThemeControlData.KnifeY:
                    case Enum_UDVThemeControlData.KnifeZ:
                        switch (e)
                        {
                            case Enum_RouteTheme.KnifeHorizontalMove_MaterialRotate:
                            case Enum_RouteTheme.KnifeVerticalMove_MaterialRotate:
                                controldata.Curves.Clear();
                                controldata.Curves.Add(UDVPolygonExpression.CreateLine(timestart, timeend, 0, 0));
                                controldata.BuildFromCurves();
                                break;
                            default:
                                break;
                        }

                        break;
                    // The knife rotation axes, and any other kind, keep their curves unchanged.
                    case Enum_UDVThemeControlData.KnifeA:
                    case Enum_UDVThemeControlData.KnifeB:
                    case Enum_UDVThemeControlData.KnifeC:
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// 根据预期料件切割生成路径实际值。
        /// 会读取参考料件走一刀。
        /// 可能会抛出错误，请注意使用时重置。
        /// </summary>
        public void KnifeCutExpectedShape()
        {
            KnifeCutExpectedShape(GetStartTime(), GetEndTime());
        }
        /// <summary>
        /// 根据预期料件切割生成路径实际值。
        /// 会读取参考料件走一刀。
        /// 可能会抛出错误，请注意使用时重置。
        /// </summary>
        /// <param name="timestart">数据起始</param>
        /// <param name="timeend">数据终止</param>
        public void KnifeCutExpectedShape(double timestart, double timeend)
        {
            try
            {
                // If the expected shape is null or not a 2D model material, the method does
                // nothing and the existing lines are left as they are.
                if (expectedshape is IGModel2DMaterial)
                {
                    var mb = ((IGModel2DMaterial)expectedshape).ModelBuilder;

                    if (mb is IGModel2DBuilderFromCAD)
                    {
                        var cad = (IGModel2DBuilderFromCAD)mb;

                        // The six components of the CAD transform are narrowed to float to build
                        // the MatrixF that GetOutline takes.
                        var wtransform = cad.Transform;
                        var transform = new MatrixF((float)wtransform.M11, (float)wtransform.M12, (float)wtransform.M21, (float)wtransform.M22, (float)wtransform.OffsetX, (float)wtransform.OffsetY);

                        // The knife is dereferenced here with half its Size.X. A null knife
                        // throws, and the catch below then resets the axes.
                        mb = cad.CAD.GetOutline(knife.Size.X / 2, 1, transform).CreateBuilder(1);
                    }

                    if (mb != null)
                    {
                        // For example, with a span of 0 to 10000 and 4 segments, spanTime is 2500,
                        // so points fall at 0, 2500, 5000 and 7500, and the closing point falls at
                        // 10000.
                        double spanTime = (timeend - timestart) / mb.GetSegmentCount();

                        foreach (UDVThemeControlData controldata in controldatas)
                        {
                            // Lines are cleared first so that the first KnifeCutPoint2D call on
                            // each axis finds none and opens a fresh line instead of extending
                            // stale ones.
                            controldata.Lines.Clear();
                        }

                        // Only each segment's start point is cut; its end is given by the next
                        // segment's start.
                        for (int index = 0; index < mb.GetSegmentCount(); index++)
                        {
                            mb.GetSegment(index, out var p1, out var p2);
                            KnifeCutPoint2D(timestart + spanTime * index, p1);
                        }
                        // The start of segment 0 is cut again at timeend, so the path returns to
                        // where it began and the last segment gets its own span.
                        mb.GetSegment(0, out var p, out var _);
                        KnifeCutPoint2D(timeend, p);

                        foreach (UDVThemeControlData controldata in controldatas)
                        {
                            // With N segments each axis holds N+1 lines, the last a zero-length
                            // one opened by the closing point. One line or fewer means that axis
                            // got no span at all.
                            if (controldata.Lines.Count() <= 1)
                            {
                                throw new Exception(string.Format("没有成功生成轴({0})", controldata.Name));
                            }

                            // This drops the trailing zero-length line, so each timeline ends at
                            // timeend.
                            controldata.Lines.RemoveAt(controldata.Lines.Count() - 1);

                            controldata.IvUpdated();
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Any failure, including those thrown by KnifeCutPoint2D, reseeds the default
                // curves over the same span before rethrowing, so the axes are not left
                // half-filled.
                Reset(timestart, timeend);

                throw e;
            }
        }
        /// <summary>
        /// 以2D形式切割出一个点
        /// </summary>
        /// <param name="time">时刻</param>
        /// <param name="p">实际坐标</param>
        protected void KnifeCutPoint2D(double time, Point p)
        {
            // Themes other than these two ignore the point and add no lines.
            switch (e)
            {
                case Enum_RouteTheme.KnifeHorizontalMove_MaterialRotate:
                    // The material's centre is the pivot for every conversion below, so it must be
                    // set.
                    if (material == null)
                        throw new Exception("找不到物料。");

                    // Only GSquireKnife is handled; any other knife type throws.
                    if (knife is GSquireKnife)
                    {
                        // Theme O drives no knife Y, so the knife moves along the line Y = 0, and
                        // minrange is that line's offset below the stock centre, the centre Y. The
                        // knife then meets the point along a tangent.
                        Point c = new Point(material.Center.X, material.Center.Y);
                        Vector v = p - c;
                        double radius = v.Length;
                        double minrange = c.Y;

                        // A point nearer than minrange cannot be reached, and Acos of a ratio
                        // above 1 or below -1 would give NaN.
                        if (radius < Math.Abs(minrange))
                            throw new Exception("存在切不到的向心过进路径。");

                        // With centre (0, 3) and p (5, 3): radius is 5, minrange is 3, Atan2 gives
                        // 0, offset is Acos(0.6) ≈ 53.13 and x is 4. So rotate becomes 53.13 and
                        // the knife X becomes centre X + 4.
                        double rotate = Math.Atan2(v.Y, v.X) / Math.PI * 180;
                        double offset = Math.Acos(minrange / radius) / Math.PI * 180;
                        double x = Math.Sqrt(Math.Pow(radius, 2) - Math.Pow(minrange, 2));
                        rotate = rotate + offset;

                        // This wraps rotate into [0, 360), for example -30 to 330. Atan2 gives at
                        // most ±180 and the offset lies in [0, 180], so each loop runs at most
                        // once here.
                        for (; rotate >= 360; rotate -= 360)
                        { }
                        for (; rotate < 0; rotate += 360)
                        { }

                        x = material.Center.X + x;

                        // The as-cast yields null for a missing axis and also for other
                        // IUDVThemeControlData types; the checks below turn both cases into
                        // errors.
                        var X_cd = controldatas.FirstOrDefault(_cd => _cd.E == Enum_UDVThemeControlData.KnifeX) as UDVThemeControlData;
                        var O_cd = controldatas.FirstOrDefault(_cd => _cd.E == Enum_UDVThemeControlData.MaterialC) as UDVThemeControlData;

                        if (X_cd == null)
                            throw new Exception("找不到刀具移动轴。");
                        if (O_cd == null)
                            throw new Exception("找不到物料旋转轴。");

                        // The open line from the previous point is stretched to end at this time
                        // and value.
                        if (X_cd.Lines.Count() > 0)
                        {
                            UDVThemeControlData.Line X = X_cd.Lines.LastOrDefault();
                            X.EndTime = time;
                            X.EndValue = x;
                        }
                        {
                            // A zero-length line at (time, x) is always appended; the next point
                            // stretches it, or KnifeCutExpectedShape drops it if it is the last.
                            UDVThemeControlData.Line X = new UDVThemeControlData.Line(time, time, x, x);
                            X_cd.Lines.Add(X);
                        }


                        if (O_cd.Lines.Count() > 0)
                        {
                            UDVThemeControlData.Line O = O_cd.Lines.LastOrDefault();
                            // The new angle is shifted by whole turns until it lies within 180 of
                            // the previous point's value, so the axis takes the short way round;
                            // for example, after 350 a new 10 becomes 370.
                            for (; rotate - O.StartValue >= 180; rotate -= 360)
                            { }
                            for (; rotate - O.StartValue <= -180; rotate += 360)
                            { }
                            O.EndTime = time;
                            O.EndValue = rotate;
                        }
                        {
                            UDVThemeControlData.Line O = new UDVThemeControlData.Line(time, time, rotate, rotate);
                            O_cd.Lines.Add(O);
                        }

                        return;
                    }
                    else
                        throw new Exception("刀具太复杂。");
                case Enum_RouteTheme.KnifeVerticalMove_MaterialRotate:
                    if (material == null)
                        throw new Exception("找不到物料。");

                    if (knife is GSquireKnife)
                    {
                        Point c = new Point(material.Center.X, material.Center.Y);
                        Vector v = p - c;
                        double radius = v.Length;
                        // In theme R the knife stays on the centre X at distance radius below the
                        // centre Y. The rotation is the Atan2 angle, unwrapped against the previous
                        // point as in theme O.
                        double rotate = Math.Atan2(v.Y, v.X) / Math.PI * 180;
                        // With centre (0, 3) and p (0, 8): radius is 5 and rotate is 90, so the
                        // knife sits at X 0 and Y -2.
                        double x = material.Center.X;
                        double y = material.Center.Y - radius;

                        var X_cd = controldatas.FirstOrDefault(_cd => _cd.E == Enum_UDVThemeControlData.KnifeX) as UDVThemeControlData;
                        var Y_cd = controldatas.FirstOrDefault(_cd => _cd.E == Enum_UDVThemeControlData.KnifeY) as UDVThemeControlData;
                        var O_cd = controldatas.FirstOrDefault(_cd => _cd.E == Enum_UDVThemeControlData.MaterialC) as UDVThemeControlData;

                        if (X_cd == null)
                            throw new Exception("找不到刀具X轴。");
                        if (Y_cd == null)
                            throw new Exception("找不到刀具Y轴。");
                        if (O_cd == null)
                            throw new Exception("找不到物料旋转轴。");

                        // X, Y and MaterialC each use the same close-then-open step as in the
                        // theme above.
                        if (X_cd.Lines.Count() > 0)
                        {
                            UDVThemeControlData.Line X = X_cd.Lines.LastOrDefault();
                            X.EndTime = time;
                            X.EndValue = x;
                        }
                        UDVThemeControlData.Line X1 = new UDVThemeControlData.Line(time, time, x, x);
                        X_cd.Lines.Add(X1);

                        if (Y_cd.Lines.Count() > 0)
                        {
                            UDVThemeControlData.Line Y = Y_cd.Lines.LastOrDefault();
                            Y.EndTime = time;
                            Y.EndValue = y;
                        }
                        UDVThemeControlData.Line Y1 = new UDVThemeControlData.Line(time, time, y, y);
                        Y_cd.Lines.Add(Y1);

                        if (O_cd.Lines.Count() > 0)
                        {
                            UDVThemeControlData.Line O = O_cd.Lines.LastOrDefault();
                            for (; rotate - O.StartValue >= 180; rotate -= 360)
                            { }
                            for (; rotate - O.StartValue <= -180; rotate += 360)
                            { }
                            O.EndTime = time;
                            O.EndValue = rotate;
                        }
                        UDVThemeControlData.Line O1 = new UDVThemeControlData.Line(time, time, rotate, rotate);
                        O_cd.Lines.Add(O1);

                        return;
                    }
                    else
                        throw new Exception("刀具太复杂。");
                default:
                    break;
            }
        }

        /// <summary>
        /// 内容改变事件。
        /// </summary>
        public event EventHandler Updated;
        /// <summary>
        /// 引发内容改变事件。
        /// </summary>
        public void IvUpdated()
        {
            // Raises Updated with this media as the sender; having no subscribers is allowed.
            Updated?.Invoke(this, new EventArgs());
        }
    }
}
