/*
 * Turns an input value into the output that drives a robot part's variable range through a
 * converter expression, and turns outputs back into inputs. Subclasses supply the range; without
 * one both output bounds read 0 and ApplyInput does nothing. The input bounds are found by sending
 * both output ends back through the converter. Setters raise change events for the derived values
 * they affect.
 */
using System.ComponentModel;

namespace Draverio.UDVs.Robots
{
    using Interfaces.Robots;

    /// <summary>
    /// 轴：输入值经 Converter 换算为输出值，输出值落在所控部件的可变范围（角度、位移、臂长）内；
    /// ApplyInput 把输出值交给部件。
    /// </summary>
    public abstract class RobotAxis : IRobotAxis
    {
        protected string name = string.Empty;
        protected double inputvalue;
        private double defaultinputvalue;
        private IRobotValueExpr converter = new RobotInputExpr();

        /// <summary>The range of the part this axis moves; null when the part cannot move that way.</summary>
        protected abstract IRobotVariableRange VariableRange { get; }

        public override string ToString()
        {
            return name;
        }

        public string Name { get { return name; } set { name = value; IvProp(nameof(Name)); } }
        public double DefaultInputValue { get { return defaultinputvalue; } set { defaultinputvalue = value; IvProp(nameof(DefaultInputValue)); } }

        public double InputValue
        {
            get { return inputvalue; }
            // OutputValue is raised too, since it is computed from the input; the input itself is
            // not clamped here.
            set { inputvalue = value; IvProp(nameof(InputValue)); IvProp(nameof(OutputValue)); }
        }

        /// <summary>
        /// Without a converter, the output equals the input.
        /// </summary>
        public double OutputValue { get { return converter?.GetValue(inputvalue) ?? inputvalue; } }
        public double OutputMininum { get { return VariableRange?.Mininum ?? 0; } }
        public double OutputMaxinum { get { return VariableRange?.Maxinum ?? 0; } }

        /// <summary>The input giving the lower output end (or the upper one, for a falling converter).</summary>
        public double InputMininum
        {
            get
            {
                // If the converter doubles the input and GetValueBack halves it, a 0..90 range
                // gives 0 and 45. For a converter that negates the input, the same range gives 0
                // and −90, and the smaller of the two is taken.
                double a = Back(OutputMininum), b = Back(OutputMaxinum);
                return a < b ? a : b;
            }
        }

        public double InputMaxinum
        {
            get
            {
                double a = Back(OutputMininum), b = Back(OutputMaxinum);
                return a > b ? a : b;
            }
        }

        public IRobotValueExpr Converter
        {
            get { return converter; }
            set
            {
                converter = value;
                IvProp(nameof(Converter));
                IvProp(nameof(OutputValue));
                IvProp(nameof(InputMininum));
                IvProp(nameof(InputMaxinum));
            }
        }

        private double Back(double output)
        {
            return converter?.GetValueBack(output) ?? output;
        }

        /// <summary>Reads the converter from its text (see RobotValueExpr.Parse).</summary>
        public void ParseConverter(string text)
        {
            Converter = RobotValueExpr.Parse(text);
        }

        /// <summary>Moves the part to the output value.</summary>
        public void ApplyInput()
        {
            IRobotVariableRange range = VariableRange;
            // Without a range the call does nothing; otherwise the range receives the converted
            // output.
            if (range != null) range.Value = OutputValue;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void IvProp(string propname)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propname));
        }
    }
}
