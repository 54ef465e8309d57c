/*
 * Represents one row of an SDO Modbus table: a read/write direction plus four ladder values (node
 * id, slave address, slave count, master address) held in a private virtual ladder unit, and a
 * comment. The same item is saved and loaded in two formats: a sized-string binary stream and a
 * file header whose string slots match the header's fields. It also serves as an expandable
 * data-grid row, where column 0 is the node id, 1 the RW, 2 the slave address, 3 the slave count
 * and 4 the master address. Deltas between rows are used to fill new cells by repeating a step.
 */
using Draverio.Common;
using Draverio.Common.Files;
using Draverio.Common.IO;
using Draverio.Common.Mains.Monitor;
using Draverio.Common.Programs;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.Modbuses;
using Draverio.Common.Programs.Values;
using Draverio.Common.UI.DataGrids;
using Draverio.Core.Programs.Ladders;
using Draverio.Core.Programs.Ladders.LadUnits;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;

namespace Draverio.Core.Programs.Modbuses
{
  public class SDOModbusItem : ISDOModbusItem, IMDataGridExpanableItem
  {
    private SDOModbus parent;
    private SDOModbusRW rw;
    private LadUnit virtualunit;
    private LadVal nodeid;
    private LadVal slaveaddress;
    private LadVal slavecount;
    private LadVal masteaddress;
    private string comment;
    private bool masteaddress_repairing;

    /// <summary>
    /// The four values are not separate objects: they are slots 0 to 3 of a virtual unit created in
    /// the parent's virtual net, so they can be parsed and checked like ladder operands. The
    /// handler on the master address must be removed in Dispose.
    /// </summary>
    public SDOModbusItem(SDOModbus _parent)
    {
      Parent = _parent;
      RW = new SDOModbusRW(Enum_ISDOModbusRW.Read);
      virtualunit = new LadU((LadNet)Parent?.Virtual, LadUnitType.Get(Enum_ILadUnitType.SDO_MODBUS_VIRTUAL_ITEM));
      nodeid = (LadVal)virtualunit[0];
      slaveaddress = (LadVal)virtualunit[1];
      slavecount = (LadVal)virtualunit[2];
      masteaddress = (LadVal)virtualunit[3];
      comment = string.Empty;
      masteaddress.PropertyChanged += MasteAddress_PropertyChanged;
    }

    /// <summary>
    /// Unsubscribes before the master address is disposed, so disposing cannot call back into a
    /// half-torn-down item.
    /// </summary>
    public void Dispose()
    {
      Parent = null;
      if (masteaddress != null)
      {
        masteaddress.PropertyChanged -= MasteAddress_PropertyChanged;
      }
      nodeid?.Dispose();
      slaveaddress?.Dispose();
      slavecount?.Dispose();
      masteaddress?.Dispose();
      virtualunit?.Dispose();
      virtualunit = null;
      nodeid = null;
      slaveaddress = null;
      slavecount = null;
      masteaddress = null;
      comment = string.Empty;
    }

    public SDOModbus Parent
    {
      get => parent;
      set => _SetParent(value);
    }
    ISDOModbus ISDOModbusItem.Parent => Parent;
    public SDOModbusRW RW
    {
      get => rw;
      set => _SetRW(value);
    }
    ISDOModbusRW ISDOModbusItem.RW { get => RW; set => RW = (SDOModbusRW)value; }
    public IList<ISDOModbusRW> RWList => SDOModbusRW.List.Cast<ISDOModbusRW>().ToList();
    public ILadUnit Virtual => virtualunit;
    public ILadVal NodeId => nodeid;
    public ILadVal SlaveAddress => slaveaddress;
    public ILadVal SlaveCount => slavecount;
    public ILadVal MasteAddress => masteaddress;
    public string Comment
    {
      get => comment;
      set => _SetComment(value);
    }
    /// <summary>
    /// Prefers the virtual unit's Y coordinate, falls back to the item's index in the parent, and
    /// gives -1 when neither exists; setting it only moves the unit's Y.
    /// </summary>
    public int ID
    {
      get => virtualunit?.Y ?? parent?.IndexOf(this) ?? -1;
      set
      {
        if (virtualunit != null)
        {
          virtualunit.Y = value;
        }
      }
    }

    protected void _SetParent(SDOModbus value)
    {
      parent = value;
      IvProp(nameof(Parent));
    }
    protected void _SetRW(SDOModbusRW value)
    {
      rw = value;
      IvProp(nameof(RW));
    }
    protected void _SetComment(string value)
    {
      comment = value;
      IvProp(nameof(Comment));
    }

