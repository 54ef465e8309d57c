namespace Draverio.Translators.Delta.DVPs
{
    /// <summary>
    /// The operand type of an argument word, named by the low nibble of its high byte with the
    /// lowest bit left out.
    /// </summary>
    public class Delta4BitArgument
    {
        public Delta4BitArgument(Enum_Delta4BitArgument _e)
        {
            E = _e;
        }

        public Enum_Delta4BitArgument E { get; private set; }

        public bool Assert(byte b1)
        {
            return (b1 & 0x0e) == (int)E;
        }

        /// <summary>
        /// The prefix of a word device of this type (TV, CV or D); null for the others.
        /// </summary>
        public string GetBaseName()
        {
            switch (E)
            {
                case Enum_Delta4BitArgument.Rect_TV: return "TV";
                case Enum_Delta4BitArgument.Rect_CV: return "CV";
                case Enum_Delta4BitArgument.Rect_D: return "D";
                default: return null;
            }
        }
    }
}
