/*
 * Describes one cycle of a flying-shear cam along an x axis: pre-wait, accelerate, synchronous,
 * decelerate, positive-to-negative, return, and negative-to-positive segments, with the return
 * length derived from the total. The y lengths for accelerate, synchronous and decelerate come
 * from GetYZone3. Both GetKeyPoints and GetDimension use them, so the drawn key points and the
 * plot bounds agree. Every public setter goes through a virtual _Set method that stores the field
 * and then raises the base notifications. The binary, CSV, tree and key-point byte formats each
 * keep their own fixed field order, which the matching save and load pairs must share.
 */
using Draverio.Common.IO;
using Draverio.Common.Programs.Ladders;
using Draverio.Core.Programs.Ladders.LadExs.TECAMs.Curves;
using System.Collections.Generic;

namespace Draverio.Core.Programs.Ladders.LadExs.TECAMs.Follows
{
    /// <summary>
    /// 飞剪参数
    /// </summary>
    public class FollowParams : TECAMDataSet
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public FollowParams() : base()
        {
            // 良好的默认初始化
            xtotallen = 1000;
            // xprewaitlen is never set here, so it starts at 0. With these defaults XBackLen =
            // 1000 - 0 - 5×100 = 500.
            xaccelen = 100;
            xsynclen = 100;
            xdecelen = 100;
            xntoplen = 100;
            xptonlen = 100;
            ylimitlen = 2000.0;
        }

        /// <summary>
        /// 枚举类型
        /// </summary>
        public override Enum_TECAMDataSet E { get { return Enum_TECAMDataSet.Follow; } }

        /// <summary>
        /// [属性]x轴总长度[mm]
        /// 包含 加速段、同步段、减速段、负正过渡段、返回段
        /// </summary>
        public double XTotalLen
        {
            get { return xtotallen; }
            // Assigning through the property runs the virtual _SetXTotalLen, which also raises the
            // notifications. Code that writes the field directly skips them.
            set { _SetXTotalLen(value); }
        }
        /// <summary>
        /// [属性]x轴总长度[mm]
        /// 包含 加速段、同步段、减速段、负正过渡段、返回段
        /// </summary>
        double xtotallen;

        /// <summary>
        /// [属性]x轴 预等待距离长度，飞行剪在像素同步完毕后，等待判断时间的运动距离[mm]
        /// </summary>
        public double XPreWaitLen
        {
            get { return xprewaitlen; }
            set { _SetXPreWaitLen(value); }
        }
        /// <summary>
        /// [属性]x轴 预等待距离长度，飞行剪在像素同步完毕后，等待判断时间的运动距离[mm]
        /// </summary>
        double xprewaitlen;

        /// <summary>
        /// [属性]x轴加速段长度[mm]
        /// </summary>
        public double XAcceLen
        {
            get { return xaccelen; }
            set { _SetXAcceLen(value); }
        }
        /// <summary>
        /// [属性]x轴加速段长度[mm]
        /// </summary>
        double xaccelen;

        /// <summary>
        /// [属性]x轴同步段长度[mm]
        /// </summary>
        public double XSyncLen
        {
            get { return xsynclen; }
            set { _SetXSyncLen(value); }
        }
        /// <summary>
        /// [属性]x轴同步段长度[mm]
        /// </summary>
        double xsynclen;

        /// <summary>
        /// [属性]x轴减速段长度[mm]
        /// </summary>
        public double XDeceLen
        {
            get { return xdecelen; }
            set { _SetXDeceLen(value); }
        }
        /// <summary>
        /// [属性]x轴减速段长度[mm]
        /// </summary>
        double xdecelen;

        /// <summary>
        /// [属性]x轴正转负过渡段长度[mm]
        /// </summary>
        public double XPToNLen
        {
            get { return xptonlen; }
            set { _SetXPToNLen(value); }
        }
        /// <summary>
        /// [属性]x轴正转负过渡段长度[mm]
        /// </summary>
        double xptonlen;

