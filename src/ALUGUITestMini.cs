/*
 * Minimal grid test types: a mono that holds one Text, a grid window over it, and an item wrapper
 * whose constructor calls initWnd and whose lifecycle hooks are all empty.
 */
using GarvaFen;
using UnityEngine;
using UnityEngine.UI;

public class ALTestItemMono : _TALUGUIMonoGridItem {

	public Text testTxt;
}
public class ALTestGridMono : _TALUGUIMonoGridWnd<ALTestItemMono> {
}

public class ALTestItem : _ATALUGUIBasicGridItemWnd<ALTestItemMono> {

	public ALTestItem(ALTestItemMono _wnd) : base(_wnd)
	{
		initWnd();
	}

	protected override void _onShowWnd()
	{
	}
	protected override void _onHideWnd() {
	}
	protected override void _onReset() {
	}
	
	protected override void _resetGridItem() {
	}
	protected override void _onDiscard()
	{
	}
	protected override void _onWndInitDone() {
	}
}
