/*
 * Holds role stats read from the FlatBuffers file Role.bytes and serves them by role id or by
 * position. Role is a struct view over one role table: its getters read each field through its
 * vtable slot, and its static helpers both write roles and binary-search a vector of them sorted
 * by RoleId. RoleRefData views the root table holding that vector. RoleTable registers itself with
 * CLRefDataModule before the first scene loads, and its Init fills a static dictionary keyed by
 * RoleId, through which RolesByKey answers.
 */
using System;
using System.Collections.Generic;
using FlatBuffers;
using UnityEngine;

namespace RefData
{
    public struct Role : IFlatbufferObject
    {
        private Table __p;
        public ByteBuffer ByteBuffer { get { return __p.bb; } }
        public static Role GetRootAsRole(ByteBuffer _bb) { return GetRootAsRole(_bb, new Role()); }
        public static Role GetRootAsRole(ByteBuffer _bb, Role obj) { return (obj.__assign(_bb.GetInt(_bb.Position) + _bb.Position, _bb)); }
        public void __init(int _i, ByteBuffer _bb) { __p.bb_pos = _i; __p.bb = _bb; }
        public Role __assign(int _i, ByteBuffer _bb) { __init(_i, _bb); return this; }

        /// <summary>
        /// Each getter reads its field's vtable slot (4 for field 0, then steps of 2). A slot of 0
        /// means the value was not stored, which the builder does when it equalled the default, so
        /// the default is returned.
        /// </summary>
        public int RoleId { get { int o = __p.__offset(4); return o != 0 ? __p.bb.GetInt(o + __p.bb_pos) : (int)0; } }
        /// <summary>
        /// Stored as one signed byte and cast to EnumraceType; an absent value reads as None.
        /// </summary>
        public EnumraceType RaceType { get { int o = __p.__offset(6); return o != 0 ? (EnumraceType)__p.bb.GetSbyte(o + __p.bb_pos) : EnumraceType.None; } }
        /// <summary>
        /// Null when no asset string was written.
        /// </summary>
        public string Asset { get { int o = __p.__offset(8); return o != 0 ? __p.__string(o + __p.bb_pos) : null; } }
        /// <summary>
        /// Raw encoded bytes of the asset string, read without building a string.
        /// </summary>
        public ArraySegment<byte>? GetAssetBytes() { return __p.__vector_as_arraysegment(8); }
        public byte[] GetAssetArray() { return __p.__vector_as_array<byte>(8); }
        public int Health { get { int o = __p.__offset(10); return o != 0 ? __p.bb.GetInt(o + __p.bb_pos) : (int)0; } }
        public int HpRecover { get { int o = __p.__offset(12); return o != 0 ? __p.bb.GetInt(o + __p.bb_pos) : (int)0; } }
        public int Attack { get { int o = __p.__offset(14); return o != 0 ? __p.bb.GetInt(o + __p.bb_pos) : (int)0; } }
        public int Armor { get { int o = __p.__offset(16); return o != 0 ? __p.bb.GetInt(o + __p.bb_pos) : (int)0; } }
        public int MoveSpeed { get { int o = __p.__offset(18); return o != 0 ? __p.bb.GetInt(o + __p.bb_pos) : (int)0; } }
        public float AtkSpeed { get { int o = __p.__offset(20); return o != 0 ? __p.bb.GetFloat(o + __p.bb_pos) : (float)0.0f; } }
        public int AtkRange { get { int o = __p.__offset(22); return o != 0 ? __p.bb.GetInt(o + __p.bb_pos) : (int)0; } }
        public int LockRange { get { int o = __p.__offset(24); return o != 0 ? __p.bb.GetInt(o + __p.bb_pos) : (int)0; } }
        public int ModelScale { get { int o = __p.__offset(26); return o != 0 ? __p.bb.GetInt(o + __p.bb_pos) : (int)0; } }
        public static Offset<Role> CreateRole(FlatBufferBuilder builder,
            int roleId = 0,
            EnumraceType raceType = EnumraceType.None,
            StringOffset assetOffset = default(StringOffset),
            int health = 0,
            int hpRecover = 0,
            int attack = 0,
            int armor = 0,
            int moveSpeed = 0,
            float atkSpeed = 0.0f,
            int atkRange = 0,
            int lockRange = 0,
            int modelScale = 0)
        {
            // Fields are added by size: the 4-byte values and the string offset come first and the
            // 1-byte RaceType last, which keeps alignment padding small. Slot numbers, not this
            // order, fix where each field is read.
            builder.StartObject(12);
            Role.AddModelScale(builder, modelScale);
            Role.AddLockRange(builder, lockRange);
            Role.AddAtkRange(builder, atkRange);
            Role.AddAtkSpeed(builder, atkSpeed);
            Role.AddMoveSpeed(builder, moveSpeed);
            Role.AddArmor(builder, armor);
            Role.AddAttack(builder, attack);
            Role.AddHpRecover(builder, hpRecover);
            Role.AddHealth(builder, health);
            Role.AddAsset(builder, assetOffset);
            Role.AddRoleId(builder, roleId);
            Role.AddRaceType(builder, raceType);
            return Role.EndRole(builder);
        }

