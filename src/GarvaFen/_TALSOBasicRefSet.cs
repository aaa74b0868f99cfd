/*
 * A ScriptableObject holding a serialized list of reference objects, searched by id.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GarvaFen
{
	public class _TALSOBasicRefSet<T> : ScriptableObject where T : _IALBasicRefObj {
        public List<T> refList;

        /// <summary>
        /// Scans the list in order and returns the first entry whose _refId matches. If none match,
        /// it returns default(T), which is null for reference types.
        /// </summary>
        public T  searchRef(long _id) {
            for (int i = 0; i < refList.Count; i++) {
                T refObj = refList[i];
                if( refObj._refId == _id ) {
                    return refList[i];
                }
            }

            return default(T);
        }
	}
}
