/*
 * Throttles left-mouse clicks by frame. frameCheck, run once per frame, sets canClick from the
 * number of frames since the last accepted press, and it records a new press only while clicking
 * is allowed.
 */
using UnityEngine;

namespace GarvaFen
{
    // 点击间隔控制：两次点击之间至少间隔 ALConst.CLICK_INTERVAL_FRAME 帧
    public class ALInputControl
    {
        private static ALInputControl _g_instance = new ALInputControl( );
        public static ALInputControl instance
        {
            get
            {
                if( null == _g_instance )
                {
                    _g_instance = new ALInputControl( );
                }
                return _g_instance;
            }
        }

        /// <summary>
        /// Starting one interval back lets the very first check pass.
        /// </summary>
        private int _m_iLastClickFrame = -ALConst.CLICK_INTERVAL_FRAME;
        private bool _m_bCanClick = true;

        protected ALInputControl( )
        {
        }

        public bool canClick
        {
            get { return _m_bCanClick; }
        }

        // 每帧检查一次
        public void frameCheck( )
        {
            // E.g. with interval 5 and a press accepted at frame 10, frames 11 to 14 report false
            // and frame 15 reports true.
            _m_bCanClick = Time.frameCount - _m_iLastClickFrame >= ALConst.CLICK_INTERVAL_FRAME;
            if( _m_bCanClick && Input.GetKeyDown( KeyCode.Mouse0 ) )
            {
                _m_iLastClickFrame = Time.frameCount;
            }
        }
    }
}
