/*
 * Owns a project's SDO Modbus tables, each an SDOModbus, together with a shared virtual ladder,
 * and re-raises changes to the table collection as its own CollectionChanged event. Tables are
 * written into a project file header only when the header is ProjectHeader_V3_0_35. The tables are
 * also packed into a communication byte stream, and that stream can be read back into tables that
 * already exist.
 */
using Draverio.Common;
using Draverio.Common.Collection;
using Draverio.Common.Comm;
using Draverio.Common.Comm.Datas;
using Draverio.Common.Files;
using Draverio.Common.IO;
using Draverio.Common.Mains.Monitor;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.Modbuses;
using Draverio.Core.Progresses;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace Draverio.Core.Programs.Modbuses
{
  public class SDOModbusSystem : ISDOModbusSystem
  {
    private Project parent;
    private Draverio.Core.Programs.Ladders.Lad virtuallad;
    private ObservableCollection<SDOModbus> children;

    public SDOModbusSystem(Project _parent)
    {
      Parent = _parent;
      // The virtual ladder hosts the virtual units that items use to parse their values.
      virtuallad = new Draverio.Core.Programs.Ladders.Lad(_parent, false);
      children = new ObservableCollection<SDOModbus>();
      children.CollectionChanged += OnChildrenChanged;
    }

    /// <summary>
    /// Disposes every table before clearing the list, and detaches the handler so the emptied
    /// collection no longer raises events.
    /// </summary>
    public void Dispose()
    {
      if (children != null)
      {
        foreach (SDOModbus child in children)
        {
          child.Dispose();
        }
        children.CollectionChanged -= OnChildrenChanged;
      }
      children?.Clear();
      virtuallad?.Dispose();
      Parent = null;
      virtuallad = null;
      children = null;
    }
    public override string ToString()
    {
      return Draverio.Common.Properties.Resources.SDOModbusSystem;
    }

    public Project Parent
    {
      get => parent;
      set => _SetParent(value);
    }
    IProject ISDOModbusSystem.Parent => Parent;
    public ILad Virtual => virtuallad;
    public IList<SDOModbus> Children => children;
    public int Count => children.Count();
    /// <summary>
    /// Returns null rather than throwing when the index is out of range.
    /// </summary>
    public ISDOModbus this[int id]
    {
      get
      {
        if (id < 0 || id >= Count) return null;
        return children[id];
      }
    }

    protected void _SetParent(Project value)
    {
      parent = value;
    }

    /// <summary>
    /// After Dispose the collection is null, so Clear creates and subscribes a fresh one; this is
    /// what lets Load reuse a disposed system.
    /// </summary>
    public void Clear()
    {
      if (children != null)
      {
        foreach (SDOModbus child in children)
        {
          child.Dispose();
        }
      }
      children?.Clear();
      if (children == null)
      {
        children = new ObservableCollection<SDOModbus>();
        children.CollectionChanged += OnChildrenChanged;
      }
    }

    /// <summary>
    /// The name must be non-null because it seeds the random generator. KeyId is redrawn until no
    /// existing table shares it, and the new table is checked before it is added, so it never
    /// collides with itself.
    /// </summary>
    public ISDOModbus Create(string name)
    {
      SDOModbus child = new SDOModbus(this);
      child.Name = name;
      Random r = new Random(name.GetHashCode());
      while (children.Any<SDOModbus>(child2 => child2.KeyId == child.KeyId))
      {
        child.KeyId = r.Next();
      }
      children.Add(child);
      return child;
    }

    public void Remove(ISDOModbus modbus)
    {
      children.Remove((SDOModbus)modbus);
    }

    public void Save(XElement xe)
    {
    }

    public void Load(XElement xe)
    {
    }

    public void Save(BinaryWriter bw)
    {
    }

    public void Load(BinaryReader br)
    {
    }

    public void Save(ProjectHeader header)
    {
      FormattedFileSaveProgress progress = null;
      if (parent.Progress is FormattedFileSaveProgress)
      {
        progress = (FormattedFileSaveProgress)parent.Progress;
      }
      if (header is ProjectHeader_V3_0_35)
      {
        ProjectHeader_V3_0_35 _header = (ProjectHeader_V3_0_35)header;
        // All child headers are allocated before the loop, so the first header's position can be
        // stored as the list start; the start is -1 when there are no tables.
        LocatedFileHeader[] headers = children.Select(m => FileFormat.AllocHeader(FileHeaderTypes.SDOModbus, -1)).ToArray();
        _header.dwSDOModbusCount = Count;
        _header.lpSDOModbuses = Count > 0 ? headers[0].LPHeader : -1;
        for (int i = 0; i < Count; ++i)
        {
          SDOModbus child = children[i];
          SDOModbusHeader childheader = (SDOModbusHeader)headers[i].Header;
          child.Save(childheader);
          if (progress != null)
            progress.Saved++;
        }
      }
    }

    /// <summary>
    /// Clears first and then walks the child headers from lpSDOModbuses, stepping by each header's
    /// size, so the tables come back in the order Save allocated them.
    /// </summary>
    public void Load(ProjectHeader header)
    {
      if (header is ProjectHeader_V3_0_35)
      {
        ProjectHeader_V3_0_35 _header = (ProjectHeader_V3_0_35)header;
        int _lp = _header.lpSDOModbuses;
        Clear();
        for (int i = 0; i < _header.dwSDOModbusCount; ++i)
        {
          SDOModbusHeader childheader = (SDOModbusHeader)FileFormat.GetHeader(_lp, FileHeaderTypes.SDOModbus);
          SDOModbus child = new SDOModbus(this);
          child.Load(childheader);
          children.Add(child);
          _lp += childheader.HeaderSize;
        }
      }
    }

    /// <summary>
    /// Layout: an int table count, then per table a byte index and a byte item count, then per item
    /// node id byte, RW byte, slave address, slave count, master Modbus address and node store
    /// index as ushorts.
    /// </summary>
    public void Save(ICommProjectData data)
    {
      data.WriteInt(Count);
      for (int i = 0; i < Count; ++i)
      {
        SDOModbus sys = children[i];
        data.WriteByte((byte)i);
        data.WriteByte((byte)sys.Count);
        for (int j = 0; j < sys.Count; ++j)
        {
          ISDOModbusItem item = sys[j];
          // A constant node id is sent as its byte value with store index (ushort)-1, which is
          // 65535; a register node id is sent as byte 255 with its store index.
          data.WriteByte(item.NodeId.IsConst ? (byte)item.NodeId.GetInt() : (byte)255);
          data.WriteByte((byte)item.RW.E);
          data.WriteUShort((ushort)item.SlaveAddress.GetInt());
          data.WriteUShort((ushort)item.SlaveCount.GetInt());
          data.WriteUShort(CommDefines.GetModbusAddress(item.MasteAddress));
          data.WriteUShort((ushort)(item.NodeId.IsConst ? -1 : item.NodeId.Store.Idx));
        }
      }
    }

    public void Load(ICommProjectData data)
    {
      data.Index = 4;
      int _sysc = data.ReadInt();
      for (int i = 0; i < _sysc; ++i)
      {
        if (i < Count)
        {
          SDOModbus sys = children[i];
          // The table index byte is read and discarded; tables are matched by position.
          data.ReadByte();
          int itemc = data.ReadByte();
          sys.Clear();
          for (int j = 0; j < itemc; ++j)
          {
            SDOModbusItem item = new SDOModbusItem(sys);
            byte itemnodeid = data.ReadByte();
            item.RW = new SDOModbusRW((Enum_ISDOModbusRW)data.ReadByte());
            item.SlaveAddress.Text = data.ReadUShort().ToString();
            item.SlaveCount.Text = data.ReadUShort().ToString();
            item.MasteAddress.Text = CommDefines.GetRegisterFromModbusAddress(data.ReadUShort());
            int _devid = data.ReadUShort();
            // Reverses the node id encoding: 65535 means use the byte constant, any other value n
            // becomes register text such as D12 for n = 12.
            item.NodeId.Text = _devid == 65535 ? itemnodeid.ToString() : string.Format("D{0}", _devid);
            sys.Add(item);
          }
        }
      }
    }

    public event NotifyCollectionChangedEventHandler CollectionChanged;
    private void OnChildrenChanged(object sender, NotifyCollectionChangedEventArgs e)
    {
      CollectionChanged?.Invoke(this, e);
    }
  }
}
