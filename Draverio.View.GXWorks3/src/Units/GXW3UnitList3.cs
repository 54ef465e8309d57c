using System;
using System.Collections.Generic;
using System.Linq;

namespace Draverio.View.GXWorks3.Units
{
  /// <summary>
  /// 要素を行ごとに区切ったリストを実装する
  /// </summary>
  public class GXW3UnitList3 : IList<GXW3UnitList3Item>
  {
    /// <summary>
    /// 要素
    /// </summary>
    private List<GXW3UnitFormat> __items;
    /// <summary>
    /// 行容量
    /// </summary>
    private int __rowcapacity;

    /// <summary>
    /// コンストラクタ
    /// </summary>
    public GXW3UnitList3(int _rowcapacity)
    {
      __items = new List<GXW3UnitFormat>();
      __rowcapacity = _rowcapacity;
    }

    /// <summary>
    /// 要素を取得する
    /// </summary>
    public List<GXW3UnitFormat> Items { get { return __items; } }

    /// <summary>
    /// 行容量を取得する
    /// </summary>
    public int RowCapacity { get { return __rowcapacity; } }

    #region 実装：IList<GXW3UnitList3Item>

    /// <summary>
    /// リストサイズ
    /// </summary>
    public int Count { get { return (__items.Count() + __rowcapacity - 1) / __rowcapacity; } }

    /// <summary>
    /// リード専用か
    /// </summary>
    public bool IsReadOnly { get { return true; } }

    /// <summary>
    /// インデクサ
    /// </summary>
    public GXW3UnitList3Item this[int index] { get { return new GXW3UnitList3Item(this, index * __rowcapacity, __rowcapacity); } set { } }

    /// <summary>
    /// 行を取得する
    /// </summary>
    public int IndexOf(GXW3UnitList3Item item)
    {
      return item.Start / __rowcapacity;
    }

    /// <summary>
    /// 挿入する
    /// </summary>
    public void Insert(int index, GXW3UnitList3Item item)
    {
    }

    /// <summary>
    /// 除去する
    /// </summary>
    public void RemoveAt(int index)
    {
    }

    /// <summary>
    /// 追加する
    /// </summary>
    public void Add(GXW3UnitList3Item item)
    {
    }

    /// <summary>
    /// クリアする
    /// </summary>
    public void Clear()
    {
    }

    /// <summary>
    /// itemを含んでいるか調べる
    /// </summary>
    public bool Contains(GXW3UnitList3Item item)
    {
      // Only a row that starts on a row boundary inside Items and spans exactly RowCapacity items
      // counts as contained; the parent reference is not compared.
      return (item.Start >= 0) && (item.Start < __items.Count()) && (item.Start % __rowcapacity == 0) && (item.Count == __rowcapacity);
    }

    /// <summary>
    /// コピーする
    /// </summary>
    public void CopyTo(GXW3UnitList3Item[] array, int arrayIndex)
    {
      for(int index = 0; index < __items.Count(); index += __rowcapacity)
      {
        // Stops at the end of the array instead of throwing, so a short array receives only the
        // leading rows.
        if (arrayIndex >= array.Length) return;
        array[arrayIndex++] = new GXW3UnitList3Item(this, index, __rowcapacity);
      }
    }

    /// <summary>
    /// 除去する
    /// </summary>
    public bool Remove(GXW3UnitList3Item item)
    {
      return false;
    }

    /// <summary>
    /// 反復子を取得する
    /// </summary>
    public IEnumerator<GXW3UnitList3Item> GetEnumerator()
    {
      // Stepping by RowCapacity yields the same rows as Count, including a final partial row.
      for(var start = 0; start < __items.Count(); start += __rowcapacity)
      {
        yield return new GXW3UnitList3Item(this, start, __rowcapacity);
      }
    }

    /// <summary>
    /// 反復子を取得する
    /// </summary>
    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
    {
      return this.GetEnumerator();
    }

    #endregion
  }

  /// <summary>
  /// GXW3UnitList3の行1つ分
  /// </summary>
  public struct GXW3UnitList3Item
  {
    /// <summary>
    /// 親リスト
    /// </summary>
    private GXW3UnitList3 __parent;
    /// <summary>
    /// 要素開始位置
    /// </summary>
    private int __start;
    /// <summary>
    /// 要素数
    /// </summary>
    private int __count;

    /// <summary>
    /// コンストラクタ
    /// </summary>
    public GXW3UnitList3Item(GXW3UnitList3 _parent, int _start, int _count)
    {
      __parent = _parent;
      __start = _start;
      __count = _count;
    }

    /// <summary>
    /// 親リストを取得する
    /// </summary>
    public GXW3UnitList3 Parent { get { return __parent; } }

    /// <summary>
    /// 要素開始位置を取得する
    /// </summary>
    public int Start { get { return __start; } }

    /// <summary>
    /// 要素数を取得する
    /// </summary>
    public int Count { get { return __count; } }

    /// <summary>
    /// インデクサ
    /// </summary>
    public GXW3UnitFormat this[int id]
    {
      get
      {
        // A default-constructed row has no parent and reads as empty.
        if (__parent == null) return null;
        if ((id < 0) || (id >= __count)) return null;
        // Translates the row-relative id into an index in the parent's Items; the last row may be
        // partial, so a slot past the end of Items returns null instead of throwing.
        if ((id = id + __start) >= __parent.Items.Count()) return null;
        return __parent.Items[id];
      }
    }
  }
}
