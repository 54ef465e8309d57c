/*
 * Decodes a device information reply into display items and defines PlcCatchItem, the name/message
 * pair that the hardfault decoder also uses. PlcCatchInfo reads fields one after another from a
 * fixed offset of the whole reply buffer. It appends one item per field, so item order matches
 * wire order. A read error ends parsing silently and keeps only the items added before it.
 * PlcCatchItem raises its change event after each property assignment.
 */
namespace Draverio.Comm.Catchs
{
    using Common.Comm.Catchs;
    using Common.Collection;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Text;

    public class PlcCatchInfo : IPlcCatchInfo, IQList<IPlcCatchItem>
    {
        private List<PlcCatchItem> items;
        public PlcCatchInfo(byte[] data)
        {
            var ms = new MemoryStream(data);
            var br = new BinaryReader(ms);
            this.items = new List<PlcCatchItem>();
            // Offset 7 is counted from the start of the whole array, not from a payload start,
            // because the caller passes the full buffer.
            ms.Position = 7;
            try
            {
                this.items.Add(new PlcCatchItem()
                {
                    Name = Common.Properties.Resources.PlcCatch_IapVersion,
                    Message = $"{br.ReadUInt16()}.{br.ReadUInt16()}.{br.ReadUInt16()}"
                });
                this.items.Add(new PlcCatchItem()
                {
                    Name = Common.Properties.Resources.PlcCatch_AppVersion,
                    Message = $"{br.ReadUInt16()}.{br.ReadUInt16()}.{br.ReadUInt16()}"
                });
                // A zero FPGA value is shown as the not-FPGA resource text instead of a number.
                var fpga = br.ReadUInt16();
                this.items.Add(new PlcCatchItem()
                {
                    Name = Common.Properties.Resources.PlcCatch_FpgaVersion,
                    Message = fpga == 0 ? Common.Properties.Resources.PlcCatch_NotFpga : fpga.ToString()
                });
                var bb = br.ReadBoolean();
                // The temporary version is read even when the flag byte is false, so that the
                // fields after it stay aligned. The flag and the value together take 3 bytes.
                var temporary = br.ReadUInt16();
                this.items.Add(new PlcCatchItem()
                {
                    Name = Common.Properties.Resources.PlcCatch_TemporaryVersion,
                    Message = bb?temporary.ToString():Common.Properties.Resources.PlcCatch_NotTemporary
                });
                this.items.Add(new PlcCatchItem()
                {
                    Name = Common.Properties.Resources.PlcCatch_Message,
                    Message = br.ReadSizedString(2)
                });
                // The MAC is six bytes. All zeros show the no-address text; otherwise the bytes
                // become uppercase hex pairs joined by dashes, so 00 1A 2B 3C 4D 5E gives
                // 00-1A-2B-3C-4D-5E. If fewer than six bytes remain, indexing throws and the MAC
                // item is left out.
                var mac = br.ReadBytes(6);
                var n = new byte[6];
                StringBuilder sb = new StringBuilder();
	            System.Array.Clear(n, 0, 6);
                if (mac.SequenceEqual(n))
                    sb.Append(Common.Properties.Resources.No_MAC_Address);
                else
                {
                    for (var ctn = 0; ctn < 6; ctn++)
                    {
                        if (ctn > 0)
                            sb.Append("-");
                        sb.AppendFormat("{0:X2}", mac[ctn]);
                    }
                }
                this.items.Add(new PlcCatchItem()
                {
                    Name = Common.Properties.Resources.MAC_Address,
                    Message = sb.ToString()
                });
            }
            catch (Exception)
            {

            }
            finally
            {
                // Closing the reader also closes the MemoryStream. This runs whether or not
                // parsing completed.
                br.Close();
            }
        }

        public IList<PlcCatchItem> Items => this.items;

        public int Count { get { return this.items.Count(); } }

        public IPlcCatchItem this[int id]
        {
            get
            {
                // Returns null for an index outside the list.
                if (id < 0 || id >= this.Count) return null;
                return this.items[id];
            }
        }
    }

    public class PlcCatchItem : IPlcCatchItem
    {
        private string name;
        private string message;

        public PlcCatchItem()
        {
            // Both strings start empty, so a fresh item does not report null unless null is
            // assigned.
            this.name = string.Empty;
            this.message = string.Empty;
        }

        public string Name
        {
            get { return this.name; }
            set { this._SetName(value); }
        }

        public string Message
        {
            get { return this.message; }
            set { this._SetMessage(value); }
        }

        /// <summary>
        /// Each setter stores the value before notifying, so a handler that reads the property sees
        /// the new value.
        /// </summary>
        protected void _SetName(string value)
        {
            this.name = value;
            this.IvProp(nameof(Name));
        }

        protected void _SetMessage(string value)
        {
            this.message = value;
            this.IvProp(nameof(Message));
        }

        public event System.ComponentModel.PropertyChangingEventHandler PropertyChanged;
        protected void IvProp(string name)
        {
            this.PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangingEventArgs(name));
        }
    }
}
