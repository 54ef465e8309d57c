namespace Draverio.Common.Properties {
    public partial class Resources {
        
        /// <summary>
        ///   查找类似 {0}是封闭曲线 的本地化字符串。
        /// </summary>
        public static string MC_CAD_Msg41 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg41", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 直线与直线平行 的本地化字符串。
        /// </summary>
        public static string MC_CAD_Msg42 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg42", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 直线与圆不相切 的本地化字符串。
        /// </summary>
        public static string MC_CAD_Msg43 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg43", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 直线与圆弧不相切 的本地化字符串。
        /// </summary>
        public static string MC_CAD_Msg44 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg44", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 直线方向为0，无法生成曲线 的本地化字符串。
        /// </summary>
        public static string MC_CAD_Msg45 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg45", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 直线是否前置或者后置不正确 的本地化字符串。
        /// </summary>
        public static string MC_CAD_Msg46 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg46", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 两条直线不异角或两直线完全相等 的本地化字符串。
        /// </summary>
        public static string MC_CAD_Msg47 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg47", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 两切线斜率为0或90，无法判断圆弧的方向或弧线过短 的本地化字符串。
        /// </summary>
        public static string MC_CAD_Msg48 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg48", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 圆弧方向与计算方向不符合 的本地化字符串。
        /// </summary>
        public static string MC_CAD_Msg49 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg49", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 检测出曲线{0}未闭合 的本地化字符串。
        /// </summary>
        public static string MC_CAD_Msg5 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg5", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 圆弧完全在该域之外 的本地化字符串。
        /// </summary>
        public static string MC_CAD_Msg50 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg50", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 圆弧失败，无法判断圆弧的方向 的本地化字符串。
        /// </summary>
        public static string MC_CAD_Msg51 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg51", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 圆弧近似，起始点位置变更 的本地化字符串。
        /// </summary>
        public static string MC_CAD_Msg52 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg52", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 计算中心为{0}弧度，计算半径为{1} 的本地化字符串。
        /// </summary>
        public static string MC_CAD_Msg53 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg53", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 最大半径{0}不足 的本地化字符串。
        /// </summary>
        public static string MC_CAD_Msg54 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg54", resourceCulture);
            }
        }
        
        /// <summary>
        ///  查找类似 起点结束点距离过近，以直线拟合 的本地化字符串。
        /// </summary>
        public static string MC_CAD_Msg55 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg55", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 动点跳跃过大: {0} 的本地化字符串。
        /// </summary>
        public static string MC_CAD_Msg56 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg56", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 起始角度小于45.0度，默认设置为顺时针 的本地化字符串。
        /// </summary>
        public static string MC_CAD_Msg57 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg57", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 P2点方向不明确 的本地化字符串。
        /// </summary>
        public static string MC_CAD_Msg58 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg58", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 大于1000000，认为是直线，不做计算 的本地化字符串。
        /// </summary>
        public static string MC_CAD_Msg59 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg59", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 点{0}处线段过短 的本地化字符串。
        /// </summary>
        public static string MC_CAD_Msg6 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg6", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 改变P2点使得半径变更可以计算 的本地化字符串。
        /// </summary>
        public static string MC_CAD_Msg60 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg60", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 无法计算{0}处圆弧以直线替代 的本地化字符串。
        /// </summary>
        public static string MC_CAD_Msg61 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg61", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 存在重叠部分 的本地化字符串。
        /// </summary>
        public static string MC_CAD_Msg62 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg62", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 两直线平行或重复的{0} 的本地化字符串。
        /// </summary>
        public static string MC_CAD_Msg63 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg63", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 相交线，圆弧没有交点，无法修正 的本地化字符串。
        /// </summary>
        public static string MC_CAD_Msg64 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg64", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 打断相交线，在直线{0} 的本地化字符串。
        /// </summary>
        public static string MC_CAD_Msg65 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg65", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 直线反向过大 的本地化字符串。
        /// </summary>
        public static string MC_CAD_Msg66 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg66", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 此线挂载在圆内，不考虑修正 的本地化字符串。
        /// </summary>
        public static string MC_CAD_Msg67 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg67", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 第一条线段的长度为0 的本地化字符串。
        /// </summary>
        public static string MC_CAD_Msg68 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg68", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 {0}别挤压或修正失败 的本地化字符串。
        /// </summary>
        public static string MC_CAD_Msg69 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg69", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 忽略错误的{0} 的本地化字符串。
        /// </summary>
        public static string MC_CAD_Msg7 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg7", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 线2小于0无法修正或{0} 的本地化字符串。
        /// </summary>
        public static string MC_CAD_Msg70 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg70", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 没有处理 的本地化字符串。
        /// </summary>
        public static string MC_CAD_Msg71 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg71", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 检测中有错误 的本地化字符串。
        /// </summary>
        public static string MC_CAD_Msg72 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg72", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 曲线出现错误或跳变，但没有修正 的本地化字符串。
        /// </summary>
        public static string MC_CAD_Msg73 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg73", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 文件已破坏：嵌套数据不完整 的本地化字符串。
        /// </summary>
        public static string MC_CAD_Msg74 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg74", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 起始角度大于45.0度，默认设置为逆时针 的本地化字符串。
        /// </summary>
        public static string MC_CAD_Msg75 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg75", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 STL格式,请确认文件路径是否正确 的本地化字符串。
        /// </summary>
        public static string MC_CAD_Msg76 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg76", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 存在起点与终点相等的曲线 的本地化字符串。
        /// </summary>
        public static string MC_CAD_Msg77 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg77", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 已修正起点与终点相等的曲线 的本地化字符串。
        /// </summary>
        public static string MC_CAD_Msg78 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg78", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 DXF格式,请确认文件路径是否正确 的本地化字符串。
        /// </summary>
        public static string MC_CAD_Msg79 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg79", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 {0}不是封闭曲线 的本地化字符串。
        /// </summary>
        public static string MC_CAD_Msg8 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg8", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 不是DXF文件 的本地化字符串。
        /// </summary>
        public static string MC_CAD_Msg80 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg80", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 标识符的数据类型应为字符型 的本地化字符串。
        /// </summary>
        public static string MC_CAD_Msg81 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg81", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 标识符为0，为实体部分结尾(section) 的本地化字符串。
        /// </summary>
        public static string MC_CAD_Msg82 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg82", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 实体没有填充 的本地化字符串。
        /// </summary>
        public static string MC_CAD_Msg83 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg83", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 图层有轮廓曲线，但不是按照顺序的曲线集合 的本地化字符串。
        /// </summary>
        public static string MC_CAD_Msg84 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg84", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 图层轮廓曲线坐标反向 的本地化字符串。
        /// </summary>
        public static string MC_CAD_Msg85 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg85", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 图层没有轮廓曲线 的本地化字符串。
        /// </summary>
        public static string MC_CAD_Msg86 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg86", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 图层第一条曲线内除起点外有曲线与它有相交 的本地化字符串。
        /// </summary>
        public static string MC_CAD_Msg87 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg87", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 图层最后一条曲线除终点外有曲线与它有相交 的本地化字符串。
        /// </summary>
        public static string MC_CAD_Msg88 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg88", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 轮廓中间某些曲线不按照顺序 的本地化字符串。
        /// </summary>
        public static string MC_CAD_Msg89 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg89", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 第{0}条线是尖角曲线 的本地化字符串。
        /// </summary>
        public static string MC_CAD_Msg9 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg9", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 没有块的定义 的本地化字符串。
        /// </summary>
        public static string MC_CAD_Msg90 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg90", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 忽略删除{0}部分的颜色 的本地化字符串。
        /// </summary>
        public static string MC_CAD_Msg91 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg91", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 没有检测到曲线工艺的CAD图纸 的本地化字符串。
        /// </summary>
        public static string MC_CAD_Msg92 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg92", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 没有套料计算图纸 的本地化字符串。
        /// </summary>
        public static string MC_CAD_Msg93 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg93", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 没有轮廓缩放部分的CAD图纸 的本地化字符串。
        /// </summary>
        public static string MC_CAD_Msg94 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg94", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 没有轮廓补偿部分的CAD图纸 的本地化字符串。
        /// </summary>
        public static string MC_CAD_Msg95 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg95", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 没有轮廓补偿,轮廓偏置,轮廓缩放部分的CAD图纸 的本地化字符串。
        /// </summary>
        public static string MC_CAD_Msg96 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg96", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 没有轮廓偏置部分的CAD图纸 的本地化字符串。
        /// </summary>
        public static string MC_CAD_Msg97 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg97", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 检测中有图层没有命名 的本地化字符串。
        /// </summary>
        public static string MC_CAD_Msg98 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg98", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 文件已破坏：嵌套的blkend大于blk数量 的本地化字符串。
        /// </summary>
        public static string MC_CAD_Msg99 {
            get {
                return ResourceManager.GetString("MC_CAD_Msg99", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 CAD面板 的本地化字符串。
        /// </summary>
        public static string MC_CAD_Panel {
            get {
                return ResourceManager.GetString("MC_CAD_Panel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 读取文件错误 的本地化字符串。
        /// </summary>
        public static string MC_CAD_READ_DRAWING_ERROR {
            get {
                return ResourceManager.GetString("MC_CAD_READ_DRAWING_ERROR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 文本信息 的本地化字符串。
        /// </summary>
        public static string MC_CAD_Text {
            get {
                return ResourceManager.GetString("MC_CAD_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 角度信息 的本地化字符串。
        /// </summary>
        public static string MC_CAD_Tolerance_Angle {
            get {
                return ResourceManager.GetString("MC_CAD_Tolerance_Angle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 线宽信息 的本地化字符串。
        /// </summary>
        public static string MC_CAD_Tolerance_Bold {
            get {
                return ResourceManager.GetString("MC_CAD_Tolerance_Bold", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 颜色信息 的本地化字符串。
        /// </summary>
        public static string MC_CAD_Tolerance_Color {
            get {
                return ResourceManager.GetString("MC_CAD_Tolerance_Color", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 噪点尺寸 (&lt; {0}) 的本地化字符串。
        /// </summary>
        public static string MC_CAD_Tolerance_Noise {
            get {
                return ResourceManager.GetString("MC_CAD_Tolerance_Noise", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 线段半径信息 的本地化字符串。
        /// </summary>
        public static string MC_CAD_Tolerance_Pixel {
            get {
                return ResourceManager.GetString("MC_CAD_Tolerance_Pixel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 只获取CAD线宽的值 的本地化字符串。
        /// </summary>
        public static string MC_CAD_Width {
            get {
                return ResourceManager.GetString("MC_CAD_Width", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 计算 的本地化字符串。
        /// </summary>
        public static string MC_Calculate {
            get {
                return ResourceManager.GetString("MC_Calculate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 存储指定地址格内容的上升沿脉冲 的本地化字符串。
        /// </summary>
        public static string MC_CALL_Inst {
            get {
                return ResourceManager.GetString("MC_CALL_Inst", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 存储指定地址格内容的上升沿脉冲，与结果相反 的本地化字符串。
        /// </summary>
        public static string MC_CALLM_Inst {
            get {
                return ResourceManager.GetString("MC_CALLM_Inst", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 最近上载的系统数据可能损坏,需要重新上载系统数据。 的本地化字符串。
        /// </summary>
        public static string MC_CAM_DATA_ERROR {
            get {
                return ResourceManager.GetString("MC_CAM_DATA_ERROR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 CAM控制最大值溢出，请将“CAM控制存储值”减少到 {0}或更少 的本地化字符串。
        /// </summary>
        public static string MC_CAM_MaxValue {
            get {
                return ResourceManager.GetString("MC_CAM_MaxValue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 请将存储值的数量回退为 {0} 的本地化字符串。
        /// </summary>
        public static string MC_CAM_NumberStored {
            get {
                return ResourceManager.GetString("MC_CAM_NumberStored", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 新的轴参数过多，无法添加 的本地化字符串。
        /// </summary>
        public static string MC_Can_Not_Add_Element {
            get {
                return ResourceManager.GetString("MC_Can_Not_Add_Element", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 抱歉，此文件还在使用中，无法关闭 的本地化字符串。
        /// </summary>
        public static string MC_Can_Not_Stop {
            get {
                return ResourceManager.GetString("MC_Can_Not_Stop", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 &amp;退出 的本地化字符串。
        /// </summary>
        public static string MC_Cancel {
            get {
                return ResourceManager.GetString("MC_Cancel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 强制取消全部 的本地化字符串。
        /// </summary>
        public static string MC_Cancel_All_Force {
            get {
                return ResourceManager.GetString("MC_Cancel_All_Force", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 强制取消 的本地化字符串。
        /// </summary>
        public static string MC_Cancel_Force {
            get {
                return ResourceManager.GetString("MC_Cancel_Force", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 取消 的本地化字符串。
        /// </summary>
        public static string MC_Cancel_Handle {
            get {
                return ResourceManager.GetString("MC_Cancel_Handle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 &lt;CAN&gt;幅度 的本地化字符串。
        /// </summary>
        public static string MC_CanPort {
            get {
                return ResourceManager.GetString("MC_CanPort", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 容值 的本地化字符串。
        /// </summary>
        public static string MC_Capacity {
            get {
                return ResourceManager.GetString("MC_Capacity", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 中心 的本地化字符串。
        /// </summary>
        public static string MC_Center {
            get {
                return ResourceManager.GetString("MC_Center", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 中心直径 的本地化字符串。
        /// </summary>
        public static string MC_Center_Diameter {
            get {
                return ResourceManager.GetString("MC_Center_Diameter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 中心点 的本地化字符串。
        /// </summary>
        public static string MC_Center_Point {
            get {
                return ResourceManager.GetString("MC_Center_Point", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 中心半径 的本地化字符串。
        /// </summary>
        public static string MC_Center_Radius {
            get {
                return ResourceManager.GetString("MC_Center_Radius", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 中心起始角度 的本地化字符串。
        /// </summary>
        public static string MC_Center_Start_Angle {
            get {
                return ResourceManager.GetString("MC_Center_Start_Angle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 中心起始终点 的本地化字符串。
        /// </summary>
        public static string MC_Center_Start_End {
            get {
                return ResourceManager.GetString("MC_Center_Start_End", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 中心起始长度 的本地化字符串。
        /// </summary>
        public static string MC_Center_Start_Length {
            get {
                return ResourceManager.GetString("MC_Center_Start_Length", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 中心坐标X 的本地化字符串。
        /// </summary>
        public static string MC_Center_X {
            get {
                return ResourceManager.GetString("MC_Center_X", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 中心坐标Y 的本地化字符串。
        /// </summary>
        public static string MC_Center_Y {
            get {
                return ResourceManager.GetString("MC_Center_Y", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 修改文件扩展名 的本地化字符串。
        /// </summary>
        public static string MC_Change_File_Extension {
            get {
                return ResourceManager.GetString("MC_Change_File_Extension", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 切换 的本地化字符串。
        /// </summary>
        public static string MC_Change_Mode {
            get {
                return ResourceManager.GetString("MC_Change_Mode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 通道 的本地化字符串。
        /// </summary>
        public static string MC_Channel {
            get {
                return ResourceManager.GetString("MC_Channel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 代码检查 的本地化字符串。
        /// </summary>
        public static string MC_Check_Code {
            get {
                return ResourceManager.GetString("MC_Check_Code", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 线圈输出检查 的本地化字符串。
        /// </summary>
        public static string MC_Check_Coil_Output {
            get {
                return ResourceManager.GetString("MC_Check_Coil_Output", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 定积分检查 的本地化字符串。
        /// </summary>
        public static string MC_Check_Counter {
            get {
                return ResourceManager.GetString("MC_Check_Counter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 设置参数检查 的本地化字符串。
        /// </summary>
        public static string MC_Check_Setting_Header {
            get {
                return ResourceManager.GetString("MC_Check_Setting_Header", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 定时器检查 的本地化字符串。
        /// </summary>
        public static string MC_Check_Timer {
            get {
                return ResourceManager.GetString("MC_Check_Timer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 检查参数 的本地化字符串。
        /// </summary>
        public static string MC_Checking_Params {
            get {
                return ResourceManager.GetString("MC_Checking_Params", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 简体中文 的本地化字符串。
        /// </summary>
        public static string MC_Chinese {
            get {
                return ResourceManager.GetString("MC_Chinese", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 弦长 的本地化字符串。
        /// </summary>
        public static string MC_Chord_Length {
            get {
                return ResourceManager.GetString("MC_Chord_Length", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 圆 的本地化字符串。
        /// </summary>
        public static string MC_Cicle {
            get {
                return ResourceManager.GetString("MC_Cicle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 圆形外接矩形 的本地化字符串。
        /// </summary>
        public static string MC_Cicle_Fit {
            get {
                return ResourceManager.GetString("MC_Cicle_Fit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 圆形阵列 的本地化字符串。
        /// </summary>
        public static string MC_Circular_Array {
            get {
                return ResourceManager.GetString("MC_Circular_Array", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 此控件被控制器的信息引用 的本地化字符串。
        /// </summary>
        public static string MC_Circular_Reference_Error {
            get {
                return ResourceManager.GetString("MC_Circular_Reference_Error", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 圆形外接最小矩形 的本地化字符串。
        /// </summary>
        public static string MC_Circumscribed_Cicle {
            get {
                return ResourceManager.GetString("MC_Circumscribed_Cicle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 清空 的本地化字符串。
        /// </summary>
        public static string MC_Clear {
            get {
                return ResourceManager.GetString("MC_Clear", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 清空数据 的本地化字符串。
        /// </summary>
        public static string MC_Clear_Data {
            get {
                return ResourceManager.GetString("MC_Clear_Data", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 清空已选 的本地化字符串。
        /// </summary>
        public static string MC_Clear_Selected {
            get {
                return ResourceManager.GetString("MC_Clear_Selected", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 清除排序 的本地化字符串。
        /// </summary>
        public static string MC_Clear_Sort {
            get {
                return ResourceManager.GetString("MC_Clear_Sort", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 目前排序已经保存，清除后下次保存会丢失此次的排序信息。
        ///确认是否清除排序信息？ 的本地化字符串。
        /// </summary>
        public static string MC_Clear_Sort_Message {
            get {
                return ResourceManager.GetString("MC_Clear_Sort_Message", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 点击更新 的本地化字符串。
        /// </summary>
        public static string MC_ClickToUpdate {
            get {
                return ResourceManager.GetString("MC_ClickToUpdate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 关闭 的本地化字符串。
        /// </summary>
        public static string MC_Close {
            get {
                return ResourceManager.GetString("MC_Close", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 &amp;关闭别名 的本地化字符串。
        /// </summary>
        public static string MC_Close_Alias {
            get {
                return ResourceManager.GetString("MC_Close_Alias", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 关闭当前任务 的本地化字符串。
        /// </summary>
        public static string MC_Close_Current_Task {
            get {
                return ResourceManager.GetString("MC_Close_Current_Task", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 关闭弹窗 的本地化字符串。
        /// </summary>
        public static string MC_Close_Dialog {
            get {
                return ResourceManager.GetString("MC_Close_Dialog", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 关闭本工程 的本地化字符串。
        /// </summary>
        public static string MC_Close_Proj {
            get {
                return ResourceManager.GetString("MC_Close_Proj", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 闭合 的本地化字符串。
        /// </summary>
        public static string MC_Closure {
            get {
                return ResourceManager.GetString("MC_Closure", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 脉冲输出 的本地化字符串。
        /// </summary>
        public static string MC_Cmd_Pulse {
            get {
                return ResourceManager.GetString("MC_Cmd_Pulse", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 方向反转 的本地化字符串。
        /// </summary>
        public static string MC_Cmd_Reverse {
            get {
                return ResourceManager.GetString("MC_Cmd_Reverse", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 不等于关系推进 的本地化字符串。
        /// </summary>
        public static string MC_CML_Inst {
            get {
                return ResourceManager.GetString("MC_CML_Inst", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 不等于关系对 的本地化字符串。
        /// </summary>
        public static string MC_CMLD_Inst {
            get {
                return ResourceManager.GetString("MC_CMLD_Inst", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 等于关系推进 的本地化字符串。
        /// </summary>
        public static string MC_CMP_Inst {
            get {
                return ResourceManager.GetString("MC_CMP_Inst", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 等于关系对 的本地化字符串。
        /// </summary>
        public static string MC_CMPD_Inst {
            get {
                return ResourceManager.GetString("MC_CMPD_Inst", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 存储单声道音阶 的本地化字符串。
        /// </summary>
        public static string MC_CMPF_Inst {
            get {
                return ResourceManager.GetString("MC_CMPF_Inst", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 CNC示波 的本地化字符串。
        /// </summary>
        public static string MC_CNC_Oscilloscope {
            get {
                return ResourceManager.GetString("MC_CNC_Oscilloscope", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 参数配置 的本地化字符串。
        /// </summary>
        public static string MC_CNC_Parameter_Setting {
            get {
                return ResourceManager.GetString("MC_CNC_Parameter_Setting", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 工艺加工 的本地化字符串。
        /// </summary>
        public static string MC_CNC_Project {
            get {
                return ResourceManager.GetString("MC_CNC_Project", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 代码无法执行 的本地化字符串。
        /// </summary>
        public static string MC_Code_Unreachable {
            get {
                return ResourceManager.GetString("MC_Code_Unreachable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 联机状态 的本地化字符串。
        /// </summary>
        public static string MC_CoE_Online {
            get {
                return ResourceManager.GetString("MC_CoE_Online", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 折叠 的本地化字符串。
        /// </summary>
        public static string MC_Collapsed {
            get {
                return ResourceManager.GetString("MC_Collapsed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 全部折叠 的本地化字符串。
        /// </summary>
        public static string MC_Collapsed_All {
            get {
                return ResourceManager.GetString("MC_Collapsed_All", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 颜色 的本地化字符串。
        /// </summary>
        public static string MC_Color {
            get {
                return ResourceManager.GetString("MC_Color", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 线材 的本地化字符串。
        /// </summary>
        public static string MC_Column {
            get {
                return ResourceManager.GetString("MC_Column", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 线材不能超过22 的本地化字符串。
        /// </summary>
        public static string MC_Column_Out_Of_Range {
            get {
                return ResourceManager.GetString("MC_Column_Out_Of_Range", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 线材数目 的本地化字符串。
        /// </summary>
        public static string MC_Columns {
            get {
                return ResourceManager.GetString("MC_Columns", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 线材数目设置 的本地化字符串。
        /// </summary>
        public static string MC_Columns_Of_Ladder_Setting {
            get {
                return ResourceManager.GetString("MC_Columns_Of_Ladder_Setting", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 通信超时 的本地化字符串。
        /// </summary>
        public static string MC_COM_DOWNLOAD_TIMEOUT_ERROR {
            get {
                return ResourceManager.GetString("MC_COM_DOWNLOAD_TIMEOUT_ERROR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 组合 的本地化字符串。
        /// </summary>
        public static string MC_Combination {
            get {
                return ResourceManager.GetString("MC_Combination", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 组合 的本地化字符串。
        /// </summary>
        public static string MC_Combine {
            get {
                return ResourceManager.GetString("MC_Combine", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 新建功能块 的本地化字符串。
        /// </summary>
        public static string MC_ComboBox_NewFuncBlock {
            get {
                return ResourceManager.GetString("MC_ComboBox_NewFuncBlock", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 13 &lt;none&gt; 的本地化字符串。
        /// </summary>
        public static string MC_ComboBox_None {
            get {
                return ResourceManager.GetString("MC_ComboBox_None", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 
        ///COM端口号错误。
        ///支持的通信端口可在串口设置查看
        ///
        ///是否继续? 的本地化字符串。
        /// </summary>
        public static string MC_Command_Coordinate {
            get {
                return ResourceManager.GetString("MC_Command_Coordinate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 
        ///命令未执行
        /// **请注意** 
        ///在复位所有或程序未跑的情况下，如果开启了暂停或停止不了，尝试进行全部重启,进行解决
        /// 的本地化字符串。
        /// </summary>
        public static string MC_Command_Not_Execute {
            get {
                return ResourceManager.GetString("MC_Command_Not_Execute", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 添加注释 的本地化字符串。
        /// </summary>
        public static string MC_Comment {
            get {
                return ResourceManager.GetString("MC_Comment", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 注释 的本地化字符串。
        /// </summary>
        public static string MC_Comment_Mode {
            get {
                return ResourceManager.GetString("MC_Comment_Mode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 通信协议 的本地化字符串。
        /// </summary>
        public static string MC_CommProtocol {
            get {
                return ResourceManager.GetString("MC_CommProtocol", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 通讯调试工具 的本地化字符串。
        /// </summary>
        public static string MC_Commuication_Tool {
            get {
                return ResourceManager.GetString("MC_Commuication_Tool", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 通讯 的本地化字符串。
        /// </summary>
        public static string MC_Communication {
            get {
                return ResourceManager.GetString("MC_Communication", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 通讯配置 的本地化字符串。
        /// </summary>
        public static string MC_Communication_Config {
            get {
                return ResourceManager.GetString("MC_Communication_Config", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 通讯下载数据 的本地化字符串。
        /// </summary>
        public static string MC_Communication_Download_Data {
            get {
                return ResourceManager.GetString("MC_Communication_Download_Data", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 通讯异常 的本地化字符串。
        /// </summary>
        public static string MC_Communication_Error {
            get {
                return ResourceManager.GetString("MC_Communication_Error", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 通信参数设置 的本地化字符串。
        /// </summary>
        public static string MC_Communication_Parameter_Setting {
            get {
                return ResourceManager.GetString("MC_Communication_Parameter_Setting", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 通讯口类型 的本地化字符串。
        /// </summary>
        public static string MC_Communication_Ports {
            get {
                return ResourceManager.GetString("MC_Communication_Ports", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似    通讯测试 的本地化字符串。
        /// </summary>
        public static string MC_Communication_Test {
            get {
                return ResourceManager.GetString("MC_Communication_Test", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 通讯上载数据 的本地化字符串。
        /// </summary>
        public static string MC_Communication_Upload_Data {
            get {
                return ResourceManager.GetString("MC_Communication_Upload_Data", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 通讯配置 的本地化字符串。
        /// </summary>
        public static string MC_CommunicationSetting {
            get {
                return ResourceManager.GetString("MC_CommunicationSetting", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 目标值 的本地化字符串。
        /// </summary>
        public static string MC_Compare_Goals {
            get {
                return ResourceManager.GetString("MC_Compare_Goals", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 比较源 的本地化字符串。
        /// </summary>
        public static string MC_Compare_Source {
            get {
                return ResourceManager.GetString("MC_Compare_Source", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 比较大小 的本地化字符串。
        /// </summary>
        public static string MC_Compare_Type {
            get {
                return ResourceManager.GetString("MC_Compare_Type", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 编译 的本地化字符串。
        /// </summary>
        public static string MC_Compile {
            get {
                return ResourceManager.GetString("MC_Compile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 编译失败 的本地化字符串。
        /// </summary>
        public static string MC_Compile_Failed {
            get {
                return ResourceManager.GetString("MC_Compile_Failed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 编译成功 的本地化字符串。
        /// </summary>
        public static string MC_Compiled_Success {
            get {
                return ResourceManager.GetString("MC_Compiled_Success", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 正在编译 的本地化字符串。
        /// </summary>
        public static string MC_Compiling {
            get {
                return ResourceManager.GetString("MC_Compiling", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 复合 的本地化字符串。
        /// </summary>
        public static string MC_Complex {
            get {
                return ResourceManager.GetString("MC_Complex", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 正在计算 的本地化字符串。
        /// </summary>
        public static string MC_Computing {
            get {
                return ResourceManager.GetString("MC_Computing", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 条件 的本地化字符串。
        /// </summary>
        public static string MC_Condition {
            get {
                return ResourceManager.GetString("MC_Condition", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 添加条件断点 的本地化字符串。
        /// </summary>
        public static string MC_Condition_Add {
            get {
                return ResourceManager.GetString("MC_Condition_Add", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 条件断点 的本地化字符串。
        /// </summary>
        public static string MC_Condition_Breakpoint {
            get {
                return ResourceManager.GetString("MC_Condition_Breakpoint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 条件表达式 的本地化字符串。
        /// </summary>
        public static string MC_Conditional_Expression {
            get {
                return ResourceManager.GetString("MC_Conditional_Expression", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 条件选择 的本地化字符串。
        /// </summary>
        public static string MC_Conditional_Selection {
            get {
                return ResourceManager.GetString("MC_Conditional_Selection", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 配置 的本地化字符串。
        /// </summary>
        public static string MC_Config {
            get {
                return ResourceManager.GetString("MC_Config", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 配置已保存 的本地化字符串。
        /// </summary>
        public static string MC_Config_Applied {
            get {
                return ResourceManager.GetString("MC_Config_Applied", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 配置保存到工程 的本地化字符串。
        /// </summary>
        public static string MC_Config_Applied_NewProj {
            get {
                return ResourceManager.GetString("MC_Config_Applied_NewProj", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 上传的E系列配置数据CRC校验错误 的本地化字符串。
        /// </summary>
        public static string MC_Config_Buffer_Error {
            get {
                return ResourceManager.GetString("MC_Config_Buffer_Error", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 配置下载 的本地化字符串。
        /// </summary>
        public static string MC_Config_Download {
            get {
                return ResourceManager.GetString("MC_Config_Download", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 相关设置，仅生效一次! 的本地化字符串。
        /// </summary>
        public static string MC_Config_Msg_0 {
            get {
                return ResourceManager.GetString("MC_Config_Msg_0", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 相关提示参数信息，请按提示设置! 的本地化字符串。
        /// </summary>
        public static string MC_Config_Msg_1 {
            get {
                return ResourceManager.GetString("MC_Config_Msg_1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 配置覆盖 的本地化字符串。
        /// </summary>
        public static string MC_Config_Override {
            get {
                return ResourceManager.GetString("MC_Config_Override", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 配置上传 的本地化字符串。
        /// </summary>
        public static string MC_Config_Upload {
            get {
                return ResourceManager.GetString("MC_Config_Upload", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 连接控制器 的本地化字符串。
        /// </summary>
        public static string MC_Connect_Controller {
            get {
                return ResourceManager.GetString("MC_Connect_Controller", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 连接控制器失败 的本地化字符串。
        /// </summary>
        public static string MC_Connect_Failed {
            get {
                return ResourceManager.GetString("MC_Connect_Failed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 连接方式:   的本地化字符串。
        /// </summary>
        public static string MC_Connection_Mode {
            get {
                return ResourceManager.GetString("MC_Connection_Mode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 常量监控 的本地化字符串。
        /// </summary>
        public static string MC_Constant_Monitor {
            get {
                return ResourceManager.GetString("MC_Constant_Monitor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 关键帧 的本地化字符串。
        /// </summary>
        public static string MC_Construction {
            get {
                return ResourceManager.GetString("MC_Construction", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 包含库函数 的本地化字符串。
        /// </summary>
        public static string MC_ContainLibFunc {
            get {
                return ResourceManager.GetString("MC_ContainLibFunc", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 操作内容 的本地化字符串。
        /// </summary>
        public static string MC_Content {
            get {
                return ResourceManager.GetString("MC_Content", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 重新上传 的本地化字符串。
        /// </summary>
        public static string MC_Continue_Upload {
            get {
                return ResourceManager.GetString("MC_Continue_Upload", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 控制器信息 的本地化字符串。
        /// </summary>
        public static string MC_Controller_Info {
            get {
                return ResourceManager.GetString("MC_Controller_Info", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 控制器已经连接 的本地化字符串。
        /// </summary>
        public static string MC_Controller_Is_Connected {
            get {
                return ResourceManager.GetString("MC_Controller_Is_Connected", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 控制器在连接处理中 的本地化字符串。
        /// </summary>
        public static string MC_Controller_Is_Connecting {
            get {
                return ResourceManager.GetString("MC_Controller_Is_Connecting", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 控制点 的本地化字符串。
        /// </summary>
        public static string MC_ControlPoint {
            get {
                return ResourceManager.GetString("MC_ControlPoint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 控制点数量 的本地化字符串。
        /// </summary>
        public static string MC_ControlPoint_Number {
            get {
                return ResourceManager.GetString("MC_ControlPoint_Number", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 控制点坐标X 的本地化字符串。
        /// </summary>
        public static string MC_ControlPoint_X {
            get {
                return ResourceManager.GetString("MC_ControlPoint_X", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 控制点坐标Y 的本地化字符串。
        /// </summary>
        public static string MC_ControlPoint_Y {
            get {
                return ResourceManager.GetString("MC_ControlPoint_Y", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 转换 的本地化字符串。
        /// </summary>
        public static string MC_Convert {
            get {
                return ResourceManager.GetString("MC_Convert", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 坐标 的本地化字符串。
        /// </summary>
        public static string MC_Coordinate {
            get {
                return ResourceManager.GetString("MC_Coordinate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 坐标测试 的本地化字符串。
        /// </summary>
        public static string MC_Coordinate_Sampler {
            get {
                return ResourceManager.GetString("MC_Coordinate_Sampler", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 复制 的本地化字符串。
        /// </summary>
        public static string MC_Copy {
            get {
                return ResourceManager.GetString("MC_Copy", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 版权所有 的本地化字符串。
        /// </summary>
        public static string MC_Copyright_Owner {
            get {
                return ResourceManager.GetString("MC_Copyright_Owner", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 余弦运算 的本地化字符串。
        /// </summary>
        public static string MC_Cos_Operation {
            get {
                return ResourceManager.GetString("MC_Cos_Operation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 计数器 的本地化字符串。
        /// </summary>
        public static string MC_Counter {
            get {
                return ResourceManager.GetString("MC_Counter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 逆时针 的本地化字符串。
        /// </summary>
        public static string MC_CounterClockwise {
            get {
                return ResourceManager.GetString("MC_CounterClockwise", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 CPU模块 的本地化字符串。
        /// </summary>
        public static string MC_CPU_Module {
            get {
                return ResourceManager.GetString("MC_CPU_Module", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 创建文件失败 的本地化字符串。
        /// </summary>
        public static string MC_Create_File_Failed {
            get {
                return ResourceManager.GetString("MC_Create_File_Failed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 创建G代码文件 的本地化字符串。
        /// </summary>
        public static string MC_Create_GCode_File {
            get {
                return ResourceManager.GetString("MC_Create_GCode_File", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 创建梯形图函数 的本地化字符串。
        /// </summary>
        public static string MC_Create_Ladder_Func {
            get {
                return ResourceManager.GetString("MC_Create_Ladder_Func", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 创建参数函数 的本地化字符串。
        /// </summary>
        public static string MC_Create_Params_Func {
            get {
                return ResourceManager.GetString("MC_Create_Params_Func", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 线命令由“块”指令创建 的本地化字符串。
        /// </summary>
        public static string MC_CreatedByBlock {
            get {
                return ResourceManager.GetString("MC_CreatedByBlock", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 数据导出 的本地化字符串。
        /// </summary>
        public static string MC_CSV_Export {
            get {
                return ResourceManager.GetString("MC_CSV_Export", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 导入CSV 的本地化字符串。
        /// </summary>
        public static string MC_CSV_Import {
            get {
                return ResourceManager.GetString("MC_CSV_Import", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 滴答计时器准备 的本地化字符串。
        /// </summary>
        public static string MC_CTD_Inst {
            get {
                return ResourceManager.GetString("MC_CTD_Inst", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 控制/状态 的本地化字符串。
        /// </summary>
        public static string MC_Ctrl {
            get {
                return ResourceManager.GetString("MC_Ctrl", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 控制/寄存器 的本地化字符串。
        /// </summary>
        public static string MC_Ctrl_Register {
            get {
                return ResourceManager.GetString("MC_Ctrl_Register", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 控制/状态 的本地化字符串。
        /// </summary>
        public static string MC_Ctrl_Status {
            get {
                return ResourceManager.GetString("MC_Ctrl/Status", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 增量计数准备 的本地化字符串。
        /// </summary>
        public static string MC_CTU_Inst {
            get {
                return ResourceManager.GetString("MC_CTU_Inst", resourceCulture);
            }
        }
    }
}
