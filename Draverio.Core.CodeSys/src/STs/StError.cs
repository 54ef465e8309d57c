using Draverio.Common.Programs.CodeSys.STs;

namespace Draverio.Core.CodeSys.STs
{
    /// <summary>
    /// A structured-text error of a POU: its kind, where it was found, its text and its span.
    /// </summary>
    public class StError : IStError
    {
        private Enum_StError e;

        public StError(Enum_StError _e)
        {
            e = _e;
            Place = Enum_StErrorPlace.Code;
            // The resource "Message_" plus the kind's name; the name itself when there is none.
            Message = Common.Properties.Resources.ResourceManager.GetString("Message_" + e.ToString());
            if (string.IsNullOrEmpty(Message))
            {
                Message = e.ToString();
            }
        }

        public Enum_StError E => e;
        public Enum_StErrorPlace Place { get; set; }
        public string Message { get; set; }
        public int Index { get; set; }
        public int Length { get; set; }

        public override string ToString() => Message;
    }
}
