/*
 * Holds SFX entries, each an SfxId and a Route string, read from the FlatBuffers file SFX.bytes,
 * and serves them by id or by position. SFX views one entry table and can binary-search a vector
 * of entries sorted by SfxId. SFXRefData views the root table holding that vector, and both types
 * have builder helpers. SFXTable registers with CLRefDataModule before the first scene loads, and
 * Init copies each entry into a static dictionary keyed by SfxId, which SFXsByKey reads.
 */
using System;
using System.Collections.Generic;
using FlatBuffers;
using UnityEngine;

namespace RefData
{
    public struct SFX : IFlatbufferObject
    {
        private Table __p;
        public ByteBuffer ByteBuffer { get { return __p.bb; } }
        public static SFX GetRootAsSFX(ByteBuffer _bb) { return GetRootAsSFX(_bb, new SFX()); }
        public static SFX GetRootAsSFX(ByteBuffer _bb, SFX obj) { return (obj.__assign(_bb.GetInt(_bb.Position) + _bb.Position, _bb)); }
        public void __init(int _i, ByteBuffer _bb) { __p.bb_pos = _i; __p.bb = _bb; }
        public SFX __assign(int _i, ByteBuffer _bb) { __init(_i, _bb); return this; }

        /// <summary>
        /// Absent fields read as 0 for SfxId and null for Route, since the builder leaves out
        /// values equal to their default.
        /// </summary>
        public int SfxId { get { int o = __p.__offset(4); return o != 0 ? __p.bb.GetInt(o + __p.bb_pos) : (int)0; } }
        public string Route { get { int o = __p.__offset(6); return o != 0 ? __p.__string(o + __p.bb_pos) : null; } }
        /// <summary>
        /// Gives the route's encoded bytes without decoding them into a string.
        /// </summary>
        public ArraySegment<byte>? GetRouteBytes() { return __p.__vector_as_arraysegment(6); }
        public byte[] GetRouteArray() { return __p.__vector_as_array<byte>(6); }
        public static Offset<SFX> CreateSFX(FlatBufferBuilder builder,
            int sfxId = 0,
            StringOffset routeOffset = default(StringOffset))
        {
            // The route string must already have been created with the builder before StartObject,
            // because FlatBuffers does not allow a string to be written while a table is open.
            builder.StartObject(2);
            SFX.AddRoute(builder, routeOffset);
            SFX.AddSfxId(builder, sfxId);
            return SFX.EndSFX(builder);
        }

        public static void StartSFX(FlatBufferBuilder builder) { builder.StartObject(2); }
        public static void AddSfxId(FlatBufferBuilder builder, int sfxId) { builder.AddInt(0, sfxId, 0); }
        public static void AddRoute(FlatBufferBuilder builder, StringOffset routeOffset) { builder.AddOffset(1, routeOffset.Value, 0); }
        public static Offset<SFX> EndSFX(FlatBufferBuilder builder)
        {
            int o = builder.EndObject();
            return new Offset<SFX>(o);
        }
        public static VectorOffset CreateSortedVectorOfSFX(FlatBufferBuilder builder, Offset<SFX>[] offsets)
        {
            // Sorts the caller's array in place by SfxId, read from the unfinished builder buffer,
            // giving the ascending order that __lookup_by_key's binary search needs.
            System.Array.Sort(offsets, (Offset<SFX> o1, Offset<SFX> o2) => builder.DataBuffer.GetInt(Table.__offset(4, o1.Value, builder.DataBuffer)).CompareTo(builder.DataBuffer.GetInt(Table.__offset(4, o2.Value, builder.DataBuffer))));
            return builder.CreateVectorOfTables(offsets);
        }

