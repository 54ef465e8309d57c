/*
 * Gives a CsBlock this type through the base copy constructor, adding no members or parsing.
 */
namespace Draverio.Core.CodeSys.Files
{
    public class Standard : CsBlock
    {
        public Standard(CsBlock that) : base(that) { }
    }
}