        /// <summary>
        /// [属性]x轴负转正过渡段长度[mm]
        /// </summary>
        public double XNToPLen
        {
            get { return xntoplen; }
            set { _SetXNToPLen(value); }
        }
        /// <summary>
        /// [属性]x轴负转正过渡段长度[mm]
        /// </summary>
        double xntoplen;

        /// <summary>
        /// [属性(只读)]x轴返回段长度[mm]
        /// </summary>
        public double XBackLen
        {
            // This value is derived on each read and is never stored or serialized. Nothing clamps
            // it, so it drops below zero once the other six segments add up to more than
            // XTotalLen.
            get { return xtotallen - xprewaitlen - xaccelen - xsynclen - xdecelen - xptonlen - xntoplen; }
        }

        /// <summary>
        /// [属性]y轴限制长度[mm]
        /// 判断该长度是否处于加速段+同步段+减速段的长度计算中
        /// 判断为真时，把加速段+减速段限制到对应y轴长度
        /// </summary>
        public double YLimitLen
        {
            get { return ylimitlen; }
            set {  _SetYLimitLen(value); }
        }
        /// <summary>
        /// [属性]y轴限制长度[mm]
        /// </summary>
        double ylimitlen;
       
        /// <summary>
        /// [方法]获取y轴的3个分区
        /// </summary>
        /// <param name="yaccelen">y轴加速段长度[mm] - 输出值</param>
        /// <param name="ysynclen">y轴同步段长度[mm] - 输出值</param>
        /// <param name="ydecelen">y轴减速段长度[mm] - 输出值</param>
        protected void GetYZone3(out double yaccelen, out double ysynclen, out double ydecelen)
        {
            // Accelerate and decelerate each take half their x length, while the synchronous
            // segment keeps its full length. With the defaults this gives 50, 100 and 50.
            yaccelen = xaccelen / 2;
            ysynclen = xsynclen;
            ydecelen = xdecelen / 2;
            // The limit applies only when the three y parts together reach YLimitLen. The
            // synchronous part is then kept whole, and the remaining room is split between the
            // accelerate and decelerate parts in their original ratio.
            if (yaccelen + ysynclen + ydecelen >= YLimitLen)
            {
                // Example: parts 50, 100 and 50 with YLimitLen 150 give yaccelen =
                // (150-100)×50/100 = 25. Then ydecelen = 150-100-25 = 25, so the total is exactly
                // 150.
                yaccelen = (YLimitLen - ysynclen) * yaccelen / (yaccelen + ydecelen);
                ydecelen = YLimitLen - ysynclen - yaccelen;
            }
        }

        /// <summary>
        /// [方法(虚触发)]属性改写[XTotalLen]
        /// </summary>
        /// <param name="value">数值</param>
        protected virtual void _SetXTotalLen(double value)
        {
            // Each setter follows the same order: store the field, pass the property name to
            // IvProp, then call IvCurveUpdated. An override can wrap or replace this sequence.
            xtotallen = value;
            IvProp("XTotalLen");
            IvCurveUpdated();
        }
        /// <summary>
        /// [方法(虚触发)]属性改写[XPreWaitLen]
        /// </summary>
        /// <param name="value">数值</param>
        protected virtual void _SetXPreWaitLen(double value )
        {
            xprewaitlen = value;
            IvProp("XPreWaitLen");
            IvCurveUpdated();
        }
        /// <summary>
        /// [方法(虚触发)]属性改写[XAcceLen]
        /// </summary>
        /// <param name="value">数值</param>
        protected virtual void _SetXAcceLen(double value)
        {
            xaccelen = value;
            IvProp("XAcceLen");
            IvCurveUpdated();
        }
        /// <summary>
        /// [方法(虚触发)]属性改写[XSyncLen]
        /// </summary>
        /// <param name="value">数值</param>
        protected virtual void _SetXSyncLen(double value)
        {
            xsynclen = value;
            IvProp("XSyncLen");
            IvCurveUpdated();
        }
        /// <summary>
        /// [方法(虚触发)]属性改写[XDeceLen]
        /// </summary>
        /// <param name="value">数值</param>
        protected virtual void _SetXDeceLen(double value)
        {
            xdecelen = value;
            IvProp("XDeceLen");
            IvCurveUpdated();
        }
        /// <summary>
        /// [方法(虚触发)]属性改写[XPToNLen]
        /// </summary>
        /// <param name="value">数值</param>
        protected virtual void _SetXPToNLen(double value)
        {
            xptonlen = value;
            IvProp("XPToNLen");
            IvCurveUpdated();
        }
        /// <summary>
        /// [方法(虚触发)]属性改写[XNToPLen]
        /// </summary>
        /// <param name="value">数值</param>
        protected virtual void _SetXNToPLen(double value)
        {
            xntoplen = value;
            IvProp("XNToPLen");
            IvCurveUpdated();
        }
        /// <summary>
        /// [方法(虚触发)]属性改写[YLimitLen]
        /// </summary>
        /// <param name="value">数值</param>
        protected virtual void _SetYLimitLen(double value)
        {
            ylimitlen = value;
            IvProp("YLimitLen");
            IvCurveUpdated();
        }

