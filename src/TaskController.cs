using UnityEngine;

public class TaskController : MonoBehaviour {
	// Update is called once per frame
	void Update () {
        // Tasks only advance while this component is active in the scene.
        Singleton<TaskMgr>.instance.Update();
	}
}
