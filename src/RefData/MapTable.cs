/*
 * Loads the map data file once into a dictionary keyed by Id and serves rows by key or by index.
 * It also offers a presence check that never logs. Map and MapRefData read straight from the
 * FlatBuffers buffer. MapTable registers with CLRefDataModule before the first scene, and its Init
 * reads the file. Lookups that miss log an error and return the first row as a fallback.
 */
using System.Collections.Generic;
using FlatBuffers;
using UnityEngine;

namespace RefData
{
    public struct Map : IFlatbufferObject
    {
        private Table __p;
        public ByteBuffer ByteBuffer { get { return __p.bb; } }
        public void __init(int _i, ByteBuffer _bb) { __p.bb_pos = _i; __p.bb = _bb; }
        public Map __assign(int _i, ByteBuffer _bb) { __init(_i, _bb); return this; }

        /// <summary>
        /// Id is the key field in slot 4 that both the dictionary and __lookup_by_key use. It reads
        /// 0 when the record omits it.
        /// </summary>
        public int Id { get { int o = __p.__offset(4); return o != 0 ? __p.bb.GetInt(o + __p.bb_pos) : (int)0; } }
        /// <summary>
        /// Null when the record has no such string.
        /// </summary>
        public string Asset { get { int o = __p.__offset(6); return o != 0 ? __p.__string(o + __p.bb_pos) : null; } }

        /// <summary>
        /// Binary search on Id over the vector at vectorLocation, whose length is stored in the
        /// preceding 4 bytes.
        /// </summary>
        public static Map? __lookup_by_key(int vectorLocation, int key, ByteBuffer bb)
        {
            int span = bb.GetInt(vectorLocation - 4);
            int start = 0;
            while (span != 0)
            {
                // With span 3 and start 0, index 1 is probed first. If its Id exceeds the key,
                // span becomes 1 and index 0 is probed, and a further miss returns null.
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
                    return new Map().__assign(tableOffset, bb);
                }
            }
            return null;
        }
    }
    public struct MapRefData : IFlatbufferObject
    {
        private Table __p;
        public ByteBuffer ByteBuffer { get { return __p.bb; } }
        public static MapRefData GetRootAsMapRefData(ByteBuffer _bb) { return GetRootAsMapRefData(_bb, new MapRefData()); }
        /// <summary>
        /// The root table sits at Position plus the int stored at Position.
        /// </summary>
        public static MapRefData GetRootAsMapRefData(ByteBuffer _bb, MapRefData obj) { return (obj.__assign(_bb.GetInt(_bb.Position) + _bb.Position, _bb)); }
        public void __init(int _i, ByteBuffer _bb) { __p.bb_pos = _i; __p.bb = _bb; }
        public MapRefData __assign(int _i, ByteBuffer _bb) { __init(_i, _bb); return this; }

        /// <summary>
        /// Element j is reached through the 4-byte offset stored at j * 4 in the vector.
        /// </summary>
        public Map? Maps(int j) { int o = __p.__offset(4); return o != 0 ? (Map?)(new Map()).__assign(__p.__indirect(__p.__vector(o) + j * 4), __p.bb) : null; }
        public int MapsLength { get { int o = __p.__offset(4); return o != 0 ? __p.__vector_len(o) : 0; } }
        /// <summary>
        /// A search in the raw buffer, separate from MapTable's dictionary.
        /// </summary>
        public Map? MapsByKey(int key) { int o = __p.__offset(4); return o != 0 ? Map.__lookup_by_key(__p.__vector(o), key, __p.bb) : null; }
    }
    public class MapTable : IRefData
    {
        private static string dataFile = "Map.bytes";
        private static Dictionary<int, Map> _DataDic = new Dictionary<int, Map>();
        static MapRefData _m_RefData;
        static Map _m_FakeData;
        static MapTable _m_instace;

        /// <summary>
        /// Checks for a key without the error log and fallback of MapsByKey, and gives false when
        /// nothing was loaded.
        /// </summary>
        public static bool ContainsKey(int _key)
        {
            if (_m_RefData.ByteBuffer == null)
                return false;
            return _DataDic.ContainsKey(_key);
        }

        /// <summary>
        /// A miss, or a call before loading, logs an error and gives the fallback row rather than
        /// failing.
        /// </summary>
        public static Map MapsByKey(int _key)
        {
            if (_m_RefData.ByteBuffer != null && _DataDic.ContainsKey(_key))
            {
                return _DataDic[_key];
            }
            Debug.LogErrorFormat(" key = {0} 的数据不存在", _key);
            return FakeData();
        }

        /// <summary>
        /// Gives 0 when the file was never loaded.
        /// </summary>
        public static int Count
        {
            get
            {
                int count = 0;
                if (_m_RefData.ByteBuffer != null)
                    count = _m_RefData.MapsLength;
                return count;
            }
        }

        public static Map Maps(int _index)
        {
            // Indexes at or past the end skip to the error log and the fallback row.
            if (_m_RefData.ByteBuffer != null && _index < _m_RefData.MapsLength)
            {
                var _data = _m_RefData.Maps(_index);
                if (_data.HasValue)
                    return _data.Value;
            }
            Debug.LogErrorFormat(" 下标 = {0} 的数据不存在", _index);
            return FakeData();
        }

        /// <summary>
        /// Row 0 is cached on first use. With an empty table the default Map, with a null
        /// ByteBuffer, is returned each time.
        /// </summary>
        static Map FakeData()
        {
            if (_m_FakeData.ByteBuffer != null || Count == 0)
                return _m_FakeData;
            _m_FakeData = _m_RefData.Maps(0).Value;
            return _m_FakeData;
        }

        /// <summary>
        /// Runs before the first scene loads, which puts this table in the module's list before
        /// CLRefDataModule.Init loads it.
        /// </summary>
        [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.BeforeSceneLoad)]
        public static void Register()
        {
            _m_instace = new MapTable();
            CLRefDataModule.AddRefData(_m_instace);
        }

        static void LoadData()
        {
            // A missing file leaves the table empty and the dictionary untouched.
            byte[] data = CLRefDataModule.GetFlatBuffersData(dataFile);
            if (data != null)
            {
                _m_RefData = MapRefData.GetRootAsMapRefData(new ByteBuffer(data));
                var count = Count;
                for (int i = 0; i < count; i++)
                {
                    var _data = Maps(i);
                    // On a repeated Id the first row stays and the later one is only logged.
                    if (_DataDic.ContainsKey(_data.Id))
                        Debug.LogFormat("{0} Key重复!", _data.Id);
                    else
                        _DataDic.Add(_data.Id, _data);
                }
            }
        }

        /// <summary>
        /// Called by CLRefDataModule.Init, which loads every table once.
        /// </summary>
        public void Init()
        {
            LoadData();
        }
    }
}