        /// <summary>
        /// [虚方法实现]保存至二进制数据流
        /// </summary>
        /// <param name="bw">要写入的流</param>
        public override void Save(System.IO.BinaryWriter bw)
        {
            // The base data comes first, then eight doubles in the order written here. Load reads
            // them back in exactly the same order.
            base.Save(bw);
            bw.Write(xtotallen);
            bw.Write(xaccelen);
            bw.Write(xsynclen);
            bw.Write(xdecelen);
            bw.Write(xntoplen);
            bw.Write(xptonlen);
            bw.Write(xprewaitlen);
            bw.Write(ylimitlen);
        }
        /// <summary>
        /// [虚方法实现]从二进制数据流读取
        /// </summary>
        /// <param name="br">读取的数据流</param>
        public override void Load(System.IO.BinaryReader br)
        {
            // Values are assigned to the fields directly, so neither IvProp nor IvCurveUpdated
            // runs during a binary load.
            base.Load(br);
            xtotallen = br.ReadDouble();
            xaccelen = br.ReadDouble();
            xsynclen = br.ReadDouble();
            xdecelen = br.ReadDouble();
            xntoplen = br.ReadDouble();
            xptonlen = br.ReadDouble();
            xprewaitlen = br.ReadDouble();
            ylimitlen = br.ReadDouble();
        }

        /// <summary>
        /// [虚方法实现]获取Csv的表体长度
        /// </summary>
        /// <returns>正表体行数</returns>
        public override int GetCsvTableLength()
        {
            // The 8 adds one row for each WriteLine in Save(CsvWriter) and each ReadLine in
            // LoadCsvContent. All three must stay in step.
            return base.GetCsvTableLength() + 8;
        }
        /// <summary>
        /// [虚方法实现]保存至CSV文件数据
        /// </summary>
        /// <param name="cw">CSV文件输出</param>
        public override void Save(CsvWriter cw)
        {
            base.Save(cw);
            cw.WriteLine(Draverio.Common.Properties.Resources.TECAM_XTotalLength, xtotallen);
            cw.WriteLine(Draverio.Common.Properties.Resources.TECAM_XAcceLength, xaccelen);
            cw.WriteLine(Draverio.Common.Properties.Resources.TECAM_XSyncLength, xsynclen);
            cw.WriteLine(Draverio.Common.Properties.Resources.TECAM_XDeceLength, xdecelen);
            cw.WriteLine(Draverio.Common.Properties.Resources.TECAM_XNtopLength, xntoplen);
            cw.WriteLine(Draverio.Common.Properties.Resources.TECAM_XPtonLength, xptonlen);
            cw.WriteLine(Draverio.Common.Properties.Resources.TECAM_XPreWaitLength, xprewaitlen);
            cw.WriteLine(Draverio.Common.Properties.Resources.TECAM_YLimitLength, ylimitlen);
        }

