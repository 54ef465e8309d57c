/*
 * Attribute that marks a member for a property tree with a type, a display name and an ID; its
 * numeric limits default to 0 to 10000, in steps of 1, with base 10.
 */
namespace Draverio.Common.UI.PropTrees
{
    using System;

    public class MPropTreeAttribute : Attribute
    {
        public MPropTreeAttribute(MPropType _type, string _name, int _id)
        {
            this.ID = _id;
            this.Type = _type;
            this.Name = _name;
            this.Mininum = 0;
            this.Maxinum = 10000;
            this.Step = 1;
            this.NBase = 10;
        }
        /// <summary>
        /// This is private, so only the constructor sets it and no code outside the attribute can
        /// read it.
        /// </summary>
        private int ID { get; set; }

        public MPropType Type { get; set; }

        public string Name { get; set; }

        public double Mininum { get; set; }

        public double Maxinum { get; set; }

        public double Step { get; set; }

        public int NBase { get; set; }
    }
}
