/*
 * Each ALGUIExec call compares the screen size with the stored size, passes the new width and
 * height to the registered callback when either differs, then runs the input frame check.
 */
using System;
using UnityEngine;

namespace GarvaFen {
	public class ALGUIMain {

		public int _m_iPreWndWidth;
		public int _m_iPreWndHeight;

		protected Action<int, int> _m_dScreenSizeChgDelegate;

		public Action<int, int> screenSizeChgDelegate { set{_m_dScreenSizeChgDelegate = value;} get{return _m_dScreenSizeChgDelegate;} }

		private static ALGUIMain g_instance = new ALGUIMain();
		public static ALGUIMain instance
		{
			get
			{
				if(g_instance == null)
				{
					g_instance = new ALGUIMain();
				}
				return g_instance;
			}
		}

		protected ALGUIMain() {
			_m_iPreWndWidth = 0;
			_m_iPreWndHeight = 0;
			_m_dScreenSizeChgDelegate = null;
		}



		public void ALGUIExec() {
			int niCurWndWidth = Screen.width;
			int niCurWndHeight = Screen.height;
			if(niCurWndWidth != _m_iPreWndWidth || niCurWndHeight != _m_iPreWndHeight) {
				if(_m_dScreenSizeChgDelegate != null) {
					_m_dScreenSizeChgDelegate(niCurWndWidth, niCurWndHeight);
				}
				// The stored size updates even with no callback set, so a callback assigned later
				// hears only the next change.
				_m_iPreWndWidth = niCurWndWidth;
				_m_iPreWndHeight = niCurWndHeight;
			}

			ALInputControl.instance.frameCheck();
		}
	}
}
