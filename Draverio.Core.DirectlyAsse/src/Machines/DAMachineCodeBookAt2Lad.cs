/*
 * Records a ladder together with two coordinates, N and Y, and a thumb list index, and renders
 * them as List[index] <= (name,N,Y).
 */
using System;
using System.Collections.Generic;

using Draverio.Common;
using Draverio.Common.Programs.Ladders;


namespace Draverio.Core.DirectlyAsse.Machines
{
    public class DAMachineCodeBookAt2Lad
    {
        public DAMachineCodeBookAt2Lad() { }

        private ILad lad;

        private Int32 n;
        private Int32 y;

        private Int32 thumbindex;

        /// <summary>
        /// The ?. operator makes a record without a ladder print an empty name instead of throwing.
        /// </summary>
        public override string ToString() {
            return string.Format("List[{3}] <= ({0},N{1},Y{2})",
                this.lad?.Name,
                this.N,
                this.Y,
                this.ThumbIndex
                );
        }

        public ILad Lad {
            get { return this.lad; }
            set { this.lad = value; }
        }

        public Int32 N {
            get { return this.n; }
            set { this.n = value; }
        }

        public Int32 Y {
            get { return this.y; }
            set { this.y = value; }
        }

        public Int32 ThumbIndex {
            get { return this.thumbindex; }
            set { this.thumbindex = value; }
        }

        /// <summary>
        /// This is a shallow copy: the clone shares the same ILad instance, and only the three
        /// integers are copied.
        /// </summary>
        public DAMachineCodeBookAt2Lad Clone() { return new DAMachineCodeBookAt2Lad() { Lad = this.Lad, N = this.N, Y = this.Y, ThumbIndex = this.ThumbIndex }; }
    }
}
