/*
 * Holds shared session state: the main player, a camera-follow flag, the planet position and three
 * sharks. InitShark must run before SharkStartTrace or SharkEndTrace, since both walk the array it
 * creates. SharkStartTrace starts the sharks one after another 100 ms apart. GetHpModel
 * instantiates a health-bar UI under a shared parent.
 */
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.UI;

public class GameManager
{
	public Player MainPLayer;
	public bool camStartFollow;
	public Vector3 spherePos;
	/// <summary>
	/// 玩家5星后，追踪玩家
	/// </summary>
	private Shark[] sharks;
	private bool m_SharkIsTrace;
	public bool SharkIsTrace
	{
		get { return m_SharkIsTrace; }
		private set { }
	}

    public GameManager()
	{
		camStartFollow = false;
	}

	/// <summary>
	/// 鲨鱼初始化
	/// </summary>
	public void InitShark()
	{
		m_SharkIsTrace = false;
		// Each shark is given its index; the models survive scene loads and start hidden.
		sharks = new Shark[3];
		var sharkPrefab = ResourcesMgr.Load<GameObject>("Build_Res/Actors/Shark", "");
		for (int i = 0; i < 3; i++)
		{
			var model = GameObject.Instantiate(sharkPrefab);
			var shark = new Shark(model, i);
			UnityEngine.Object.DontDestroyOnLoad(model);
			sharks[i] = shark;
			model.gameObject.SetActive(false);
		}
	}
	/// <summary>
	///一个接着一个的鲨鱼追踪
	/// </summary>
	/// <returns></returns>
	public async Task SharkStartTrace()
	{
		m_SharkIsTrace = true;
		// SharkEndTrace during a wait stops the sharks not yet started.
		for (int i = 0; i < sharks.Length && m_SharkIsTrace; i++)
		{
			sharks[i].StartTrace();
			// With three sharks the starts fall at 0, 100 and 200 ms, and the task completes 100
			// ms after the last.
			await Task.Delay(100);
		}
	}
	/// <summary>
	/// 鲨鱼结束追踪
	/// </summary>
	public void SharkEndTrace()
	{
		m_SharkIsTrace = false;
		for (int i = 0; i < sharks.Length; i++)
		{
			sharks[i].EndStartTrace();
		}
	}
	
    public static GameObject HpParent;
	public static RectTransform GetHpModel()
	{
		if (HpParent == null)
        {
			 HpParent = new GameObject("HpParent");
		}

		var model = GameObject.Instantiate(ResourcesMgr.Load<RectTransform>("Build_Res/UI/3DUI/Hp", ""));
		// Every bar is shrunk to 0.01 scale and gathered under one HpParent object, which is
		// created on first call.
		model.transform.localScale = new Vector3(0.01f, 0.01f, 0.01f);
		model.transform.SetParent(HpParent.transform);
		return model;
	}
}
