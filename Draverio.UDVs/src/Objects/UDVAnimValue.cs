/*
 * Holds a typed animated value: a current Value plus From, To, Step and TimeSpan settings, where
 * each setter stores its field and then passes the property's name to IvProp. It also offers a
 * copy method and a text form listing the settings.
 */
using Draverio.Common.UDVs.Objects;

namespace Draverio.UDVs.Objects
{
    public class UDVAnimValue<T> : UDVAnimValue, IUDVAnimValue<T>
    {
        protected T value, from, to, step;
        protected int timespan;
        public override string ToString()
        {
            return string.Format("{{anim {0},From={1},To={2},Step={3},Repeat={4}}}", TimeSpan, From, To, Step, Repeat);
        }
        public T Value { get { return value; } set { this.value = value; IvProp("Value"); } }
        /// <summary>
        /// The untyped interface view casts any assigned object to T, so an object of another type
        /// throws InvalidCastException.
        /// </summary>
        object IUDVValue.Value { get { return Value; } set { Value = (T)value; } }
        public T From { get { return from; } set { from = value; IvProp("From"); } }
        public T To { get { return to; } set { to = value; IvProp("To"); } }
        public T Step { get { return step; } set { step = value; IvProp("Step"); } }
        public int TimeSpan { get { return timespan; } set { timespan = value; IvProp("TimeSpan"); } }
        /// <summary>
        /// The copy goes through the setters, so each assignment on the new instance also calls
        /// IvProp. T values are assigned as they are, so a reference-type T is shared rather than
        /// deep-copied.
        /// </summary>
        public IUDVValue<T> Clone()
        {
            var ret = new UDVAnimValue<T>();
            ret.Value = Value;
            ret.From = From;
            ret.To = To;
            ret.Step = Step;
            ret.TimeSpan = TimeSpan;
            ret.Repeat = Repeat;
            return ret;
        }
        IUDVValue IUDVValue.Clone()
        {
            return Clone();
        }
    }
}
