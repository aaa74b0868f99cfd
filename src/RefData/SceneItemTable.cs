/*
 * Loads SceneItem.bytes into a FlatBuffers root and serves its rows by id or by index. Register,
 * run before the first scene loads, hands an instance to CLRefDataModule, and Init runs LoadData.
 * LoadData walks every row by index and caches each in a dictionary keyed by Id. The static
 * accessors check the shared root's buffer first, so before a load they report nothing. A missing
 * key or index logs an error and returns a fallback row, the table's first row.
 */
using System.Collections.Generic;
using FlatBuffers;
using UnityEngine;

namespace RefData
{
    /// <summary>
    /// View of one scene item row. Each scalar getter reads its vtable slot and falls back to 0,
    /// null or EnumplantType.None when the field is absent; PlantType is stored as a single signed
    /// byte.
    /// </summary>
    public struct SceneItem : IFlatbufferObject
    {
        private Table __p;
        public ByteBuffer ByteBuffer { get { return __p.bb; } }
        public void __init(int _i, ByteBuffer _bb) { __p.bb_pos = _i; __p.bb = _bb; }
        public SceneItem __assign(int _i, ByteBuffer _bb) { __init(_i, _bb); return this; }

        public int Id { get { int o = __p.__offset(4); return o != 0 ? __p.bb.GetInt(o + __p.bb_pos) : (int)0; } }
        public string Asset { get { int o = __p.__offset(6); return o != 0 ? __p.__string(o + __p.bb_pos) : null; } }
        public EnumplantType PlantType { get { int o = __p.__offset(8); return o != 0 ? (EnumplantType)__p.bb.GetSbyte(o + __p.bb_pos) : EnumplantType.None; } }
        public int PlantId { get { int o = __p.__offset(10); return o != 0 ? __p.bb.GetInt(o + __p.bb_pos) : (int)0; } }
        public int ItemID { get { int o = __p.__offset(12); return o != 0 ? __p.bb.GetInt(o + __p.bb_pos) : (int)0; } }
        public int Sfxid { get { int o = __p.__offset(14); return o != 0 ? __p.bb.GetInt(o + __p.bb_pos) : (int)0; } }
        public int ToolLevel { get { int o = __p.__offset(16); return o != 0 ? __p.bb.GetInt(o + __p.bb_pos) : (int)0; } }
        public int Def { get { int o = __p.__offset(18); return o != 0 ? __p.bb.GetInt(o + __p.bb_pos) : (int)0; } }
        public int Hp { get { int o = __p.__offset(20); return o != 0 ? __p.bb.GetInt(o + __p.bb_pos) : (int)0; } }
        public int Cd { get { int o = __p.__offset(22); return o != 0 ? __p.bb.GetInt(o + __p.bb_pos) : (int)0; } }
        /// <summary>
        /// HittedAudios is an int vector in slot 24, so element j lies 4 * j bytes past its start;
        /// callers keep j below HittedAudiosLength.
        /// </summary>
        public int HittedAudios(int j) { int o = __p.__offset(24); return o != 0 ? __p.bb.GetInt(__p.__vector(o) + j * 4) : (int)0; }
        public int HittedAudiosLength { get { int o = __p.__offset(24); return o != 0 ? __p.__vector_len(o) : 0; } }
        public string DropModelPath { get { int o = __p.__offset(26); return o != 0 ? __p.__string(o + __p.bb_pos) : null; } }

        public static SceneItem? __lookup_by_key(int vectorLocation, int key, ByteBuffer bb)
        {
            // Same search as Music.__lookup_by_key, here over rows sorted by ascending Id; a key
            // that is not present ends with span 0 and null.
            int span = bb.GetInt(vectorLocation - 4);
            int start = 0;
            while (span != 0)
            {
                int middle = span / 2;
                int tableOffset = Table.__indirect(vectorLocation + 4 * (start + middle), bb);
                int comp = bb.GetInt(Table.__offset(4, bb.Length - tableOffset, bb)).CompareTo(key);
                if (comp > 0)
                {
                    span = middle;
                }
                else if (comp < 0)
                {
                    middle++;
                    start += middle;
                    span -= middle;
                }
                else
                {
                    return new SceneItem().__assign(tableOffset, bb);
                }
            }
            return null;
        }
    }
    public struct SceneItemRefData : IFlatbufferObject
    {
        private Table __p;
        public ByteBuffer ByteBuffer { get { return __p.bb; } }
        public static SceneItemRefData GetRootAsSceneItemRefData(ByteBuffer _bb) { return GetRootAsSceneItemRefData(_bb, new SceneItemRefData()); }
        /// <summary>
        /// The buffer begins with a four-byte offset to the root table, counted from the buffer's
        /// current position.
        /// </summary>
        public static SceneItemRefData GetRootAsSceneItemRefData(ByteBuffer _bb, SceneItemRefData obj) { return (obj.__assign(_bb.GetInt(_bb.Position) + _bb.Position, _bb)); }
        public void __init(int _i, ByteBuffer _bb) { __p.bb_pos = _i; __p.bb = _bb; }
        public SceneItemRefData __assign(int _i, ByteBuffer _bb) { __init(_i, _bb); return this; }

