/*
 * Pairs two instructions, a load and a calculation, in one record. ToString prints them on two
 * lines and GetThumbs yields them in that order, so an unset one shows as empty text in ToString
 * and as a null entry from GetThumbs.
 */
using System.Collections.Generic;

namespace Draverio.Core.DirectlyAsse.Assemblies
{
    public class DAOperImmeExtend : DAThumb, IDAThumbCollection
    {
        private DAThumb load;
        private DAThumb calc;

        public DAOperImmeExtend(Enum_DAThumb _e)
            : base(_e)
        {

        }

        public override string ToString()
        {
            return string.Format("{0}\n{1}", load, calc);
        }

        public DAThumb Load { set { load = value; } get { return load; } }
        public DAThumb Calc { set { calc = value; } get { return calc; } }

        public IEnumerable<DAThumb> GetThumbs()
        {
            return new List<DAThumb>
            {
                load, calc,
            };
        }
    }
}
