/*
 * Supplies a fixed set of 32 input contacts with addresses 0 through 31, built once by the static
 * constructor. Plane contact items choose their inputs from this list.
 */
using Draverio.Common.Collection;
using Draverio.Common.Converters.Objects;
using Draverio.Common.Params;
using System;
using System.Collections.Generic;
using System.Windows;

namespace Draverio.Core.Params
{
    public class PlaneContactInput : IPlaneContactInput
    {
        // Static Members
        public static readonly List<PlaneContactInput> List;
        static PlaneContactInput()
        {
            List = new List<PlaneContactInput>();
            // Entry i has Address i, so List[i] can be indexed directly by address.
            for (int address = 0; address < 32; address++)
            {
                PlaneContactInput input = new PlaneContactInput()
                {
                    address = address,
                };
                List.Add(input);
            }
        }

        // Fields
        private int address;

        // Methods
        public override string ToString()
        {
            return String.Format(@"Y{0}", QConverters.SXY.ToSource(this.address));
        }

        // Properties
        public int Address => this.address;
    }
}