        /// <summary>
        /// The vector stores offsets to row tables, so each element is followed through __indirect
        /// before the row is wrapped.
        /// </summary>
        public SceneItem? SceneItems(int j) { int o = __p.__offset(4); return o != 0 ? (SceneItem?)(new SceneItem()).__assign(__p.__indirect(__p.__vector(o) + j * 4), __p.bb) : null; }
        public int SceneItemsLength { get { int o = __p.__offset(4); return o != 0 ? __p.__vector_len(o) : 0; } }
        public SceneItem? SceneItemsByKey(int key) { int o = __p.__offset(4); return o != 0 ? SceneItem.__lookup_by_key(__p.__vector(o), key, __p.bb) : null; }
    }
    public class SceneItemTable : IRefData
    {
        private static string dataFile = "SceneItem.bytes";
        /// <summary>
        /// Filled only by LoadData and never cleared. A second load finds every id already present,
        /// logs each as repeated and keeps the rows of the first load.
        /// </summary>
        private static Dictionary<int, SceneItem> _DataDic = new Dictionary<int, SceneItem>();
        static SceneItemRefData _m_RefData;
        /// <summary>
        /// Stays the default, bufferless row until FakeData first copies row 0 into it.
        /// </summary>
        static SceneItem _m_FakeData;
        static SceneItemTable _m_instace;

        public static bool ContainsKey(int _key)
        {
            // Before a load the root has no buffer, so every accessor here answers as if the table
            // were empty.
            if (_m_RefData.ByteBuffer == null)
                return false;
            return _DataDic.ContainsKey(_key);
        }

        public static SceneItem SceneItemsByKey(int _key)
        {
            if (_m_RefData.ByteBuffer != null && _DataDic.ContainsKey(_key))
            {
                return _DataDic[_key];
            }
            Debug.LogErrorFormat(" key = {0} 的数据不存在", _key);
            return FakeData();
        }

        public static int Count
        {
            get
            {
                int count = 0;
                if (_m_RefData.ByteBuffer != null)
                    count = _m_RefData.SceneItemsLength;
                return count;
            }
        }

        public static SceneItem SceneItems(int _index)
        {
            // Index reads go to the buffer, not the dictionary, so rows skipped as repeated ids
            // are still reachable here.
            if (_m_RefData.ByteBuffer != null && _index < _m_RefData.SceneItemsLength)
            {
                var _data = _m_RefData.SceneItems(_index);
                if (_data.HasValue)
                    return _data.Value;
            }
            Debug.LogErrorFormat(" 下标 = {0} 的数据不存在", _index);
            return FakeData();
        }

        static SceneItem FakeData()
        {
            // After the first fallback, the cached row 0 is returned. With no rows, it returns the
            // default SceneItem, which has no buffer.
            if (_m_FakeData.ByteBuffer != null || Count == 0)
                return _m_FakeData;
            _m_FakeData = _m_RefData.SceneItems(0).Value;
            return _m_FakeData;
        }

        /// <summary>
        /// Unity runs this before the first scene loads; GameStart.BuildScene calls the same
        /// attributed methods by reflection.
        /// </summary>
        [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.BeforeSceneLoad)]
        public static void Register()
        {
            _m_instace = new SceneItemTable();
            CLRefDataModule.AddRefData(_m_instace);
        }

        static void LoadData()
        {
            // A null result leaves the root without a buffer, so the table stays empty.
            byte[] data = CLRefDataModule.GetFlatBuffersData(dataFile);
            if (data != null)
            {
                _m_RefData = SceneItemRefData.GetRootAsSceneItemRefData(new ByteBuffer(data));
                var count = Count;
                for (int i = 0; i < count; i++)
                {
                    var _data = SceneItems(i);
                    // With repeated ids the first row wins, and later ones are only logged.
                    if (_DataDic.ContainsKey(_data.Id))
                        Debug.LogFormat("{0} Key重复!", _data.Id);
                    else
                        _DataDic.Add(_data.Id, _data);
                }
            }
        }

        public void Init()
        {
            LoadData();
        }
    }
}