    /// <summary>
    /// Writes the RW as a uint followed by the four value texts in fixed order; Load(BinaryReader)
    /// must read them back in that same order.
    /// </summary>
    public void Save(BinaryWriter bw)
    {
      bw.Write((uint)RW.E);
      bw.WriteSizedString(nodeid.Text);
      bw.WriteSizedString(slaveaddress.Text);
      bw.WriteSizedString(slavecount.Text);
      bw.WriteSizedString(masteaddress.Text);
    }

    public void Load(BinaryReader br)
    {
      // Assigns the field directly, so unlike the header Load no PropertyChanged is raised for RW.
      rw = new SDOModbusRW((Enum_ISDOModbusRW)br.ReadUInt32());
      nodeid.Text = br.ReadSizedString();
      slaveaddress.Text = br.ReadSizedString();
      slavecount.Text = br.ReadSizedString();
      masteaddress.Text = br.ReadSizedString();
    }

    public void Save(SDOModbusItemHeader header)
    {
      header.wRW = (ushort)RW.E;
      // String slots 0 to 4 are read back on load through spNodeId, spSlaveAddress, spSlaveCount,
      // spMasteAddress and spComment, so slot numbers and fields must stay paired.
      FileFormat.AllocHeaderString(header, 0, nodeid.Text);
      FileFormat.AllocHeaderString(header, 1, slaveaddress.Text);
      FileFormat.AllocHeaderString(header, 2, slavecount.Text);
      FileFormat.AllocHeaderString(header, 3, masteaddress.Text);
      FileFormat.AllocHeaderString(header, 4, Comment);
    }

    public void Load(SDOModbusItemHeader header)
    {
      RW = new SDOModbusRW((Enum_ISDOModbusRW)header.wRW);
      nodeid.Text = FileFormat.GetString(header.spNodeId);
      slaveaddress.Text = FileFormat.GetString(header.spSlaveAddress);
      slavecount.Text = FileFormat.GetString(header.spSlaveCount);
      masteaddress.Text = FileFormat.GetString(header.spMasteAddress);
      Comment = FileFormat.GetString(header.spComment);
    }

    /// <summary>
    /// Picks the value pair for a column from four rows: v00/v01 are the source row and this row,
    /// v10/v11 are two reference rows. It returns true only when both pairs have stores, each pair
    /// yields a delta, and the two deltas are equal, meaning this row continues the step seen
    /// between the reference rows.
    /// </summary>
    private bool _GetDeltas(int column, IMDataGridExpanableItem _from, IMDataGridExpanableItem _item0, IMDataGridExpanableItem _item1, out ILadVal v00, out ILadVal v01, out ILadVal v10, out ILadVal v11, out IValStoreDelta delta0, out IValStoreDelta delta1)
    {
      delta0 = delta1 = null;
      v00 = v01 = v10 = v11 = null;
      // Column 1 is the RW choice, which has no store and no delta.
      if (column == 1) return false;
      if (!(_from is SDOModbusItem)) return false;
      if (!(_item0 is SDOModbusItem)) return false;
      if (!(_item1 is SDOModbusItem)) return false;
      SDOModbusItem from = (SDOModbusItem)_from;
      SDOModbusItem item0 = (SDOModbusItem)_item0;
      SDOModbusItem item1 = (SDOModbusItem)_item1;
      switch (column)
      {
        case 0:
          v00 = from.nodeid;
          v01 = nodeid;
          v10 = item0.nodeid;
          v11 = item1.nodeid;
          break;
        case 2:
          v00 = from.slaveaddress;
          v01 = slaveaddress;
          v10 = item0.slaveaddress;
          v11 = item1.slaveaddress;
          break;
        case 3:
          v00 = from.slavecount;
          v01 = slavecount;
          v10 = item0.slavecount;
          v11 = item1.slavecount;
          break;
        case 4:
          v00 = from.masteaddress;
          v01 = masteaddress;
          v10 = item0.masteaddress;
          v11 = item1.masteaddress;
          break;
      }
      // Casting a null value gives null, so a column outside 0 to 4 leaves every delta null and
      // the method returns false.
      if (((IMonitorViewportElement)v00)?.Store != null && ((IMonitorViewportElement)v01)?.Store != null)
        delta0 = v00.Store.GetDelta(v01.Store);
      if (((IMonitorViewportElement)v10)?.Store != null && ((IMonitorViewportElement)v11)?.Store != null)
        delta1 = v10.Store.GetDelta(v11.Store);
      if (delta0 == null) return false;
      if (delta1 == null) return false;
      return delta0.Equals(delta1);
    }

