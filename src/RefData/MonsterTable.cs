/*
 * Loads the monster data file once into a dictionary keyed by MonsterId and serves rows by key or
 * by index. Monster and MonsterRefData read fields straight from the FlatBuffers buffer, with int
 * and float fields defaulting to zero when absent. MonsterTable registers with CLRefDataModule
 * before the first scene loads, and its Init reads the file. Misses log an error and return the
 * first row as a fallback.
 */
using System.Collections.Generic;
using FlatBuffers;
using UnityEngine;

namespace RefData
{
    public struct Monster : IFlatbufferObject
    {
        private Table __p;
        public ByteBuffer ByteBuffer { get { return __p.bb; } }
        public void __init(int _i, ByteBuffer _bb) { __p.bb_pos = _i; __p.bb = _bb; }
        public Monster __assign(int _i, ByteBuffer _bb) { __init(_i, _bb); return this; }

        /// <summary>
        /// MonsterId in slot 4 is the sort and lookup key, both in the dictionary and in
        /// __lookup_by_key.
        /// </summary>
        public int MonsterId { get { int o = __p.__offset(4); return o != 0 ? __p.bb.GetInt(o + __p.bb_pos) : (int)0; } }
        public int Health { get { int o = __p.__offset(6); return o != 0 ? __p.bb.GetInt(o + __p.bb_pos) : (int)0; } }
        public int Attack { get { int o = __p.__offset(8); return o != 0 ? __p.bb.GetInt(o + __p.bb_pos) : (int)0; } }
        public int AtkSpeed { get { int o = __p.__offset(10); return o != 0 ? __p.bb.GetInt(o + __p.bb_pos) : (int)0; } }
        /// <summary>
        /// Floats are read with GetFloat at the field's position and give 0.0 when the field is
        /// absent.
        /// </summary>
        public float AtkRange { get { int o = __p.__offset(12); return o != 0 ? __p.bb.GetFloat(o + __p.bb_pos) : (float)0.0f; } }
        public float LockRange { get { int o = __p.__offset(14); return o != 0 ? __p.bb.GetFloat(o + __p.bb_pos) : (float)0.0f; } }
        public int RefreshCd { get { int o = __p.__offset(16); return o != 0 ? __p.bb.GetInt(o + __p.bb_pos) : (int)0; } }

        /// <summary>
        /// Binary search by MonsterId over a vector sorted ascending. Its element count is read
        /// from the 4 bytes before vectorLocation.
        /// </summary>
        public static Monster? __lookup_by_key(int vectorLocation, int key, ByteBuffer bb)
        {
            int span = bb.GetInt(vectorLocation - 4);
            int start = 0;
            while (span != 0)
            {
                // For span 6 and start 0, index 3 is probed. If its MonsterId is smaller than the
                // key, start becomes 4 and span becomes 2, so index 5 is probed next.
                int middle = span / 2;
                int tableOffset = Table.__indirect(vectorLocation + 4 * (start + middle), bb);
                // The Id slot is read through the table's vtable and compared with the key. Zero
                // means found, and the view is returned at that table.
                int comp = bb.GetInt(Table.__offset(4, bb.Length - tableOffset, bb)).CompareTo(key);
                if (comp > 0)
                {
                    span = middle;
                }
                else if (comp < 0)
                {
                    // The probed index is already ruled out, so start moves past it and span
                    // shrinks by the same step.
                    middle++;
                    start += middle;
                    span -= middle;
                }
                else
                {
                    return new Monster().__assign(tableOffset, bb);
                }
            }
            return null;
        }
    }
    public struct MonsterRefData : IFlatbufferObject
    {
        private Table __p;
        public ByteBuffer ByteBuffer { get { return __p.bb; } }
        public static MonsterRefData GetRootAsMonsterRefData(ByteBuffer _bb) { return GetRootAsMonsterRefData(_bb, new MonsterRefData()); }
        /// <summary>
        /// The root table offset is the int stored at Position, added to Position.
        /// </summary>
        public static MonsterRefData GetRootAsMonsterRefData(ByteBuffer _bb, MonsterRefData obj) { return (obj.__assign(_bb.GetInt(_bb.Position) + _bb.Position, _bb)); }
        public void __init(int _i, ByteBuffer _bb) { __p.bb_pos = _i; __p.bb = _bb; }
        public MonsterRefData __assign(int _i, ByteBuffer _bb) { __init(_i, _bb); return this; }

