/*
 * Keeps idle T objects on a stack for reuse, all built from a template given to init. init stores
 * the template, runs the subclass hook and prefills up to the initial count. popItem takes a
 * cached item or makes a new one, and pushBackCacheItem resets an item and stacks it, or discards
 * it once the maximum is reached. Nothing here synchronizes the stack, so one instance must not be
 * used from several threads at once.
 */
using System.Collections.Generic;

namespace GarvaFen
{
    // 非线程安全的对象缓存：最多缓存 _maxCount 个空闲对象，多出的回收
    public abstract class _AALUnsafeThreadCacheController<T, TEMP>
    {
        private int _m_iInitCount;
        private int _m_iMaxCount;
        private TEMP _m_tTemplate;
        private Stack<T> _m_sCacheItems = new Stack<T>( );

        protected _AALUnsafeThreadCacheController( int _initCount, int _maxCount )
        {
            _m_iInitCount = _initCount;
            _m_iMaxCount = _maxCount;
        }

        protected abstract string _warningTxt { get; }
        protected abstract T _createItem( TEMP _template );
        protected abstract void _discardItem( T _item );
        protected abstract void _onInit( TEMP _template );
        protected abstract void _resetItem( T _item );

        /// <summary>
        /// The template is stored before _onInit and the prefill because _createItem reads it. A
        /// second call only tops the stack back up to the initial count and never removes items.
        /// </summary>
        public void init( TEMP _template )
        {
            _m_tTemplate = _template;
            _onInit( _template );

            while( _m_sCacheItems.Count < _m_iInitCount )
            {
                T item = _createItem( _m_tTemplate );
                _resetItem( item );
                _m_sCacheItems.Push( item );
            }
        }

        public T popItem( )
        {
            // Popped items are already in the state _resetItem left them in at push or prefill
            // time. An item made because the stack is empty comes straight from _createItem
            // without a reset.
            if( 0 < _m_sCacheItems.Count )
            {
                return _m_sCacheItems.Pop( );
            }
            return _createItem( _m_tTemplate );
        }

        public void pushBackCacheItem( T _item )
        {
            if( null == _item )
            {
                return;
            }

            // With a maximum of 4 and four items stacked, a fifth push is logged and passed to
            // _discardItem instead of being kept.
            if( _m_sCacheItems.Count >= _m_iMaxCount )
            {
                ALLog.Sys( _warningTxt + " cache is full, item discarded." );
                _discardItem( _item );
                return;
            }

            _resetItem( _item );
            _m_sCacheItems.Push( _item );
        }
    }
}
