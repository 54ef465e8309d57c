/*
 * Wraps each Enum_IValAccessType value in an object and keeps one per value in a static list. The
 * named properties search that list on every access. Reset replaces the list with fresh instances,
 * so those properties return new objects after a Reset.
 */
namespace Draverio.Core.Programs.Values
{
    using Draverio.Common.Programs.Values;
    using System;
    using System.Collections.Generic;
    using System.Linq;

    public class ValAccessType : IValAccessType
    {
        private Enum_IValAccessType e;

        /// <summary>
        /// Built once from every value of the enum, in the order Enum.GetValues returns them.
        /// </summary>
        public static List<ValAccessType> List = Enum.GetValues(typeof(Enum_IValAccessType)).Cast<Enum_IValAccessType>().Select(e => new ValAccessType(e)).ToList();
        public static ValAccessType Normal => List.FirstOrDefault(a => a.E == Enum_IValAccessType.Normal);
        public static ValAccessType WordBit => List.FirstOrDefault(a => a.E == Enum_IValAccessType.IsWordBit);
        public static ValAccessType BitWord => List.FirstOrDefault(a => a.E == Enum_IValAccessType.IsBitWord);
        public static ValAccessType Const => List.FirstOrDefault(a => a.E == Enum_IValAccessType.Const);
        public static ValAccessType Local => List.FirstOrDefault(a => a.E == Enum_IValAccessType.Local);
        public static ValAccessType Argument => List.FirstOrDefault(a => a.E == Enum_IValAccessType.Argument);
        public static ValAccessType ArgumentBitWord => List.FirstOrDefault(a => a.E == Enum_IValAccessType.ArgumentBitWord);
        public static ValAccessType NullPtr => List.FirstOrDefault(a => a.E == Enum_IValAccessType.NullPtr);
        public static void Reset()
            => List = Enum.GetValues(typeof(Enum_IValAccessType)).Cast<Enum_IValAccessType>().Select(e => new ValAccessType(e)).ToList();

        public ValAccessType(Enum_IValAccessType _e)
        {
            this.e = _e;
        }

        public override string ToString() => this.e.ToString();

        /// <summary>
        /// The hash is derived from the enum value; for example, value 2 hashes the integer 2123.
        /// </summary>
        public override int GetHashCode() => (((int)this.e) * 1000 + 123).GetHashCode();

        /// <summary>
        /// A null argument gives -1, so this instance sorts before null. Otherwise the order
        /// follows the enum's numeric order.
        /// </summary>
        public int CompareTo(IValAccessType that) => that == null ? -1 : this.E.CompareTo(that.E);

        int System.IComparable.CompareTo(object that)
        {
            if (that == null) return -1;
            // Other object types are compared by their type GUIDs. This gives a consistent order
            // across types, but the order has no meaning.
            if (that is IValAccessType) return this.CompareTo(that as IValAccessType);
            else return this.GetType().GUID.CompareTo(that.GetType().GUID);
        }

        public Enum_IValAccessType E => this.e;
    }
}