        /// <summary>
        /// The 4-byte offset at j * 4 is followed to reach element j. There is no check against
        /// MonstersLength.
        /// </summary>
        public Monster? Monsters(int j) { int o = __p.__offset(4); return o != 0 ? (Monster?)(new Monster()).__assign(__p.__indirect(__p.__vector(o) + j * 4), __p.bb) : null; }
        public int MonstersLength { get { int o = __p.__offset(4); return o != 0 ? __p.__vector_len(o) : 0; } }
        public Monster? MonstersByKey(int key) { int o = __p.__offset(4); return o != 0 ? Monster.__lookup_by_key(__p.__vector(o), key, __p.bb) : null; }
    }
    public class MonsterTable : IRefData
    {
        private static string dataFile = "Monster.bytes";
        /// <summary>
        /// Keyed by MonsterId, not by position in the file, and filled only by LoadData.
        /// </summary>
        private static Dictionary<int, Monster> _DataDic = new Dictionary<int, Monster>();
        static MonsterRefData _m_RefData;
        /// <summary>
        /// Holds row 0 once any lookup has missed. It stays default, with a null ByteBuffer, when
        /// the table is empty.
        /// </summary>
        static Monster _m_FakeData;
        static MonsterTable _m_instace;

        /// <summary>
        /// Before loading, or for an unknown MonsterId, the call logs an error and returns the
        /// fallback row.
        /// </summary>
        public static Monster MonstersByKey(int _key)
        {
            if (_m_RefData.ByteBuffer != null && _DataDic.ContainsKey(_key))
            {
                return _DataDic[_key];
            }
            Debug.LogErrorFormat(" key = {0} 的数据不存在", _key);
            return FakeData();
        }

        /// <summary>
        /// 0 until a file has been read into _m_RefData.
        /// </summary>
        public static int Count
        {
            get
            {
                int count = 0;
                if (_m_RefData.ByteBuffer != null)
                    count = _m_RefData.MonstersLength;
                return count;
            }
        }

        public static Monster Monsters(int _index)
        {
            // Only the upper bound is tested, and an index at or past the count gives the fallback
            // row with an error log.
            if (_m_RefData.ByteBuffer != null && _index < _m_RefData.MonstersLength)
            {
                var _data = _m_RefData.Monsters(_index);
                if (_data.HasValue)
                    return _data.Value;
            }
            Debug.LogErrorFormat(" 下标 = {0} 的数据不存在", _index);
            return FakeData();
        }

        static Monster FakeData()
        {
            // Once set, the fallback is kept, and an empty table returns the default value each
            // call.
            if (_m_FakeData.ByteBuffer != null || Count == 0)
                return _m_FakeData;
            _m_FakeData = _m_RefData.Monsters(0).Value;
            return _m_FakeData;
        }

        /// <summary>
        /// Unity calls this before the first scene, so CLRefDataModule.Init finds the table already
        /// registered.
        /// </summary>
        [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.BeforeSceneLoad)]
        public static void Register()
        {
            _m_instace = new MonsterTable();
            CLRefDataModule.AddRefData(_m_instace);
        }

        static void LoadData()
        {
            // Null when Resources holds no such file, leaving the table and dictionary empty.
            byte[] data = CLRefDataModule.GetFlatBuffersData(dataFile);
            if (data != null)
            {
                _m_RefData = MonsterRefData.GetRootAsMonsterRefData(new ByteBuffer(data));
                var count = Count;
                for (int i = 0; i < count; i++)
                {
                    // Rows are taken by index through Monsters so that each goes through the same
                    // bounds check before insertion.
                    var _data = Monsters(i);
                    // A repeated MonsterId is logged and skipped, so a key lookup returns the
                    // earliest row while index access still sees every row.
                    if (_DataDic.ContainsKey(_data.MonsterId))
                        Debug.LogFormat("{0} Key重复!", _data.MonsterId);
                    else
                        _DataDic.Add(_data.MonsterId, _data);
                }
            }
        }

        /// <summary>
        /// Loads the data when CLRefDataModule.Init runs this table.
        /// </summary>
        public void Init()
        {
            LoadData();
        }
    }
}
