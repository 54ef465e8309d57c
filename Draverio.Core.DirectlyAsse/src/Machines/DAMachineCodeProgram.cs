/*
 * Holds the machine codes of one named entry and assigns their addresses in a mode chosen by
 * DASystem.PageProgramming. In flat mode, codes sit consecutively from Address. In page mode,
 * codes grouped by page number go at each page's current position. Write emits the Codes list.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;


namespace Draverio.Core.DirectlyAsse.Machines
{
    public class DAMachineCodeProgram
    {
        public DAMachineCodeProgram(String _entryname) {
            this.entryname = _entryname;
            this.address = 0x00000000;
            // Size stays at four until a ManageAddress overload recomputes it.
            this.size = 0x04;
            this.codes = new List<DAMachineCode>();
        }

        private String entryname;

        private UInt32 address;
        private UInt32 size;

        private List<DAMachineCode> codes = new List<DAMachineCode>();

        private Dictionary<Int32, List<DAMachineCode>> page2codes = new Dictionary<Int32, List<DAMachineCode>>();
        private List<Int32> pageorders = new List<Int32>();

        public String EntryName {
            get { return this.entryname; }
            set { this.entryname = value; }
        }

        public UInt32 Address {
            get { return this.address; }
            set { this.address = value; }
        }

        public UInt32 Size { get { return this.size; } }

        public List<DAMachineCode> Codes { get { return this.codes; } }

        public Dictionary<Int32, List<DAMachineCode>> Page2Codes { get { return this.page2codes; } }

        public List<Int32> PageOrders { get { return this.pageorders; } }

        /// <summary>
        /// Runs only in flat mode: codes of 4, 2 and 4 bytes starting at 0x200 land at 0x200, 0x204
        /// and 0x206, and Size becomes 10.
        /// </summary>
        public void ManageAddress() {
            if (DASystem.PageProgramming) { return; }

            var ad = this.address;
            foreach (var item in this.codes) {
                item.Address = ad;
                ad += item.Size;
            }
            this.size = ad - this.address;
        }

        public void ManageAddress(DAMachinePageManager pagemanager, Boolean isfinal) {
            if (!DASystem.PageProgramming) { return; }

            // The program's address comes from the first listed page; if PageOrders is empty,
            // FirstOrDefault yields 0, so page 0 is used.
            var orderpageno = this.pageorders.FirstOrDefault();

            var orderpage = pagemanager.GetPage(orderpageno);
            this.address = orderpage.Address + (UInt32)orderpage.Position;
            this.size = 0;

            // Size sums code sizes only, not gaps between pages. A page at 0x8000 with Position
            // 0x10 and codes of 4 and 2 bytes places them at 0x8010 and 0x8014.
            foreach (var itemcodes in this.page2codes) {
                var page = pagemanager.GetPage(itemcodes.Key);
                var ad = page.Address + (UInt32)page.Position;

                foreach (var item in itemcodes.Value) {
                    item.Address = ad;
                    ad += item.Size;
                    this.size += item.Size;
                }

                // A final pass moves the page's Position past these codes (to 0x16 in that
                // example), so later programs on the page start after them.
                if (isfinal) {
                    page.Position = (Int32)(ad - page.Address);
                }
            }

        }

        public void Write(BinaryWriter bw) {
            foreach (var item in this.codes) {
                item.Write(bw);
            }
        }

        public void BookAtReindex(Ladders.DALad dalad) {
        }
    }
}
