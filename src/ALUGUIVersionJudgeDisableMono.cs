/*
 * Disables its game object when the running client, server or hotfix version number, read from
 * _AALMonoMain.instance, is below a configured minimum. The same three checks run in Start and
 * again in OnEnable, so enabling the object later repeats the test.
 */
using UnityEngine;
using GarvaFen;

/// <summary>
/// 版本判定后选择性禁用的Mono（可按版本号随意禁用）
/// </summary>
public class ALUGUIVersionJudgeDisableMono : MonoBehaviour
{
	[Header("需要的最低版本数值（<=0表示任意版本都可以）")]
	public int needMinVersionNum;
	[Header("需要的最低Hotfix版本数值（<=0表示任意版本都可以）")]
	public int needMinHotfixVersionNum;
	[Header("需要的最低服务器版本数值（<=0表示任意版本都可以）")]
	public int needMinServerVersionNum;


    void Start()
    {
		// A value of 0 skips a check. The object is disabled when a required client, server or
		// hotfix version is above the running one.
		if (needMinVersionNum != 0 && needMinVersionNum > _AALMonoMain.instance.curVersionNum)
		{
			ALUGUICommon.setGameObjDisable(gameObject);
		}
		
		if (needMinServerVersionNum != 0 && needMinServerVersionNum > _AALMonoMain.instance.curServerVersionNum)
		{
			ALUGUICommon.setGameObjDisable(gameObject);
		}

		if (needMinHotfixVersionNum != 0 && needMinHotfixVersionNum > _AALMonoMain.instance.curHotfixVersionNum)
		{
			ALUGUICommon.setGameObjDisable(gameObject);
		}
    }
	/// <summary>
	/// Each check here is independent, so more than one can call setGameObjDisable. For example,
	/// needMinVersionNum 5 with curVersionNum 4 disables the object, while with curVersionNum 5 it
	/// stays enabled.
	/// </summary>
	void OnEnable()
	{
		if (needMinVersionNum != 0 && needMinVersionNum > _AALMonoMain.instance.curVersionNum)
		{
			ALUGUICommon.setGameObjDisable(gameObject);
		}
		
		if (needMinServerVersionNum != 0 && needMinServerVersionNum > _AALMonoMain.instance.curServerVersionNum)
		{
			ALUGUICommon.setGameObjDisable(gameObject);
		}

		if (needMinHotfixVersionNum != 0 && needMinHotfixVersionNum > _AALMonoMain.instance.curHotfixVersionNum)
		{
			ALUGUICommon.setGameObjDisable(gameObject);
		}
	}
}
