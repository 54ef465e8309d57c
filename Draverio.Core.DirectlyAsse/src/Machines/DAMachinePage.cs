/*
 * Fixed-size byte page whose absolute address follows from its index; callers manage the used flag
 * and the write position.
 */
using System;

namespace Draverio.Core.DirectlyAsse.Machines
{
    public class DAMachinePage
    {
        private int index;
        private bool isused;
        private byte[] data;
        private int position;
        public static uint StartAddress = 0x08028000;
        public static int Capacity = 2048;
        public DAMachinePage(int _index)
        {
            index = _index;
            data = new byte[Capacity];
            isused = false;
            position = 0;
        }

        public int Index { get { return index; } }
        public bool IsUsed { get { return isused; } set { isused = value; } }
        public byte[] Data { get { return data; } }
        public int Position { get { return position; } set { position = value; } }

        /// <summary>
        /// Example: index 3 gives 0x08028000 + 3 * 2048 = 0x08029800; changing the static fields
        /// shifts every page.
        /// </summary>
        public uint Address { get { return (uint)(StartAddress + index * Capacity); } }
    }
}
