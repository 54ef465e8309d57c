namespace Draverio.Translators.Delta.DVPs
{
    /// <summary>
    /// The kind of a program word, named by the high nibble of its high byte.
    /// </summary>
    public class Delta4BitInput
    {
        public Delta4BitInput(Enum_Delta4BitInput _e)
        {
            E = _e;
        }

        public Enum_Delta4BitInput E { get; private set; }

        /// <summary>
        /// Whether the high nibble of b1 is this kind's code.
        /// </summary>
        public bool Assert(byte b1)
        {
            return (b1 >> 4) == (int)E;
        }

        /// <summary>
        /// The mnemonic of a basic bit instruction word (LD, LDI, AND, ANDI, OR, ORI, OUT, SET);
        /// null for every other kind.
        /// </summary>
        public string GetInstName(byte b0, byte b1)
        {
            switch (E)
            {
                case Enum_Delta4BitInput.LD:
                case Enum_Delta4BitInput.LDI:
                case Enum_Delta4BitInput.AND:
                case Enum_Delta4BitInput.ANDI:
                case Enum_Delta4BitInput.OR:
                case Enum_Delta4BitInput.ORI:
                case Enum_Delta4BitInput.OUT:
                case Enum_Delta4BitInput.SET:
                    return E.ToString();
                default:
                    return null;
            }
        }
    }
}
