/*
 * Reads music reference data from the FlatBuffers file Music.bytes and serves Music entries by ID
 * or by position. MusicRefData is a struct view over the buffer's root table, whose single field
 * is a vector of Music tables, and its static helpers write such a root with a FlatBufferBuilder.
 * MusicTable registers an instance with CLRefDataModule before the first scene loads. Its Init
 * then fetches the bytes, points the static root view at them and copies each Music with a new ID
 * into a static dictionary.
 */
using System.Collections.Generic;
using FlatBuffers;
using UnityEngine;

namespace RefData
{
    public struct MusicRefData : IFlatbufferObject
    {
        private Table __p;
        public ByteBuffer ByteBuffer { get { return __p.bb; } }
        public static MusicRefData GetRootAsMusicRefData(ByteBuffer _bb) { return GetRootAsMusicRefData(_bb, new MusicRefData()); }
        /// <summary>
        /// The first four bytes at Position hold the root table's offset relative to Position, so
        /// the sum is the table's absolute index in the buffer.
        /// </summary>
        public static MusicRefData GetRootAsMusicRefData(ByteBuffer _bb, MusicRefData obj) { return (obj.__assign(_bb.GetInt(_bb.Position) + _bb.Position, _bb)); }
        public void __init(int _i, ByteBuffer _bb) { __p.bb_pos = _i; __p.bb = _bb; }
        public MusicRefData __assign(int _i, ByteBuffer _bb) { __init(_i, _bb); return this; }

        public Music? Musics(int j)
        {
            // Slot 4 is the vtable entry for field 0; a 0 there means the vector was never
            // written, so the result is null. Elements are 4-byte offsets, so element j is read at
            // vector start plus j*4 and followed to its Music table; callers keep j below
            // MusicsLength.
            int o = __p.__offset(4);
            return o != 0 ? (Music?)(new Music()).__assign(__p.__indirect(__p.__vector(o) + j * 4), __p.bb) : null;
        }
        public int MusicsLength { get { int o = __p.__offset(4); return o != 0 ? __p.__vector_len(o) : 0; } }
        public Music? MusicsByKey(int key) { int o = __p.__offset(4); return o != 0 ? Music.__lookup_by_key(__p.__vector(o), key, __p.bb) : null; }
        public static Offset<MusicRefData> CreateMusicRefData(FlatBufferBuilder builder,
            VectorOffset MusicsOffset = default(VectorOffset))
        {
            builder.StartObject(1);
            // AddOffset leaves the slot out when the offset equals its default 0, so an omitted
            // vector reads back as MusicsLength 0.
            MusicRefData.AddMusics(builder, MusicsOffset);
            return MusicRefData.EndMusicRefData(builder);
        }

        public static void StartMusicRefData(FlatBufferBuilder builder) { builder.StartObject(1); }
        public static void AddMusics(FlatBufferBuilder builder, VectorOffset MusicsOffset) { builder.AddOffset(0, MusicsOffset.Value, 0); }
        /// <summary>
        /// The builder writes its buffer back to front, so offsets are pushed from last to first to
        /// keep the array's order.
        /// </summary>
        public static VectorOffset CreateMusicsVector(FlatBufferBuilder builder, Offset<Music>[] data) { builder.StartVector(4, data.Length, 4); for (int i = data.Length - 1; i >= 0; i--) builder.AddOffset(data[i].Value); return builder.EndVector(); }
        public static VectorOffset CreateMusicsVectorBlock(FlatBufferBuilder builder, Offset<Music>[] data) { builder.StartVector(4, data.Length, 4); builder.Add(data); return builder.EndVector(); }
        public static void StartMusicsVector(FlatBufferBuilder builder, int numElems) { builder.StartVector(4, numElems, 4); }
        public static Offset<MusicRefData> EndMusicRefData(FlatBufferBuilder builder)
        {
            int o = builder.EndObject();
            return new Offset<MusicRefData>(o);
        }
        public static void FinishMusicRefDataBuffer(FlatBufferBuilder builder, Offset<MusicRefData> offset) { builder.Finish(offset.Value); }
        /// <summary>
        /// The 4-byte length goes in front of the root offset, so a reader moves Position past it
        /// before calling GetRootAsMusicRefData.
        /// </summary>
        public static void FinishSizePrefixedMusicRefDataBuffer(FlatBufferBuilder builder, Offset<MusicRefData> offset) { builder.FinishSizePrefixed(offset.Value); }
    }
    public class MusicTable : IRefData
    {
        public static bool IsLoaded { get { return isLoaded; } }

        public static bool ContainsKey(int _key)
        {
            if (_m_RefData.ByteBuffer == null) return false;
            return _DataDic.ContainsKey(_key);
        }

        public static Music MusicsByKey(int _key)
        {
            // Lookups use the dictionary built in LoadData, so they don't rely on the vector being
            // sorted by ID; a missing key logs an error and returns FakeData instead of throwing.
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
                {
                    count = _m_RefData.MusicsLength;
                }
                return count;
            }
        }

        public static Music Musics(int _index)
        {
            // An index at or past the length, or any index before loading, is logged and answered
            // with FakeData.
            if (_m_RefData.ByteBuffer != null && _index < _m_RefData.MusicsLength)
            {
                Music? data = _m_RefData.Musics(_index);
                if (data.HasValue)
                {
                    return data.Value;
                }
            }
            Debug.LogErrorFormat(" 下标 = {0} 的数据不存在", _index);
            return FakeData();
        }

        /// <summary>
        /// The fallback is the first entry, cached once. With no buffer or zero entries it is the
        /// unset entry, as for a table not loaded.
        /// </summary>
        private static Music FakeData()
        {
            if (_m_FakeData.ByteBuffer != null || Count == 0)
            {
                return _m_FakeData;
            }
            _m_FakeData = _m_RefData.Musics(0).Value;
            return _m_FakeData;
        }

        /// <summary>
        /// Unity calls this before the first scene loads; it only registers the instance, and the
        /// file is read when Init runs.
        /// </summary>
        [UnityEngine.RuntimeInitializeOnLoadMethodAttribute(UnityEngine.RuntimeInitializeLoadType.BeforeSceneLoad)]
        public static void Register()
        {
            _m_instace = new MusicTable();
            CLRefDataModule.AddRefData(_m_instace);
        }
        private static void LoadData()
        {
            // On null nothing is assigned, so the table stays unloaded and IsLoaded stays false.
            var data = CLRefDataModule.GetFlatBuffersData(dataFile);
            if (data != null)
            {
                _m_RefData = MusicRefData.GetRootAsMusicRefData(new ByteBuffer(data));
                int count = MusicTable.Count;
                for (int i = 0; i < count; i++)
                {
                    Music music = MusicTable.Musics(i);
                    // For a repeated ID the first entry stays in the dictionary; later ones are
                    // logged as plain messages and skipped, though Musics(i) still reaches them by
                    // index.
                    if (_DataDic.ContainsKey(music.ID))
                    {
                        UnityEngine.Debug.LogFormat("{0} Key重复!", music.ID);
                        continue;
                    }
                    _DataDic.Add(music.ID, music);
                }
                isLoaded = true;
            }
        }

        public void Init() { LoadData(); }

        private static MusicRefData _m_RefData;
        private static Music _m_FakeData;
        private static readonly string dataFile = "Music.bytes";
        private static bool isLoaded = false;
        private static Dictionary<int, Music> _DataDic = new Dictionary<int, Music>();
        private static MusicTable _m_instace;
    }
}
