/*
 * Manual test: on start it points root and target up, away from the world origin, and initializes
 * the manager; pressing Space casts resId's effect from root to target.
 */
using UnityEngine;

public class ResEffectTest : MonoBehaviour 
{
    public Transform root;
    public Transform target;
    public int resId = 101;
    void Start()
    {
        root.up = root.position.normalized;
        target.up = target.position.normalized;

        ResEffectMonoMgr.instance.Initialize();
    }
    void Update()
    {
        if(Input.GetKeyDown(KeyCode.Space))
        {

            var mono = ResEffectMonoMgr.instance.CreateEffectMono2Cast(resId, root.position, root.rotation, target.position);
            mono?.PlayCast(target.position);
        }
    }
}
