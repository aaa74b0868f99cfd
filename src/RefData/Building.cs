/*
 * Reads one building record in place from a FlatBuffers buffer without copying it. Each accessor
 * looks up its field through the table's vtable and returns a default when the field is absent.
 * __lookup_by_key finds a record by Id in a vector sorted on that field.
 */
using FlatBuffers;

namespace RefData
{
    public struct Building : IFlatbufferObject
    {
        private Table __p;
        public ByteBuffer ByteBuffer { get { return __p.bb; } }
        /// <summary>
        /// Points the view at the table starting at _i inside _bb. Every accessor reads relative to
        /// this position.
        /// </summary>
        public void __init(int _i, ByteBuffer _bb) { __p.bb_pos = _i; __p.bb = _bb; }
        public Building __assign(int _i, ByteBuffer _bb) { __init(_i, _bb); return this; }

        /// <summary>
        /// The argument is the field's vtable slot, and __offset returns 0 when the record omits
        /// the field, so Id, Type and ChildType read 0 and Path reads null in that case.
        /// </summary>
        public int Id { get { int o = __p.__offset(4); return o != 0 ? __p.bb.GetInt(o + __p.bb_pos) : (int)0; } }
        public int Type { get { int o = __p.__offset(6); return o != 0 ? __p.bb.GetInt(o + __p.bb_pos) : (int)0; } }
        public int ChildType { get { int o = __p.__offset(8); return o != 0 ? __p.bb.GetInt(o + __p.bb_pos) : (int)0; } }
        public string Path { get { int o = __p.__offset(10); return o != 0 ? __p.__string(o + __p.bb_pos) : null; } }
        /// <summary>
        /// Elements of this vector are inline structs stepped every 8 bytes, so index j starts at j
        /// * 8 from the vector's data. There is no bounds check against UnlockParamLength.
        /// </summary>
        public StructItemlList? UnlockParam(int j) { int o = __p.__offset(12); return o != 0 ? (StructItemlList?)(new StructItemlList()).__assign(__p.__vector(o) + j * 8, __p.bb) : null; }
        public int UnlockParamLength { get { int o = __p.__offset(12); return o != 0 ? __p.__vector_len(o) : 0; } }
        public StructItemlList? ItemCost(int j) { int o = __p.__offset(14); return o != 0 ? (StructItemlList?)(new StructItemlList()).__assign(__p.__vector(o) + j * 8, __p.bb) : null; }
        public int ItemCostLength { get { int o = __p.__offset(14); return o != 0 ? __p.__vector_len(o) : 0; } }
        public StructItemlList? Rewards(int j) { int o = __p.__offset(16); return o != 0 ? (StructItemlList?)(new StructItemlList()).__assign(__p.__vector(o) + j * 8, __p.bb) : null; }
        public int RewardsLength { get { int o = __p.__offset(16); return o != 0 ? __p.__vector_len(o) : 0; } }
        public StructItemlList? AdCost(int j) { int o = __p.__offset(18); return o != 0 ? (StructItemlList?)(new StructItemlList()).__assign(__p.__vector(o) + j * 8, __p.bb) : null; }
        public int AdCostLength { get { int o = __p.__offset(18); return o != 0 ? __p.__vector_len(o) : 0; } }

        /// <summary>
        /// Binary search over a vector of table offsets. The element count is stored in the 4 bytes
        /// before vectorLocation.
        /// </summary>
        public static Building? __lookup_by_key(int vectorLocation, int key, ByteBuffer bb)
        {
            int span = bb.GetInt(vectorLocation - 4);
            int start = 0;
            while (span != 0)
            {
                // Tracing span 5 from start 0: index 2 is read, and if its Id is below the key,
                // start becomes 3 and span becomes 2. Index 4 is read next, and if it is above the
                // key, span becomes 1. Index 3 is then read, and if it is below the key, span
                // reaches 0 and null is returned.
                int middle = span / 2;
                int tableOffset = Table.__indirect(vectorLocation + 4 * (start + middle), bb);
                // The table offset is passed as bb.Length - tableOffset because Table.__offset
                // takes it in that form, and the Id slot is then compared with the key.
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
                    return new Building().__assign(tableOffset, bb);
                }
            }
            return null;
        }
    }
}
