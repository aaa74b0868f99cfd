/*
 * Caches asset bundles by path: the subclass reads a path only until one read succeeds, after
 * which loadAsset reuses the stored object. Failed reads are not cached and are retried next time.
 * Both callbacks run synchronously; on failure, the fail callback runs first, then the main one
 * with false and null.
 */
using System;
using System.Collections.Generic;

namespace GarvaFen
{
    // 资源加载核心：已加载的资源包按路径缓存，资源包的读取由子类提供
    public abstract class _AALResourceCore
    {
        private Dictionary<string, ALAssetBundleObj> _m_dicLoadedAsset = new Dictionary<string, ALAssetBundleObj>( );

        // 读取资源包，失败返回null
        protected abstract ALAssetBundleObj _loadAssetBundle( string _assetPath );

        public void loadAsset( string _assetPath, _assetDownloadedDelegate _delegate, Action _failDelegate )
        {
            ALAssetBundleObj assetObj;
            if( !_m_dicLoadedAsset.TryGetValue( _assetPath, out assetObj ) )
            {
                assetObj = _loadAssetBundle( _assetPath );
                if( null != assetObj )
                {
                    _m_dicLoadedAsset.Add( _assetPath, assetObj );
                }
            }

            if( null == assetObj && null != _failDelegate )
            {
                _failDelegate( );
            }
            if( null != _delegate )
            {
                _delegate( null != assetObj, assetObj );
            }
        }
    }
}
