/*
 * Abstract main MonoBehaviour that registers itself as the static instance in Awake. Each Update
 * runs the GUI step before the Update task queue, and LateUpdate and FixedUpdate drain their own
 * queues.
 */
using UnityEngine;

namespace GarvaFen
{
    // 框架主Mono：驱动ALMonoTaskMgr和ALGUIMain，版本号由具体的主Mono提供
    public abstract class _AALMonoMain : MonoBehaviour
    {
        private static _AALMonoMain _g_instance = null;
        public static _AALMonoMain instance
        {
            get { return _g_instance; }
        }

        public abstract int curVersionNum { get; }
        public abstract int curServerVersionNum { get; }
        public abstract int curHotfixVersionNum { get; }

        protected void Awake( )
        {
            _g_instance = this;
        }

        protected void Update( )
        {
            ALGUIMain.instance.ALGUIExec( );
            ALMonoTaskMgr.instance.dealMonoTask( );
        }

        protected void LateUpdate( )
        {
            ALMonoTaskMgr.instance.dealLaterMonoTask( );
        }

        protected void FixedUpdate( )
        {
            ALMonoTaskMgr.instance.dealFixedMonoTask( );
        }

        protected void OnDestroy( )
        {
            // Only the registered object clears it, so destroying an older copy leaves a newer one
            // in place.
            if( _g_instance == this )
            {
                _g_instance = null;
            }
        }
    }
}