        /// <summary>
        /// [虚方法实现]从CSV文件数据中读取
        /// </summary>
        /// <param name="cr">CSV文件输入</param>
        /// <param name="totalline">总行数</param>
        protected override void LoadCsvContent(CsvReader cr, ref int totalline)
        {
            base.LoadCsvContent(cr, ref totalline);
            string[] lns = null;
            lns = cr.ReadLine();
            // Rows are read in the same order Save(CsvWriter) writes them. A row with fewer than
            // two cells leaves the field unchanged. If the second cell fails to parse,
            // double.TryParse sets the field to 0.
            if (lns.Length >= 2) double.TryParse(lns[1], out xtotallen);
            // totalline is decremented once per row consumed, whether or not the row parsed, so
            // the caller's count stays correct.
            --totalline;
            lns = cr.ReadLine();
            if (lns.Length >= 2) double.TryParse(lns[1], out xaccelen);
            --totalline;
            lns = cr.ReadLine();
            if (lns.Length >= 2) double.TryParse(lns[1], out xsynclen);
            --totalline;
            lns = cr.ReadLine();
            if (lns.Length >= 2) double.TryParse(lns[1], out xdecelen);
            --totalline;
            lns = cr.ReadLine();
            if (lns.Length >= 2) double.TryParse(lns[1], out xntoplen);
            --totalline;
            lns = cr.ReadLine();
            if (lns.Length >= 2) double.TryParse(lns[1], out xptonlen);
            --totalline;
            lns = cr.ReadLine();
            if (lns.Length >= 2) double.TryParse(lns[1], out xprewaitlen);
            --totalline;
            lns = cr.ReadLine();
            if (lns.Length >= 2) double.TryParse(lns[1], out ylimitlen);
            --totalline;
        }

        /// <summary>
        /// [虚方法实现]获取曲线
        /// </summary>
        public override IList<KeyPoint> GetKeyPoints()
        {
            // This produces nine key points in pulses. The x values accumulate through the
            // segments in order. The y values rise during accelerate, synchronous and decelerate,
            // then come back to 0 across the return.
            var t = new List<KeyPoint>();
            int cx = 0;
            int cy = 0;
            double ay, sy, dy;
            // The y parts are computed once here so that ylen and the three rises all come from
            // the same limited values.
            GetYZone3(out ay, out sy, out dy);
            double ylen = ay + sy + dy;
            t.Add(new KeyPoint(Enum_KeyPoint.Start, cx, cy, 0.0, Enum_LineType.Line, 1));
            // cx is an int, so each segment is converted to pulses separately.
            cx += Xmm2pls(xprewaitlen);
            t.Add(new KeyPoint(Enum_KeyPoint.Follow_InitialWait, cx, cy, 0.0, Enum_LineType.Line, 1));
            cx += Xmm2pls(xaccelen); cy +=Ymm2pls(ay);
            // This point ends acceleration with slope XYRate, which the synchronous line then
            // keeps. The decelerate point below ends at slope 0.
            t.Add(new KeyPoint(Enum_KeyPoint.Follow_Accelerate, cx, cy, XYRate, curvetype, curveresolution));
            cx += Xmm2pls(xsynclen); cy +=Ymm2pls(sy);
            t.Add(new KeyPoint(Enum_KeyPoint.Follow_Synchorous, cx, cy, XYRate, Enum_LineType.Line, 1));
            cx += Xmm2pls(xdecelen); cy +=Ymm2pls(dy);
            t.Add(new KeyPoint(Enum_KeyPoint.Follow_Decelerate, cx, cy, 0.0, curvetype, curveresolution));
            cx += Xmm2pls(xptonlen);
            t.Add(new KeyPoint(Enum_KeyPoint.Follow_PositiveToNegative, cx, cy, 0.0, Enum_LineType.Line, 1));
            // The return is split at its midpoint, where y has fallen by half of ylen scaled by
            // XYRate.
            cx += Xmm2pls(XBackLen / 2);
            cy -= Xmm2pls(ylen / 2 * XYRate);
            // The slope at the midpoint is twice the average return slope ylen/XBackLen. With the
            // defaults, ylen = 200 and XBackLen = 500, so rate = -0.8×XYRate.
            double rate = -2.0 * ylen / XBackLen * XYRate;
            t.Add(new KeyPoint(Enum_KeyPoint.Follow_Return, cx, cy, rate, curvetype, curveresolution));
            cx += Xmm2pls(XBackLen / 2);
            // The return ends exactly at y = 0 rather than at an accumulated value.
            cy = 0;
            t.Add(new KeyPoint(Enum_KeyPoint.Follow_Return, cx, cy, 0.0, curvetype, curveresolution));
            // x is taken from XTotalLen directly, so the last point lands on the total however the
            // per-segment conversions added up. The span from the end of the return to here equals
            // XNToPLen, because XBackLen already subtracts it.
            cx = Xmm2pls(XTotalLen);
            cy = 0;
            t.Add(new KeyPoint(Enum_KeyPoint.Follow_NegativeToPositive, cx, cy, 0.0, Enum_LineType.Line, 1));
            return t;
        }
        /// <summary>
        /// [虚方法实现]获取最大与最小坐标
        /// </summary>
        /// <param name="x0">X轴的最小值[mm]</param>
        /// <param name="x1">X轴的最大值[mm]</param>
        /// <param name="y0">Y轴的最小值[mm]</param>
        /// <param name="y1">Y轴的最大值[mm]</param>
        public override void GetDimension(out double x0, out double x1, out double y0, out double y1)
        {
            double ay, sy, dy;
            GetYZone3(out ay, out sy, out dy);
            // The height is the peak y reached after deceleration, using the same limited parts as
            // GetKeyPoints.
            x0 = 0; x1 = Xmm2pls(xtotallen);
            y0 = 0; y1 = Ymm2pls(ay + sy + dy);
        }

