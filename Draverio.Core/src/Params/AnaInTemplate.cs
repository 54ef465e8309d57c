/*
 * Groups the mode and sample choices of one analog input position on a device, plus flags that say
 * whether the digit range may be edited. The lists are created empty and exposed as mutable lists
 * for a loader to fill. AnaIn reads them through the IAnaInTemplate view on every access.
 */
using Draverio.Common.Params;
using System;
using System.Collections.Generic;

namespace Draverio.Core.Params
{
    public class AnaInTemplate : IAnaInTemplate
    {
        //构造器
        public AnaInTemplate(int _index)
        {
            index = _index;
            modes = new List<AnaInMode>();
            samples = new List<AnaInSample>();
        }
        //序号属性
        public int Index
        {
            get
            {
                return index;
            }
        }
        //模式属性
        public IList<AnaInMode> Modes
        {
            get
            {
                return modes;
            }
        }
        IEnumerable<IAnaInMode> IAnaInTemplate.Modes
        {
            get
            {
                return Modes;
            }
        }
        //采样可选列表属性
        public IList<AnaInSample> Samples
        {
            get
            {
                return samples;
            }
        }
        IEnumerable<IAnaInSample> IAnaInTemplate.Samples
        {
            get
            {
                return Samples;
            }
        }
        //数值范围满载字段
        private bool digiteditable = true;
        //数值范围满载属性
        public bool DigitEditable
        {
            get
            {
                return digiteditable;
            }
            set
            {
                // Template-wide fallback for AnaIn.DigitEditable. DigitEditableOfModes is read by
                // mode index in parallel with Modes, and any mode beyond its end uses this value.
                digiteditable = value;
            }
        }
        //数值范围满载各模式属性
        public IList<bool> DigitEditableOfModes { get { return digiteditableofmodes; } } private List<bool> digiteditableofmodes = new List<bool>();


        //序号
        private int index;
        //模式
        private List<AnaInMode> modes;
        //采样
        private List<AnaInSample> samples;
    }
}