    bool IMDataGridExpanableItem.SameDelta(int column, IMDataGridExpanableItem _from, IMDataGridExpanableItem _item0, IMDataGridExpanableItem _item1)
    {
      return _GetDeltas(column, _from, _item0, _item1, out ILadVal v00, out ILadVal v01, out ILadVal v10, out ILadVal v11, out IValStoreDelta delta0, out IValStoreDelta delta1);
    }

    /// <summary>
    /// Applies the reference step delta1 to the source row's store and writes the result into this
    /// row's cell: a float or integer constant as number text, otherwise the resulting address.
    /// </summary>
    void IMDataGridExpanableItem.MoveDelta(int column, IMDataGridExpanableItem _from, IMDataGridExpanableItem _item0, IMDataGridExpanableItem _item1)
    {
      _GetDeltas(column, _from, _item0, _item1, out ILadVal v00, out ILadVal v01, out ILadVal v10, out ILadVal v11, out IValStoreDelta delta0, out IValStoreDelta delta1);
      if (((IMonitorViewportElement)v00)?.Store == null || v01 == null || delta1 == null) return;
      IValStore _delta = App.VS.GetStore(v00.Store, delta1);
      if (_delta == null) return;
      // The float test comes first because a float constant would otherwise be written through
      // GetInt.
      if (_delta.IsConst && _delta.Dat.E == Enum_IValDataType.FLOAT)
      {
        v01.Text = _delta.GetFloat().ToString();
        return;
      }
      if (_delta.IsConst)
      {
        v01.Text = _delta.GetInt().ToString();
        return;
      }
      v01.Text = _delta.Address;
    }

    /// <summary>
    /// Copies one column's cell from another row unchanged; column 1 copies the RW struct.
    /// </summary>
    void IMDataGridExpanableItem.Move(int column, IMDataGridExpanableItem _from)
    {
      if (!(_from is SDOModbusItem)) return;
      SDOModbusItem from = (SDOModbusItem)_from;
      switch (column)
      {
        case 0:
          nodeid.Text = from.nodeid.Text;
          break;
        case 1:
          RW = from.RW;
          break;
        case 2:
          slaveaddress.Text = from.slaveaddress.Text;
          break;
        case 3:
          slavecount.Text = from.slavecount.Text;
          break;
        case 4:
          masteaddress.Text = from.masteaddress.Text;
          break;
      }
    }

    /// <summary>
    /// Only the RW column cannot be stepped; every value column can.
    /// </summary>
    bool IMDataGridExpanableItem.CanIncreace(int column)
    {
      if (column == 1) return false;
      return true;
    }

    string IMDataGridExpanableItem.GetText(int column)
    {
      switch (column)
      {
        case 0: return nodeid.Text;
        case 1: return RW.ToString();
        case 2: return slaveaddress.Text;
        case 3: return slavecount.Text;
        case 4: return masteaddress.Text;
        default: return string.Empty;
      }
    }

    /// <summary>
    /// Works like MoveDelta but returns the text instead of writing it, and scales the reference
    /// step by multiply before applying it to the source row.
    /// </summary>
    string IMDataGridExpanableItem.GetText(int column, IMDataGridExpanableItem _from, IMDataGridExpanableItem _item0, IMDataGridExpanableItem _item1, int multiply)
    {
      _GetDeltas(column, _from, _item0, _item1, out ILadVal v00, out ILadVal v01, out ILadVal v10, out ILadVal v11, out IValStoreDelta delta0, out IValStoreDelta delta1);
      if (((IMonitorViewportElement)v00)?.Store == null || delta1 == null) return string.Empty;
      IValStore _delta = App.VS.GetStore(v00.Store, delta1, multiply);
      if (_delta == null) return string.Empty;
      if (_delta.IsConst && _delta.Dat.E == Enum_IValDataType.FLOAT)
      {
        return _delta.GetFloat().ToString();
      }
      if (_delta.IsConst)
      {
        return _delta.GetInt().ToString();
      }
      return _delta.Address;
    }

    #region INotifyPropertyChanged

    public event PropertyChangedEventHandler PropertyChanged;
    protected void IvProp(string name) => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));

    #endregion
    /// <summary>
    /// The flag blocks re-entry: if repairing the virtual unit changes the master address again,
    /// the nested PropertyChanged returns at once instead of recursing. The finally clears the flag
    /// even when the repair throws.
    /// </summary>
    private void MasteAddress_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      if (masteaddress_repairing) return;
      masteaddress_repairing = true;
      try
      {
        if (masteaddress?.Error != null) virtualunit.AnothorRepair();
      }
      catch (Exception ex)
      {
        throw ex;
      }
      finally
      {
        masteaddress_repairing = false;
      }
    }
  }
}
