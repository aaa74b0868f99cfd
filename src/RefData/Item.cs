/*
 * Reads one item record in place from a FlatBuffers buffer: an int Id and two strings, each
 * returned as a default when absent. A record is found by Id with a binary search over a sorted
 * vector of tables.
 */
using FlatBuffers;

namespace RefData
{
    public struct Item : IFlatbufferObject
    {
        private Table __p;
        public ByteBuffer ByteBuffer { get { return __p.bb; } }
        public void __init(int _i, ByteBuffer _bb) { __p.bb_pos = _i; __p.bb = _bb; }
        public Item __assign(int _i, ByteBuffer _bb) { __init(_i, _bb); return this; }

        /// <summary>
        /// Slot 4 holds the key that __lookup_by_key compares, and it reads 0 when the field is
        /// absent.
        /// </summary>
        public int Id { get { int o = __p.__offset(4); return o != 0 ? __p.bb.GetInt(o + __p.bb_pos) : (int)0; } }
        /// <summary>
        /// Returns null, not an empty string, when the record omits the field.
        /// </summary>
        public string Icon { get { int o = __p.__offset(6); return o != 0 ? __p.__string(o + __p.bb_pos) : null; } }
        public string Mode { get { int o = __p.__offset(8); return o != 0 ? __p.__string(o + __p.bb_pos) : null; } }

        public static Item? __lookup_by_key(int vectorLocation, int key, ByteBuffer bb)
        {
            // The vector's length sits in the 4 bytes just before its first element.
            int span = bb.GetInt(vectorLocation - 4);
            int start = 0;
            while (span != 0)
            {
                int middle = span / 2;
                int tableOffset = Table.__indirect(vectorLocation + 4 * (start + middle), bb);
                // Keys are compared as ints, so the vector has to be sorted ascending by Id for
                // the halving to find a match.
                int comp = bb.GetInt(Table.__offset(4, bb.Length - tableOffset, bb)).CompareTo(key);
                if (comp > 0)
                {
                    span = middle;
                }
                else if (comp < 0)
                {
                    // The probed element and everything below it are dropped: with start 0 and
                    // span 4, middle 2 moves start to 3 and span to 1.
                    middle++;
                    start += middle;
                    span -= middle;
                }
                else
                {
                    return new Item().__assign(tableOffset, bb);
                }
            }
            return null;
        }
    }
}
