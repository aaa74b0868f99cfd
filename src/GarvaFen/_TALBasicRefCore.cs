/*
 * Builds an id-to-object index from a ref set so that lookups by id are dictionary reads. Each
 * initData call rebuilds the index from scratch.
 */
using System.Collections.Generic;

namespace GarvaFen
{
    // 按id索引的引用数据集合
    public class _TALBasicRefCore<T> where T : _IALBasicRefObj
    {
        private Dictionary<long, T> _m_dicRef = new Dictionary<long, T>( );

        // 与searchRef一致：id重复时取第一个
        public void initData( _TALSOBasicRefSet<T> _refSet )
        {
            // The index is cleared first, so a null set or a null list leaves it empty rather than
            // stale.
            _m_dicRef.Clear( );
            if( null == _refSet || null == _refSet.refList )
            {
                return;
            }

            for( int i = 0; i < _refSet.refList.Count; i++ )
            {
                T refObj = _refSet.refList[i];
                // Null entries are skipped, and for duplicate ids the earlier entry in the list
                // wins.
                if( null != refObj && !_m_dicRef.ContainsKey( refObj._refId ) )
                {
                    _m_dicRef.Add( refObj._refId, refObj );
                }
            }
        }

        /// <summary>
        /// A missing id yields default(T), which is null when T is a reference type.
        /// </summary>
        public T getRef( long _id )
        {
            T refObj;
            _m_dicRef.TryGetValue( _id, out refObj );
            return refObj;
        }
    }
}
