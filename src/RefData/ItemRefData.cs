namespace RefData
{

using global::System;
using global::System.Collections.Generic;
using global::FlatBuffers;

public struct ItemRefData : IFlatbufferObject
{
  private Table __p;
  public ByteBuffer ByteBuffer { get { return __p.bb; } }
  public static ItemRefData GetRootAsItemRefData(ByteBuffer _bb) { return GetRootAsItemRefData(_bb, new ItemRefData()); }
  /// <summary>
  /// The first four bytes at the buffer's current position hold the root table's offset relative to
  /// that position, so the root table starts at position plus that value.
  /// </summary>
  public static ItemRefData GetRootAsItemRefData(ByteBuffer _bb, ItemRefData obj) { return (obj.__assign(_bb.GetInt(_bb.Position) + _bb.Position, _bb)); }
  public void __init(int _i, ByteBuffer _bb) { __p.bb_pos = _i; __p.bb = _bb; }
  public ItemRefData __assign(int _i, ByteBuffer _bb) { __init(_i, _bb); return this; }

  /// <summary>
  /// Each element of the Items vector is a 4-byte offset to an Item table, resolved by __indirect;
  /// null means the buffer has no Items field, not that j is out of range.
  /// </summary>
  public Item? Items(int j) { int o = __p.__offset(4); return o != 0 ? (Item?)(new Item()).__assign(__p.__indirect(__p.__vector(o) + j * 4), __p.bb) : null; }
  public int ItemsLength { get { int o = __p.__offset(4); return o != 0 ? __p.__vector_len(o) : 0; } }
  /// <summary>
  /// Key lookup is delegated to Item.__lookup_by_key over the raw vector, and gives null when the
  /// Items field is absent.
  /// </summary>
  public Item? ItemsByKey(int key) { int o = __p.__offset(4); return o != 0 ? Item.__lookup_by_key(__p.__vector(o), key, __p.bb) : null; }
  public static Offset<ItemRefData> CreateItemRefData(FlatBufferBuilder builder,
      VectorOffset ItemsOffset = default(VectorOffset)) {
    builder.StartObject(1);
    AddItems(builder, ItemsOffset);
    return EndItemRefData(builder);
  }

  public static void StartItemRefData(FlatBufferBuilder builder) { builder.StartObject(1); }
  public static void AddItems(FlatBufferBuilder builder, VectorOffset ItemsOffset) { builder.AddOffset(0, ItemsOffset.Value, 0); }
  /// <summary>
  /// The builder writes back to front, so offsets are pushed from last to first and data[0] ends up
  /// as element 0.
  /// </summary>
  public static VectorOffset CreateItemsVector(FlatBufferBuilder builder, Offset<Item>[] data) { builder.StartVector(4, data.Length, 4); for (int i = data.Length - 1; i >= 0; i--) builder.AddOffset(data[i].Value); return builder.EndVector(); }
  public static VectorOffset CreateItemsVectorBlock(FlatBufferBuilder builder, Offset<Item>[] data) { builder.StartVector(4, data.Length, 4); builder.Add(data); return builder.EndVector(); }
  public static void StartItemsVector(FlatBufferBuilder builder, int numElems) { builder.StartVector(4, numElems, 4); }
  public static Offset<ItemRefData> EndItemRefData(FlatBufferBuilder builder) {
    int o = builder.EndObject();
    return new Offset<ItemRefData>(o);
  }
  public static void FinishItemRefDataBuffer(FlatBufferBuilder builder, Offset<ItemRefData> offset) { builder.Finish(offset.Value); }
  public static void FinishSizePrefixedItemRefDataBuffer(FlatBufferBuilder builder, Offset<ItemRefData> offset) { builder.FinishSizePrefixed(offset.Value); }
};


/// 物品
public class ItemTable : IRefData
{
    /// <summary>
    /// Root of the loaded buffer; its ByteBuffer stays null until LoadData finds data, and every
    /// accessor below checks that before reading.
    /// </summary>
    private static ItemRefData _m_RefData;
    private static Item _m_FakeData;

    private static string dataFile = "Item.bytes";

    private static bool isLoaded = false;

    /// <summary>
    /// Only assigned in Register, where it is handed to CLRefDataModule.
    /// </summary>
    private static ItemTable _m_instace;
    public static bool IsLoaded => isLoaded;

    public static bool ContainsKey(int _key)
    {
        // Before a buffer is loaded the dictionary is empty anyway, so this reports false without
        // consulting it.
        if (_m_RefData.ByteBuffer == null)
        {
            return false;
        }

        return _DataDic.ContainsKey(_key);
    }

    /// <summary>
    /// Id-to-row index built once in LoadData; for duplicate Ids it holds the first row with that
    /// Id.
    /// </summary>
    private static System.Collections.Generic.Dictionary<int, Item> _DataDic = new System.Collections.Generic.Dictionary<int, Item>();

    /// <summary>
    /// Lookups never return null: a missing key is logged and answered with FakeData, so callers
    /// that need to tell a miss apart should call ContainsKey first.
    /// </summary>
    public static Item ItemsByKey(int _key)
    {
        if (_m_RefData.ByteBuffer != null && _DataDic.ContainsKey(_key))
        {
            return _DataDic[_key];
        }
        UnityEngine.Debug.LogErrorFormat(" key = {0} 的数据不存在", _key);
        return FakeData();
    }


    public static int Count
    {
        get
        {
            int len = 0;

            if(_m_RefData.ByteBuffer != null)
            {
                len = _m_RefData.ItemsLength;
            }
            return len;
        }
    }

    public static Item Items(int _index)
    {
        // Reads the vector directly rather than the dictionary, so rows with duplicate Ids are
        // still reachable here by position.
        if (_m_RefData.ByteBuffer != null && _index < _m_RefData.ItemsLength)
        {
            var item = _m_RefData.Items(_index);
            if (item.HasValue)
            {
                return item.Value;
            }
        }
        UnityEngine.Debug.LogErrorFormat(" 下标 = {0} 的数据不存在", _index);
        return FakeData();
    }

    /// <summary>
    /// Fallback for failed lookups: the first row of the table, cached after first use. With no
    /// buffer or an empty vector it is the unset row, as for a table not loaded.
    /// </summary>
    private static Item FakeData()
    {
        // Caches the fallback once its buffer is set. With Count of 0 the unset default is
        // returned, so Items(0) below is never read from an empty table.
        if (_m_FakeData.ByteBuffer != null || Count == 0)
        {
            return _m_FakeData;
        }

        var item = _m_RefData.Items(0);
        _m_FakeData = item.Value;
        return  item.Value;

    }

    /// <summary>
    /// Unity calls this before the first scene loads, so the table is registered with the module
    /// before any scene code runs.
    /// </summary>
    [UnityEngine.RuntimeInitializeOnLoadMethod(UnityEngine.RuntimeInitializeLoadType.BeforeSceneLoad)]
    public static void Register()
    {
        _m_instace = new ItemTable();
        CLRefDataModule.AddRefData(_m_instace);
    }


    private static  void LoadData()
    {
        var buffer = CLRefDataModule.GetFlatBuffersData(dataFile);
        if (buffer != null)
        {
            // The buffer is read in place, with no rows copied; each Item in the dictionary reads
            // from this ByteBuffer.
            _m_RefData = ItemRefData.GetRootAsItemRefData(new ByteBuffer(buffer));

            int dataLen = Count;
            for (int i = 0 ; i < dataLen ; i++)
            {
                // Here i is always below Count, so this returns a real row and not the fallback.
                var item = Items(i);
                // A duplicate Id is logged and skipped, so a later row never replaces the first.
                // With Ids 5, 7, 5, rows 0 and 1 are indexed and row 2 is dropped.
                if (_DataDic.ContainsKey(item.Id))
                {
                    UnityEngine.Debug.LogFormat("{0} Key重复!", item.Id);
                    continue;
                }
                _DataDic.Add(item.Id,item);
            }

            // Stays false when GetFlatBuffersData returns null, leaving the table empty so that
            // every lookup falls back to FakeData.
            isLoaded = true;
        }

    }

    public void Init()
    {
        LoadData();
    }
}
}