        /// <summary>
        /// [方法]创建一个实例
        /// </summary>
        /// <returns>创建对象</returns>
        public override TECAMDataSet Create()
        {
            // The new instance carries the constructor defaults and none of this object's values.
            return new FollowParams();
        }

        /// <summary>
        /// [方法]克隆自一个实例
        /// </summary>
        /// <param name="_that">克隆的源对象</param>
        public override void Load(TECAMDataSet _that)
        {
            base.Load(_that);
            // Base data is always copied. The follow lengths are copied only when the source is
            // also a FollowParams.
            if (!(_that is FollowParams)) return;
            var objself = (FollowParams)_that;
            // These go through the properties, so each of the eight assignments raises its
            // notifications and a curve update.
            XTotalLen = objself.XTotalLen;
            XAcceLen = objself.XAcceLen;
            XSyncLen = objself.XSyncLen;
            XDeceLen = objself.XDeceLen;
            XPToNLen = objself.XPToNLen;
            XNToPLen = objself.XNToPLen;
            XPreWaitLen = objself.XPreWaitLen;
            YLimitLen = objself.YLimitLen;
        }

        /// <summary>
        /// [虚方法实现]获取序列化树对象
        /// </summary>
        /// <returns>序列化数对象</returns>
        public override ILadExTree GetTree()
        {
            LadExTree t = base.GetTree() as LadExTree;
            t.Children.Add(new LadExTree("TypeName", "FollowParams"));
            // The values are stored as float, so a double loaded back from the tree keeps only
            // float precision.
            t.Children.Add(new LadExTree("XTotalLen", (float)xtotallen));
            t.Children.Add(new LadExTree("XAcceLen", (float)xaccelen));
            t.Children.Add(new LadExTree("XSyncLen", (float)xsynclen));
            t.Children.Add(new LadExTree("XDeceLen", (float)xdecelen));
            t.Children.Add(new LadExTree("XNToPLen", (float)xntoplen));
            t.Children.Add(new LadExTree("XPToNLen", (float)xptonlen));
            t.Children.Add(new LadExTree("XPreWaitLen", (float)xprewaitlen));
            t.Children.Add(new LadExTree("YLimitLen", (float)ylimitlen));
            return t;
        }