        public static void StartRole(FlatBufferBuilder builder) { builder.StartObject(12); }
        /// <summary>
        /// Each Add passes the field's default as its last argument; a value equal to it is not
        /// written, and the getter then returns that default.
        /// </summary>
        public static void AddRoleId(FlatBufferBuilder builder, int roleId) { builder.AddInt(0, roleId, 0); }
        public static void AddRaceType(FlatBufferBuilder builder, EnumraceType raceType) { builder.AddSbyte(1, (sbyte)raceType, 0); }
        public static void AddAsset(FlatBufferBuilder builder, StringOffset assetOffset) { builder.AddOffset(2, assetOffset.Value, 0); }
        public static void AddHealth(FlatBufferBuilder builder, int health) { builder.AddInt(3, health, 0); }
        public static void AddHpRecover(FlatBufferBuilder builder, int hpRecover) { builder.AddInt(4, hpRecover, 0); }
        public static void AddAttack(FlatBufferBuilder builder, int attack) { builder.AddInt(5, attack, 0); }
        public static void AddArmor(FlatBufferBuilder builder, int armor) { builder.AddInt(6, armor, 0); }
        public static void AddMoveSpeed(FlatBufferBuilder builder, int moveSpeed) { builder.AddInt(7, moveSpeed, 0); }
        public static void AddAtkSpeed(FlatBufferBuilder builder, float atkSpeed) { builder.AddFloat(8, atkSpeed, 0.0); }
        public static void AddAtkRange(FlatBufferBuilder builder, int atkRange) { builder.AddInt(9, atkRange, 0); }
        public static void AddLockRange(FlatBufferBuilder builder, int lockRange) { builder.AddInt(10, lockRange, 0); }
        public static void AddModelScale(FlatBufferBuilder builder, int modelScale) { builder.AddInt(11, modelScale, 0); }
        public static Offset<Role> EndRole(FlatBufferBuilder builder)
        {
            int o = builder.EndObject();
            return new Offset<Role>(o);
        }
        public static VectorOffset CreateSortedVectorOfRole(FlatBufferBuilder builder, Offset<Role>[] offsets)
        {
            // Sorts the caller's array in place by RoleId, read from the builder's own buffer
            // since the roles are not finished yet; __lookup_by_key needs this ascending order.
            System.Array.Sort(offsets, (Offset<Role> o1, Offset<Role> o2) => builder.DataBuffer.GetInt(Table.__offset(4, o1.Value, builder.DataBuffer)).CompareTo(builder.DataBuffer.GetInt(Table.__offset(4, o2.Value, builder.DataBuffer))));
            return builder.CreateVectorOfTables(offsets);
        }