        public static SFX? __lookup_by_key(int vectorLocation, int key, ByteBuffer bb)
        {
            // start and span bound the range still open; span starts at the vector length, which
            // is stored just before the first element.
            int span = bb.GetInt(vectorLocation - 4);
            int start = 0;
            while (span != 0)
            {
                // Example with 8 entries: if entry 4 is above the key, span becomes 4 over entries
                // 0–3. If entry 4 is below it, start becomes 5 and span 3 over entries 5–7.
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
                    return new SFX().__assign(tableOffset, bb);
                }
            }
            // Reached once the range is empty, meaning no entry has the key.
            return null;
        }
    }
    public struct SFXRefData : IFlatbufferObject
    {
        private Table __p;
        public ByteBuffer ByteBuffer { get { return __p.bb; } }
        public static SFXRefData GetRootAsSFXRefData(ByteBuffer _bb) { return GetRootAsSFXRefData(_bb, new SFXRefData()); }
        public static SFXRefData GetRootAsSFXRefData(ByteBuffer _bb, SFXRefData obj) { return (obj.__assign(_bb.GetInt(_bb.Position) + _bb.Position, _bb)); }
        public void __init(int _i, ByteBuffer _bb) { __p.bb_pos = _i; __p.bb = _bb; }
        public SFXRefData __assign(int _i, ByteBuffer _bb) { __init(_i, _bb); return this; }

        public SFX? SFXs(int j)
        {
            int o = __p.__offset(4);
            // Each element is a 4-byte offset to an SFX table. The result is null only when the
            // vector field is absent, and j must stay below SFXsLength.
            return o != 0 ? (SFX?)(new SFX()).__assign(__p.__indirect(__p.__vector(o) + j * 4), __p.bb) : null;
        }
        public int SFXsLength { get { int o = __p.__offset(4); return o != 0 ? __p.__vector_len(o) : 0; } }
        /// <summary>
        /// Finds entries only when the vector came from CreateSortedVectorOfSFX or is otherwise
        /// sorted by SfxId.
        /// </summary>
        public SFX? SFXsByKey(int key) { int o = __p.__offset(4); return o != 0 ? RefData.SFX.__lookup_by_key(__p.__vector(o), key, __p.bb) : null; }
        public static Offset<SFXRefData> CreateSFXRefData(FlatBufferBuilder builder,
            VectorOffset SFXsOffset = default(VectorOffset))
        {
            builder.StartObject(1);
            SFXRefData.AddSFXs(builder, SFXsOffset);
            return SFXRefData.EndSFXRefData(builder);
        }

        public static void StartSFXRefData(FlatBufferBuilder builder) { builder.StartObject(1); }
        public static void AddSFXs(FlatBufferBuilder builder, VectorOffset SFXsOffset) { builder.AddOffset(0, SFXsOffset.Value, 0); }
        /// <summary>
        /// Pushed last to first because the builder fills its buffer from the end.
        /// </summary>
        public static VectorOffset CreateSFXsVector(FlatBufferBuilder builder, Offset<SFX>[] data) { builder.StartVector(4, data.Length, 4); for (int i = data.Length - 1; i >= 0; i--) builder.AddOffset(data[i].Value); return builder.EndVector(); }
        public static VectorOffset CreateSFXsVectorBlock(FlatBufferBuilder builder, Offset<SFX>[] data) { builder.StartVector(4, data.Length, 4); builder.Add(data); return builder.EndVector(); }
        public static void StartSFXsVector(FlatBufferBuilder builder, int numElems) { builder.StartVector(4, numElems, 4); }
        public static Offset<SFXRefData> EndSFXRefData(FlatBufferBuilder builder)
        {
            int o = builder.EndObject();
            return new Offset<SFXRefData>(o);
        }
        public static void FinishSFXRefDataBuffer(FlatBufferBuilder builder, Offset<SFXRefData> offset) { builder.Finish(offset.Value); }
        /// <summary>
        /// A reader steps over the length prefix by moving Position 4 bytes on before
        /// GetRootAsSFXRefData.
        /// </summary>
        public static void FinishSizePrefixedSFXRefDataBuffer(FlatBufferBuilder builder, Offset<SFXRefData> offset) { builder.FinishSizePrefixed(offset.Value); }
    }
    public class SFXTable : IRefData
    {
        public static bool IsLoaded { get { return isLoaded; } }

        public static bool ContainsKey(int _key)
        {
            // False for every key until LoadData has given the root view a buffer.
            if (_m_RefData.ByteBuffer == null) return false;
            return _DataDic.ContainsKey(_key);
        }

        public static SFX SFXsByKey(int _key)
        {
            // A dictionary lookup, so entries are found even if the vector is unsorted; a miss
            // logs an error and returns FakeData.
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
                // Counts vector entries, repeated ids included, not dictionary keys.
                if (_m_RefData.ByteBuffer != null)
                {
                    count = _m_RefData.SFXsLength;
                }
                return count;
            }
        }

        public static SFX SFXs(int _index)
        {
            // Out-of-range indices, and any call before loading, end in the error log and
            // FakeData.
            if (_m_RefData.ByteBuffer != null && _index < _m_RefData.SFXsLength)
            {
                SFX? data = _m_RefData.SFXs(_index);
                if (data.HasValue)
                {
                    return data.Value;
                }
            }
            Debug.LogErrorFormat(" 下标 = {0} 的数据不存在", _index);
            return FakeData();
        }

        /// <summary>
        /// Before a successful load or on an empty table it gives the unset entry, as for a table
        /// not loaded, because the first element is then missing.
        /// </summary>
        private static SFX FakeData()
        {
            if (_m_FakeData.ByteBuffer != null || Count == 0)
            {
                return _m_FakeData;
            }
            // Count is above 0 here, so the vector exists and element 0 has a value.
            _m_FakeData = _m_RefData.SFXs(0).Value;
            return _m_FakeData;
        }

        /// <summary>
        /// Unity runs this before the first scene loads; the file is read only when Init is called.
        /// </summary>
        [UnityEngine.RuntimeInitializeOnLoadMethodAttribute(UnityEngine.RuntimeInitializeLoadType.BeforeSceneLoad)]
        public static void Register()
        {
            _m_instace = new SFXTable();
            CLRefDataModule.AddRefData(_m_instace);
        }
        private static void LoadData()
        {
            // With no data nothing changes, leaving Count 0 and IsLoaded false.
            var data = CLRefDataModule.GetFlatBuffersData(dataFile);
            if (data != null)
            {
                _m_RefData = SFXRefData.GetRootAsSFXRefData(new ByteBuffer(data));
                int count = SFXTable.Count;
                for (int i = 0; i < count; i++)
                {
                    SFX sfx = SFXTable.SFXs(i);
                    // Keeps the first entry for each SfxId; repeats are logged without error and
                    // skipped.
                    if (_DataDic.ContainsKey(sfx.SfxId))
                    {
                        UnityEngine.Debug.LogFormat("{0} Key重复!", sfx.SfxId);
                        continue;
                    }
                    _DataDic.Add(sfx.SfxId, sfx);
                }
                isLoaded = true;
            }
        }

        public void Init() { LoadData(); }

        private static SFXRefData _m_RefData;
        private static SFX _m_FakeData;
        private static readonly string dataFile = "SFX.bytes";
        private static bool isLoaded = false;
        /// <summary>
        /// Filled only by LoadData, keyed by SfxId.
        /// </summary>
        private static Dictionary<int, SFX> _DataDic = new Dictionary<int, SFX>();
        private static SFXTable _m_instace;
    }
}
