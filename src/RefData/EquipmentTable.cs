/*
 * Loads the equipment data file once into a dictionary keyed by Id and serves rows by key or by
 * index. Equipment and EquipmentRefData are views over the FlatBuffers buffer. EquipmentTable
 * registers itself with CLRefDataModule before the first scene, and its Init reads the file. Until
 * data is loaded, every lookup logs an error and returns a fallback row.
 */
using System.Collections.Generic;
using FlatBuffers;
using UnityEngine;

namespace RefData
{
    /// <summary>
    /// Stored in the dictionary by value, and each stored value still reads from the loaded buffer.
    /// </summary>
    public struct Equipment : IFlatbufferObject
    {
        private Table __p;
        public ByteBuffer ByteBuffer { get { return __p.bb; } }
        public void __init(int _i, ByteBuffer _bb) { __p.bb_pos = _i; __p.bb = _bb; }
        public Equipment __assign(int _i, ByteBuffer _bb) { __init(_i, _bb); return this; }

        public int Id { get { int o = __p.__offset(4); return o != 0 ? __p.bb.GetInt(o + __p.bb_pos) : (int)0; } }
        public int ToolLevel { get { int o = __p.__offset(6); return o != 0 ? __p.bb.GetInt(o + __p.bb_pos) : (int)0; } }
        public int Attack { get { int o = __p.__offset(8); return o != 0 ? __p.bb.GetInt(o + __p.bb_pos) : (int)0; } }

        /// <summary>
        /// Searches a vector assumed sorted ascending by Id. It halves the remaining span each step
        /// and returns null when the span empties.
        /// </summary>
        public static Equipment? __lookup_by_key(int vectorLocation, int key, ByteBuffer bb)
        {
            int span = bb.GetInt(vectorLocation - 4);
            int start = 0;
            while (span != 0)
            {
                int middle = span / 2;
                int tableOffset = Table.__indirect(vectorLocation + 4 * (start + middle), bb);
                // The Id field's slot is compared with the key, and a positive result discards the
                // upper half.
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
                    return new Equipment().__assign(tableOffset, bb);
                }
            }
            return null;
        }
    }
    public struct EquipmentRefData : IFlatbufferObject
    {
        private Table __p;
        public ByteBuffer ByteBuffer { get { return __p.bb; } }
        public static EquipmentRefData GetRootAsEquipmentRefData(ByteBuffer _bb) { return GetRootAsEquipmentRefData(_bb, new EquipmentRefData()); }
        /// <summary>
        /// The buffer's first int at Position is the offset to the root table, so the root is found
        /// by adding that value to Position.
        /// </summary>
        public static EquipmentRefData GetRootAsEquipmentRefData(ByteBuffer _bb, EquipmentRefData obj) { return (obj.__assign(_bb.GetInt(_bb.Position) + _bb.Position, _bb)); }
        public void __init(int _i, ByteBuffer _bb) { __p.bb_pos = _i; __p.bb = _bb; }
        public EquipmentRefData __assign(int _i, ByteBuffer _bb) { __init(_i, _bb); return this; }

        /// <summary>
        /// Table vectors hold 4-byte offsets, so element j is found by following the offset at j *
        /// 4.
        /// </summary>
        public Equipment? Equipments(int j) { int o = __p.__offset(4); return o != 0 ? (Equipment?)(new Equipment()).__assign(__p.__indirect(__p.__vector(o) + j * 4), __p.bb) : null; }
        public int EquipmentsLength { get { int o = __p.__offset(4); return o != 0 ? __p.__vector_len(o) : 0; } }
        public Equipment? EquipmentsByKey(int key) { int o = __p.__offset(4); return o != 0 ? Equipment.__lookup_by_key(__p.__vector(o), key, __p.bb) : null; }
    }
    public class EquipmentTable : IRefData
    {
        private static string dataFile = "Equipment.bytes";
        /// <summary>
        /// Filled once by LoadData, and the first row seen for each Id is kept.
        /// </summary>
        private static Dictionary<int, Equipment> _DataDic = new Dictionary<int, Equipment>();
        static EquipmentRefData _m_RefData;
        /// <summary>
        /// Caches the first row the first time it is needed as a fallback. With no rows it stays
        /// default, with a null ByteBuffer.
        /// </summary>
        static Equipment _m_FakeData;
        static EquipmentTable _m_instace;

        public static Equipment EquipmentsByKey(int _key)
        {
            // A null ByteBuffer means no file was loaded, so every key misses and the fallback row
            // is returned.
            if (_m_RefData.ByteBuffer != null && _DataDic.ContainsKey(_key))
            {
                return _DataDic[_key];
            }
            Debug.LogErrorFormat(" key = {0} 的数据不存在", _key);
            return FakeData();
        }

        /// <summary>
        /// Gives 0 before loading or when the file was missing.
        /// </summary>
        public static int Count
        {
            get
            {
                int count = 0;
                if (_m_RefData.ByteBuffer != null)
                    count = _m_RefData.EquipmentsLength;
                return count;
            }
        }

        public static Equipment Equipments(int _index)
        {
            // Only the upper bound is checked here, and any miss logs an error and gives the
            // fallback row.
            if (_m_RefData.ByteBuffer != null && _index < _m_RefData.EquipmentsLength)
            {
                var _data = _m_RefData.Equipments(_index);
                if (_data.HasValue)
                    return _data.Value;
            }
            Debug.LogErrorFormat(" 下标 = {0} 的数据不存在", _index);
            return FakeData();
        }

        static Equipment FakeData()
        {
            // The fallback is returned as is once it is set, or when the table is empty. Otherwise
            // row 0 becomes the fallback.
            if (_m_FakeData.ByteBuffer != null || Count == 0)
                return _m_FakeData;
            _m_FakeData = _m_RefData.Equipments(0).Value;
            return _m_FakeData;
        }

        /// <summary>
        /// Unity runs this before the first scene loads, so the table is already in the module's
        /// list by the time CLRefDataModule.Init runs.
        /// </summary>
        [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.BeforeSceneLoad)]
        public static void Register()
        {
            _m_instace = new EquipmentTable();
            CLRefDataModule.AddRefData(_m_instace);
        }

        static void LoadData()
        {
            // Returns null when the file does not exist, in which case the table stays empty and
            // Count stays 0.
            byte[] data = CLRefDataModule.GetFlatBuffersData(dataFile);
            if (data != null)
            {
                _m_RefData = EquipmentRefData.GetRootAsEquipmentRefData(new ByteBuffer(data));
                var count = Count;
                for (int i = 0; i < count; i++)
                {
                    var _data = Equipments(i);
                    // A duplicate Id is logged and skipped, so lookups by key return the earliest
                    // row.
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
