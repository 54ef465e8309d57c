/*
 * Describes one named item of a schema entry, with its SR3ObjectFormat and an optional type guid,
 * and gives it the value equality and cloning that SR3SchemaTableEntry relies on.
 */
using System;

namespace Draverio.Files.SR3
{
    public class SR3SchemaItem
    {
        private string name;
        private SR3ObjectFormat format;
        private string typeguid;

        public SR3SchemaItem(string _name, SR3ObjectFormat _format)
        {
            this.name = _name;
            this.format = _format;

            // Stays empty unless set; on load only formats with construction-type bits get a guid.
            this.typeguid = string.Empty;
        }

        public string Name
        {
            get { return this.name; }
        }
        public SR3ObjectFormat Format
        {
            get { return this.format; }
        }
        public string TypeGuid
        {
            get { return this.typeguid; }
            set { this.typeguid = value; }
        }

        public SR3SchemaItem Clone()
        {
            // The object initializer can set the private field because it runs inside the same
            // class.
            return new SR3SchemaItem(this.name, this.format)
            {
                typeguid = this.typeguid,
            };
        }
        public override int GetHashCode()
        {
            int r = 0;

            if (!string.IsNullOrEmpty(this.name)) { r ^= this.name.GetHashCode(); }

            r ^= this.format.GetHashCode();

            if (!string.IsNullOrEmpty(this.typeguid)) { r ^= this.typeguid.GetHashCode(); }

            return r;
        }
        /// <summary>
        /// Null and empty names or guids compare as equal and add nothing to the hash, so an item
        /// with no guid equals one whose guid was set to null.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (!(obj is SR3SchemaItem))
            {
                return false;
            }

            SR3SchemaItem x = (SR3SchemaItem)obj;

            if (string.IsNullOrEmpty(this.name) ^ string.IsNullOrEmpty(x.name)) { return false; }
            if (!string.IsNullOrEmpty(this.name) && !string.IsNullOrEmpty(x.name) && !this.name.Equals(x.name)) { return false; }

            if (this.format != x.format) { return false; }

            if (string.IsNullOrEmpty(this.typeguid) ^ string.IsNullOrEmpty(x.typeguid)) { return false; }
            if (!string.IsNullOrEmpty(this.typeguid) && !string.IsNullOrEmpty(x.typeguid) && !this.typeguid.Equals(x.typeguid)) { return false; }

            return true;
        }
    }
}
