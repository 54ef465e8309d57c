namespace Draverio.Core.Programs.Ladders.LadExs.TECAMs.Datas
{
    /// <summary>
    /// TECAM 数据寄存器的地址枚举项目
    /// </summary>
    public enum Enum_TECAMDataSetAddress
    {
        #region 参数区
        /// <summary>
        /// 参数区的控制码
        /// </summary>
        Para_D0_ParaIndex,
        /// <summary>
        /// SET 的关键点总数量
        /// </summary>
        Para_D2_KeyPointCount,
        /// <summary>
        /// X 轴的幂，10 为底
        /// </summary>
        Para_D4_XPower,
        /// <summary>
        /// Y 轴的幂，10 为底
        /// </summary>
        Para_D6_YPower,
        /// <summary>
        /// 关键点规格化的单位
        /// </summary>
        Para_D8_KeyPointUnit,
        /// <summary>
        /// X 轴螺距 mm/10，分母部分
        /// </summary>
        Para_D10_XRMov,
        /// <summary>
        /// X 轴螺距 mm/10，分子部分
        /// </summary>
        Para_D12_XRPls,
        /// <summary>
        /// Y 轴螺距或者 Y 轴直径 mm/10，分母部分
        /// </summary>
        Para_D14_YRMov,
        /// <summary>
        /// Y 轴直径 mm/10
        /// </summary>
        Para_D14_YDiameter,
        /// <summary>
        /// Y 轴螺距或者 Y 轴直径 mm/10，分子部分
        /// </summary>
        Para_D16_YRPls,
        /// <summary>
        /// Y 轴的限制速度
        /// </summary>
        Para_D18_YLimitedVelocity,
        #endregion

        #region 数据区：通用
        /// <summary>
        /// X 轴的总长度
        /// </summary>
        Data_D0_XTotalLen,
        /// <summary>
        /// Y 轴的总长度
        /// </summary>
        Data_D2_SyncDegree,
        /// <summary>
        /// 当前所处编辑的编号
        /// </summary>
        Data_D4_KnifeNumber,
        /// <summary>
        /// 编辑的模式
        /// </summary>
        Data_D6_CurveType,
        /// <summary>
        /// Within one region, entries share D labels with other regions (Data_D8 here and in the
        /// key point region), but each member still gets a distinct sequential value.
        /// </summary>
        Data_D8_SyncStartDegree,
        Data_D10_SyncStartX,
        /// <summary>
        /// 速度初始值
        /// </summary>
        Data_D12_StartVelocity,
        #endregion

        #region 功能作用 1：跟踪模式
        /// <summary>
        /// The follow mode region reuses D2 to D14 labels already used by the general data region;
        /// the two sets differ only by name and value, so the name decides which layout is meant.
        /// </summary>
        Data_D2_XAcceLen,
        Data_D4_XSyncLen,
        Data_D6_XDeceLen,
        Data_D8_XPToNLen,
        Data_D10_XNToPLen,
        Data_D12_YLimitLen,
        /// <summary>
        /// The last entry of this region; adding one here shifts every key point entry below it by
        /// one.
        /// </summary>
        Data_D14_XPerWaitLen,
        #endregion

        #region 功能作用 2：关键点数据
        /// <summary>
        /// X 轴坐标
        /// </summary>
        Data_D0_X,
        /// <summary>
        /// Y 轴坐标
        /// </summary>
        Data_D2_Y,
        /// <summary>
        /// 线段类型
        /// </summary>
        Data_D4_LineType,
        /// <summary>
        /// 曲线在速度控制阶段时的指数持续变量
        /// </summary>
        Data_D6_K,
        /// <summary>
        /// 凸轮的分辨率
        /// </summary>
        Data_D8_Resolution,
        #endregion
    }
    /// <summary>
    /// TECAM 数据读取的偏移设置
    /// </summary>
    public enum Enum_TECAMDataSetRead
    {
        /// <summary>
        /// 参数部分
        /// </summary>
        Para,
        /// <summary>
        /// 数据部分
        /// </summary>
        Data,
    }
    /// <summary>
    /// TECAM 数据写入的偏移设置
    /// </summary>
    public enum Enum_TECAMDataSetWrite
    {
        /// <summary>
        /// 参数部分
        /// </summary>
        Para,
        /// <summary>
        /// 数据部分
        /// </summary>
        Data,
    }
    /// <summary>
    /// TECAM 读取的偏移值选项
    /// </summary>
    public enum Enum_TECAMRead
    {
        /// <summary>
        /// 位置参数
        /// </summary>
        D0,
        /// <summary>
        /// 小数位置
        /// </summary>
        D48,
        /// <summary>
        /// 有错误存在
        /// </summary>
        M4
    }
    /// <summary>
    /// TECAM 写入的偏移值
    /// </summary>
    public enum Enum_TECAMWrite
    {
        /// <summary>
        /// 位置参数
        /// </summary>
        D0,
        /// <summary>
        /// 小数处理
        /// </summary>
        D48,
        /// <summary>
        /// 清除警告信号
        /// </summary>
        M4,
    }
}
