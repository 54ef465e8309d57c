/*
 * Holds the ladder unit that calls a CALL or ATCH instance. ToString prints it as the unit type
 * name followed by each operand's ShowName, space separated, or a placeholder when there is no
 * source.
 */
using System.Text;
using Draverio.Common.Programs.Ladders;

namespace Draverio.View.Programs.Ladders.Values
{
    /// <summary>
    /// CALLとATCHのインスタンスの呼び出し元
    /// </summary>
    public struct LadCallSource
    {
        private ILadUnit source;

        /// <summary>
        /// The optional argument, like default(LadCallSource), leaves source null.
        /// </summary>
        public LadCallSource(ILadUnit _source = default(ILadUnit))
        {
            source = _source;
        }

        public ILadUnit Source { get { return source; } }

        public override string ToString()
        {
            if (source == null) return "<No CALL/ATCH source>";
            StringBuilder sb = new StringBuilder();
            sb.Append(source.Type.Name);
            for (int i = 0; i < source.Count; i++)
            {
                ILadVal val = source[i];
                sb.Append(" ");
                sb.Append(val.ShowName);
            }
            return sb.ToString();
        }
    }
}
