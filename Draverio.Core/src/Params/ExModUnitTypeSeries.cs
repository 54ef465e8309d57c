/*
 * Wraps an Enum_IExModUnitTypeSeries value and derives several facts from it through fixed switch
 * tables: whether the series uses inputs, outputs or filtering, whether it is in the TC or PT
 * group, and how many input and output channels it has. A static list holds one wrapper per enum
 * value. Every property is recomputed from the stored enum on each read, so the object holds no
 * other state. Any enum value missing from a switch falls to that switch's default of false or
 * zero.
 */
using Draverio.Common.Params;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Draverio.Core.Params
{
    /// <summary>
    /// 扩展模块特有类型。
    /// </summary>
    public class ExModUnitTypeSeries : IExModUnitTypeSeries
    {
        /// <summary>
        /// Holds one wrapper per enum value, in the order Enum.GetValues returns them, created once
        /// when the type is first used.
        /// </summary>
        public static readonly List<ExModUnitTypeSeries> List = Enum.GetValues(typeof(Enum_IExModUnitTypeSeries))
            .Cast<Enum_IExModUnitTypeSeries>()
            .Select(e => new ExModUnitTypeSeries(e))
            .ToList();

        private Enum_IExModUnitTypeSeries e;

        public ExModUnitTypeSeries(Enum_IExModUnitTypeSeries _e)
        {
            this.e = _e;
        }

        public Enum_IExModUnitTypeSeries E => e;

        /// <summary>
        /// Every series listed here has an InputCount of 4 or 8. Anything not listed, including
        /// enum values added later, reads as false.
        /// </summary>
        public bool IsUseInput { get {
                switch (e)
                {
                    // 部分输入产品。
                    case Enum_IExModUnitTypeSeries.AD:
                    case Enum_IExModUnitTypeSeries.DA_Long:
                    case Enum_IExModUnitTypeSeries._TC_Q68:
                    case Enum_IExModUnitTypeSeries._AD_W:
                    case Enum_IExModUnitTypeSeries.TC_PT_V:
                    case Enum_IExModUnitTypeSeries.TC_4:
                    case Enum_IExModUnitTypeSeries.TC_PT_Q68_4:
                    case Enum_IExModUnitTypeSeries._AD_Q68:
                    case Enum_IExModUnitTypeSeries._TC_Q68_BWV:
                    case Enum_IExModUnitTypeSeries._TC_PT_Q68:
                    case Enum_IExModUnitTypeSeries._TC_PT_Q68_BWV:
                        return true;

                    // 非输入产品。
                    default:
                        return false;
                }
            } }

        /// <summary>
        /// Each series listed here has an OutputCount of 2 or 4. DA_Long is also true in
        /// IsUseInput, so one series can report both input and output use.
        /// </summary>
        public bool IsUseOutput { get {
                switch (e)
                {
                    // 出力産品。
                    case Enum_IExModUnitTypeSeries.DA_Short:
                    case Enum_IExModUnitTypeSeries.DA_Long:
                    case Enum_IExModUnitTypeSeries.AD_DA_4:
                        return true;

                    // 非出力産品。
                    default:
                        return false;
                }
            } }

        /// <summary>
        /// The filter group shares no member with IsTC or IsPT. For example, TC_RT is true here but
        /// false in both of those.
        /// </summary>
        public bool IsUseFilter { get {
                switch (e)
                {
                    // 滤波産品。
                    case Enum_IExModUnitTypeSeries.TC:
                    case Enum_IExModUnitTypeSeries.TC_RT:
                    case Enum_IExModUnitTypeSeries.RT:
                    case Enum_IExModUnitTypeSeries.RT_4:
                    case Enum_IExModUnitTypeSeries.TC_P:
                    case Enum_IExModUnitTypeSeries.RT_P:
                        return true;

                    // 非滤波産品。
                    default:
                        return false;
                }
            } }

        /// <summary>
        /// IsTC and IsPT have no series in common, and every series in either group is also true in
        /// IsUseInput.
        /// </summary>
        public bool IsTC { get {
                switch (e)
                {
                    // TC産品。
                    case Enum_IExModUnitTypeSeries._TC_Q68:
                    case Enum_IExModUnitTypeSeries.TC_4:
                    case Enum_IExModUnitTypeSeries._TC_Q68_BWV:
                        return true;

                    // 非產品。
                    default:
                        return false;
                }
            } }

        public bool IsPT { get {
                switch (e)
                {
                    // PT産品。
                    case Enum_IExModUnitTypeSeries.TC_PT_V:
                    case Enum_IExModUnitTypeSeries.TC_PT_Q68_4:
                    case Enum_IExModUnitTypeSeries._TC_PT_Q68:
                    case Enum_IExModUnitTypeSeries._TC_PT_Q68_BWV:
                        return true;

                    // 非產品。
                    default:
                        return false;
                }
            } }

        /// <summary>
        /// This count is independent of IsUseInput. GF_2 reports 2 inputs here although IsUseInput
        /// is false for it, while every IsUseInput series gets 4 or 8.
        /// </summary>
        public int InputCount { get {
                switch (e)
                {
                    // 8路入力。
                    case Enum_IExModUnitTypeSeries._AD_W:
                    case Enum_IExModUnitTypeSeries._TC_PT_Q68:
                    case Enum_IExModUnitTypeSeries._TC_PT_Q68_BWV:
                        return 8;

                    // 4路入力。
                    case Enum_IExModUnitTypeSeries.AD:
                    case Enum_IExModUnitTypeSeries.DA_Long:
                    case Enum_IExModUnitTypeSeries._TC_Q68:
                    case Enum_IExModUnitTypeSeries.TC_PT_V:
                    case Enum_IExModUnitTypeSeries.TC_4:
                    case Enum_IExModUnitTypeSeries.TC_PT_Q68_4:
                    case Enum_IExModUnitTypeSeries._AD_Q68:
                    case Enum_IExModUnitTypeSeries._TC_Q68_BWV:
                        return 4;

                    // 2路入力。
                    case Enum_IExModUnitTypeSeries.GF_2:
                        return 2;

                    // 非入力。
                    default:
                        return 0;
                }
            } }

        /// <summary>
        /// This count is independent of IsUseOutput. GF_2 reports 1 output without being in
        /// IsUseOutput, and AD_DA_4 yields 4 outputs but 0 inputs.
        /// </summary>
        public int OutputCount { get {
                switch (e)
                {
                    // 2路出力。
                    case Enum_IExModUnitTypeSeries.DA_Short:
                    case Enum_IExModUnitTypeSeries.DA_Long:
                        return 2;

                    // 1路出力。
                    case Enum_IExModUnitTypeSeries.GF_2:
                        return 1;

                    // 4路出力。
                    case Enum_IExModUnitTypeSeries.AD_DA_4:
                        return 4;
                    
                    // 非出力。
                    default:
                        return 0;
                }
            } }

        /// <summary>
        /// Both ShowMemoryUsed methods ignore id and give the same result for every series.
        /// </summary>
        public string ShowMemoryUsed0(int id) => string.Empty;

        public string ShowMemoryUsed1(int id) => string.Empty;
    }
}
