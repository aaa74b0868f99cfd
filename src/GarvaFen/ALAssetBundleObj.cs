/*
 * Holds the objects of one loaded bundle and finds one by name with a linear scan. A null array or
 * null entries are skipped, the first match wins, and no match gives null.
 */
using UnityEngine;

namespace GarvaFen
{
    // 加载完成的资源包，按名字取出其中的对象
    public class ALAssetBundleObj
    {
        private Object[] _m_arrAssets;

        public ALAssetBundleObj( Object[] _assets )
        {
            _m_arrAssets = _assets;
        }

        public Object load( string _objName )
        {
            for( int i = 0; null != _m_arrAssets && i < _m_arrAssets.Length; i++ )
            {
                if( null != _m_arrAssets[i] && _m_arrAssets[i].name == _objName )
                {
                    return _m_arrAssets[i];
                }
            }
            return null;
        }
    }
}