        /// <summary>
        /// [虚方法实现]从序列化树对象中重载
        /// </summary>
        /// <param name="tree">序列化数对象</param>
        public override void Load(ILadExTree tree)
        {
            base.Load(tree);
            // Child nodes are matched by name. Nulls and unknown names are skipped, and any
            // missing name leaves its property as it was.
            for (int i = 0; i < tree.Count; ++i)
            {
                var ltree = tree[i];
                if (ltree != null) switch (ltree.Name)
                    {
                        case "XTotalLen":
                            XTotalLen = (double)ltree.Data;
                            break;
                        case "XAcceLen":
                            XAcceLen = (double)ltree.Data;
                            break;
                        case "XSyncLen":
                            XSyncLen = (double)ltree.Data;
                            break;
                        case "XDeceLen":
                            XDeceLen = (double)ltree.Data;
                            break;
                        case "XNToPLen":
                            XNToPLen = (double)ltree.Data;
                            break;
                        case "XPToNLen":
                            XPToNLen = (double)ltree.Data;
                            break;
                        case "XPreWaitLen":
                            XPreWaitLen = (double)ltree.Data;
                            break;
                        case "YLimitLen":
                            YLimitLen = (double)ltree.Data;
                            break;
                    }
            }
        }

        /// <summary>
        /// [虚方法实现]写入参数至关键点逻辑中
        /// </summary>
        /// <param name="data">数据流</param>
        /// <param name="kps">关键点集</param>
        /// <returns>写入字节数</returns>
        public override int WritePara_KeyPoint(byte[] data, IList<KeyPoint> kps)
        {
            unsafe
            {
                // yrmov is written as a float at byte offset 28, inside the 36-byte block sized by
                // GetReadDataSize_KeyPoint. It is written before the base call runs.
                fixed (byte* ptr = &data[0])
                {
                    *((float*)(ptr + 28)) = (float)yrmov;
                }
            }
            return base.WritePara_KeyPoint(data, kps);
        }

        /// <summary>
        /// [虚方法实现]获取需要可读性数据的段内存大小占用
        /// </summary>
        /// <returns>段内存大小[byte]</returns>
        public override int GetReadDataSize_KeyPoint()
        {
            // The block holds nine 4-byte floats. Offsets 0 to 24 and 32 carry the lengths read in
            // ReadData_KeyPoint_AfterDataProcessed, and offset 28 carries yrmov.
            return 4 * 9;
        }

        /// <summary>
        /// [虚方法实现]将可读性数据转换为关键点逻辑内存数据后的回调
        /// </summary>
        /// <param name="data">可读性数据流</param>
        /// <param name="bytecount">可读性数据流中有效字节数</param>
        /// <returns>触发者</returns>
        public override TECAMDataSet ReadPara_KeyPoint_AfterDataProcessed(byte[] data, int bytecount)
        {
            base.ReadPara_KeyPoint_AfterDataProcessed(data, bytecount);
            unsafe
            {
                fixed (byte* ptr = &data[0])
                {
                    // This reads back the float that WritePara_KeyPoint stores at offset 28.
                    YRMov = *((float*)(ptr + 28));
                }
            }
            return this;
        }

        /// <summary>
        /// [虚方法实现]将可读性数据转换到内部
        /// </summary>
        /// <param name="data">可读性数据</param>
        /// <param name="bytecount">可读性数据中有效字节数</param>
        /// <returns>触发者</returns>
        public override TECAMDataSet ReadData_KeyPoint_AfterDataProcessed(byte[] data, int bytecount)
        {
            base.ReadData_KeyPoint_AfterDataProcessed(data, bytecount);
            unsafe
            {
                fixed (byte* ptr = &data[0])
                {
                    // Offsets: total 0, accelerate 4, synchronous 8, decelerate 12, PToN 16, NToP
                    // 20, YLimit 24, pre-wait 32. Offset 28 belongs to yrmov. Each property
                    // assignment raises its own curve update.
                    XTotalLen = *((float*)(ptr + 0));
                    XAcceLen = *((float*)(ptr + 4));
                    XSyncLen = *((float*)(ptr + 8));
                    XDeceLen = *((float*)(ptr + 12));
                    XPToNLen = *((float*)(ptr + 16));
                    XNToPLen = *((float*)(ptr + 20));
                    YLimitLen = *((float*)(ptr + 24));
                    XPreWaitLen = *((float*)(ptr + 32));
                }
            }
            return this;
        }
    }
}
