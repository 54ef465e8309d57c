namespace Draverio.Translators.Delta.DVPs
{
    /// <summary>
    /// One entry of the instruction code table: the 12-bit code, its mnemonic and a comment.
    /// </summary>
    public class DeltaInstName
    {
        public DeltaInstName(int _code, string _name)
        {
            Code = _code;
            Name = _name;
        }

        public int Code { get; private set; }
        public string Name { get; private set; }
        public string Comment { get; set; }
    }
}
