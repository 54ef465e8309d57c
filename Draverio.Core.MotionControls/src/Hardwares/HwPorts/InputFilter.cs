/*
 * Wraps each Enum_InputFilter value with its numeric value as a selection index and a filter time
 * in milliseconds read from the member name. List holds one wrapper per value.
 */
using Draverio.Common.MotionControls.Hardwares.HwPorts;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Draverio.Core.MotionControls.Hardwares.HwPorts
{
    public class InputFilter : IInputFilter
    {
        public static readonly List<InputFilter> List = Enum.GetValues(typeof(Enum_InputFilter)).Cast<Enum_InputFilter>()
            .Select(_e => new InputFilter(_e)).ToList();

        private Enum_InputFilter e;
        private int selectedindex;
        public InputFilter(Enum_InputFilter _e)
        {
            e = _e;
            selectedindex = (int)e;
        }

        public override string ToString() => string.Format("{0:f1}ms", RealValue);

        public Enum_InputFilter E => e;
        public int SelectedIndex => selectedindex;
        public double RealValue
        {
            get
            {
                // The name is read as two leading characters, then digits, then 'd', then digits
                // added as tenths, so a name of the form xx12d5 yields 12 + 5/10 = 12.5.
                var s = e.ToString();
                var i = s.IndexOf('d');
                var intpart = int.Parse(s.SafeSub(2, i - 2));
                var fractpart = int.Parse(s.SafeSub(i + 1));
                return intpart + fractpart / 10.0;
            }
        }
    }
}
