/*
 * Pairs an STL error kind with display text read from the application's localized strings, using a
 * key built from the kind's name. The text may be null if no entry exists, and it can be replaced
 * later.
 */
using Draverio.Common;
using Draverio.Common.Programs.STLs;


namespace Draverio.Core.Programs.STLs
{
// Draverio.Core.Programs.STLs.StlError
    /// <summary>
    /// STLエラー
    /// </summary>
    public class StlError : IStlError
    {
        private Enum_IStlError      e;
        private string              text;

        public StlError(Enum_IStlError _e)
        {
            e = _e;
            text = App.LS[ $"Error.StlError.{ e }" ]?.ToString();
        }
        public override string ToString()
        {
            return Text;
        }

        public Enum_IStlError E
            => e;
        public string Text
        {
            get => text;
            set => text = value;
        }
    }
}