        public static Role? __lookup_by_key(int vectorLocation, int key, ByteBuffer bb)
        {
            // span is the vector length, read from the 4 bytes before the first element; start is
            // the low end of the range still searched.
            int span = bb.GetInt(vectorLocation - 4);
            int start = 0;
            while (span != 0)
            {
                // Example with 5 entries: if entry 2 is below the key, middle becomes 3, start 3
                // and span 2, so entries 3 and 4 remain; if entry 2 is above it, span becomes 2
                // over entries 0 and 1.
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
                    return new Role().__assign(tableOffset, bb);
                }
            }
            // A span of 0 means no entry has the key.
            return null;
        }
    }
    public struct RoleRefData : IFlatbufferObject
    {
        private Table __p;
        public ByteBuffer ByteBuffer { get { return __p.bb; } }
        public static RoleRefData GetRootAsRoleRefData(ByteBuffer _bb) { return GetRootAsRoleRefData(_bb, new RoleRefData()); }
        public static RoleRefData GetRootAsRoleRefData(ByteBuffer _bb, RoleRefData obj) { return (obj.__assign(_bb.GetInt(_bb.Position) + _bb.Position, _bb)); }
        public void __init(int _i, ByteBuffer _bb) { __p.bb_pos = _i; __p.bb = _bb; }
        public RoleRefData __assign(int _i, ByteBuffer _bb) { __init(_i, _bb); return this; }

        /// <summary>
        /// Element j is the 4-byte offset at vector start plus j*4. The result is null only when
        /// the vector field is absent, and j must stay below RolesLength.
        /// </summary>
        public Role? Roles(int j)
        {
            int o = __p.__offset(4);
            return o != 0 ? (Role?)(new Role()).__assign(__p.__indirect(__p.__vector(o) + j * 4), __p.bb) : null;
        }
        public int RolesLength { get { int o = __p.__offset(4); return o != 0 ? __p.__vector_len(o) : 0; } }
        /// <summary>
        /// Relies on the vector having been written by CreateSortedVectorOfRole; RoleTable itself
        /// looks keys up in its dictionary.
        /// </summary>
        public Role? RolesByKey(int key) { int o = __p.__offset(4); return o != 0 ? Role.__lookup_by_key(__p.__vector(o), key, __p.bb) : null; }
        public static Offset<RoleRefData> CreateRoleRefData(FlatBufferBuilder builder,
            VectorOffset RolesOffset = default(VectorOffset))
        {
            builder.StartObject(1);
            RoleRefData.AddRoles(builder, RolesOffset);
            return RoleRefData.EndRoleRefData(builder);
        }

        public static void StartRoleRefData(FlatBufferBuilder builder) { builder.StartObject(1); }
        public static void AddRoles(FlatBufferBuilder builder, VectorOffset RolesOffset) { builder.AddOffset(0, RolesOffset.Value, 0); }
        /// <summary>
        /// Offsets are pushed last to first because the builder writes backwards. Unlike
        /// CreateSortedVectorOfRole this keeps the caller's order, so RolesByKey finds entries only
        /// if data is already sorted by RoleId.
        /// </summary>
        public static VectorOffset CreateRolesVector(FlatBufferBuilder builder, Offset<Role>[] data) { builder.StartVector(4, data.Length, 4); for (int i = data.Length - 1; i >= 0; i--) builder.AddOffset(data[i].Value); return builder.EndVector(); }
        public static VectorOffset CreateRolesVectorBlock(FlatBufferBuilder builder, Offset<Role>[] data) { builder.StartVector(4, data.Length, 4); builder.Add(data); return builder.EndVector(); }
        public static void StartRolesVector(FlatBufferBuilder builder, int numElems) { builder.StartVector(4, numElems, 4); }
        public static Offset<RoleRefData> EndRoleRefData(FlatBufferBuilder builder)
        {
            int o = builder.EndObject();
            return new Offset<RoleRefData>(o);
        }
        public static void FinishRoleRefDataBuffer(FlatBufferBuilder builder, Offset<RoleRefData> offset) { builder.Finish(offset.Value); }
        public static void FinishSizePrefixedRoleRefDataBuffer(FlatBufferBuilder builder, Offset<RoleRefData> offset) { builder.FinishSizePrefixed(offset.Value); }
    }
    public class RoleTable : IRefData
    {
        public static bool IsLoaded { get { return isLoaded; } }

        public static bool ContainsKey(int _key)
        {
            // Before LoadData succeeds, the root view is a default with no buffer, so every key is
            // reported absent.
            if (_m_RefData.ByteBuffer == null) return false;
            return _DataDic.ContainsKey(_key);
        }

        public static Role RolesByKey(int _key)
        {
            // A miss is logged as an error and answered with FakeData rather than an exception.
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
                // Reads the vector length from the buffer each time; the dictionary can hold fewer
                // entries when RoleIds repeat.
                if (_m_RefData.ByteBuffer != null)
                {
                    count = _m_RefData.RolesLength;
                }
                return count;
            }
        }

        public static Role Roles(int _index)
        {
            // Before a load the buffer test fails, so any index ends in the error path.
            if (_m_RefData.ByteBuffer != null && _index < _m_RefData.RolesLength)
            {
                Role? data = _m_RefData.Roles(_index);
                if (data.HasValue)
                {
                    return data.Value;
                }
            }
            Debug.LogErrorFormat(" 下标 = {0} 的数据不存在", _index);
            return FakeData();
        }

        /// <summary>
        /// Caches the first role as the fallback. If the table was never loaded or is empty it
        /// gives the unset role, as for a table not loaded.
        /// </summary>
        private static Role FakeData()
        {
            if (_m_FakeData.ByteBuffer != null || Count == 0)
            {
                return _m_FakeData;
            }
            // Roles(0) has a value here because a Count above 0 means the vector exists.
            _m_FakeData = _m_RefData.Roles(0).Value;
            return _m_FakeData;
        }

        /// <summary>
        /// Only registers the instance; the bytes are read later, when Init is called on it.
        /// </summary>
        [UnityEngine.RuntimeInitializeOnLoadMethodAttribute(UnityEngine.RuntimeInitializeLoadType.BeforeSceneLoad)]
        public static void Register()
        {
            _m_instace = new RoleTable();
            CLRefDataModule.AddRefData(_m_instace);
        }
        private static void LoadData()
        {
            // A null result leaves the table unloaded, with Count 0 and IsLoaded false.
            var data = CLRefDataModule.GetFlatBuffersData(dataFile);
            if (data != null)
            {
                // Assigned before the loop, since Count and Roles both read this root view.
                _m_RefData = RoleRefData.GetRootAsRoleRefData(new ByteBuffer(data));
                int count = RoleTable.Count;
                for (int i = 0; i < count; i++)
                {
                    Role role = RoleTable.Roles(i);
                    // On a repeated RoleId the first role kept wins; the later one is logged as a
                    // plain message and skipped.
                    if (_DataDic.ContainsKey(role.RoleId))
                    {
                        UnityEngine.Debug.LogFormat("{0} Key重复!", role.RoleId);
                        continue;
                    }
                    _DataDic.Add(role.RoleId, role);
                }
                // Set only when the bytes were found.
                isLoaded = true;
            }
        }

        public void Init() { LoadData(); }

        private static RoleRefData _m_RefData;
        private static Role _m_FakeData;
        private static readonly string dataFile = "Role.bytes";
        private static bool isLoaded = false;
        /// <summary>
        /// Holds views into the loaded buffer, keyed by RoleId.
        /// </summary>
        private static Dictionary<int, Role> _DataDic = new Dictionary<int, Role>();
        private static RoleTable _m_instace;
    }
}
