/*
 * Supplies a fixed set of 32 output contacts with addresses 0 through 31, built once by the static
 * constructor. Plane contact items take pulse outputs from the first 8 and direct outputs from all
 * 32.
 */
using Draverio.Common.Collection;
using Draverio.Common.Converters.Objects;
using Draverio.Common.Params;
using System;
using System.Collections.Generic;
using System.Windows;

namespace Draverio.Core.Params
{
    public class PlaneContactOutput : IPlaneContactOutput
    {
        // Static Properties
        public static readonly List<PlaneContactOutput> List;
        static PlaneContactOutput()
        {
            List = new List<PlaneContactOutput>();
            // Entry i has Address i, so list position and address are the same.
            for (int address = 0; address < 32; address++)
            {
                PlaneContactOutput output = new PlaneContactOutput()
                {
                    address = address,
                };
                List.Add(output);
            }
        }

        // Members
        private int address;

        // Method
        public override string ToString()
        {
            return String.Format(@"Y{0}", QConverters.SXY.ToSource(this.address));
        }

        // Properties
        public int Address => this.address;
    }
}
