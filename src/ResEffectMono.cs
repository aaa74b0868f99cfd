/*
 * Flies a resource effect object from its placed transform to a target point along an arced path,
 * then hands it back to ResEffectMonoMgr's pool. ResEffectMono only gates the per-frame step with
 * a flag. UnlockDisplay computes the path in the local frame captured at the start, so the arc
 * stays fixed while the object itself moves and spins.
 */
using UnityEngine;

public class ResEffectMono : MonoBehaviour 
{
    [HideInInspector]
    public int resId;

    [SerializeField]
    UnlockDisplay m_UnlockDisplay;


    bool m_PlayToggle;

    public void Initialize(int resId)
    {
        this.resId = resId;
    }

    [ContextMenu("PlayCast")]
    public void PlayCast(Vector3 targetPos)
    {
        m_UnlockDisplay.Initialize(transform, targetPos);
        m_PlayToggle = true;
    }

    private void Update()
    {
        if (!m_PlayToggle)
            return;
        if(m_UnlockDisplay.Update())
        {
            m_PlayToggle = false;
            ResEffectMonoMgr.instance.Recycle(this);
        }
    }

    public void OnRecycle()
    {
        m_PlayToggle = false;
    }

}

[System.Serializable]
public class UnlockDisplay
{
    float timer;
    Transform m_AnimTransform;
    float endPosX;
    float endPosY;
    float endPosZ;

    Matrix4x4 referenceW2L;
    Matrix4x4 referenceL2W;

    GameDisplayParams.ResCostDisplayParams displayParams;

    public void Initialize(Transform animTransform, Vector3 targetPos)
    {
        displayParams = GameDisplayParams.instance.resCostParams;
        // The random roll about local z happens before the matrices are captured, so it tilts the
        // frame in which y lifts, bending the arc in a random direction while the end point stays
        // the same.
        animTransform.Rotate(
            0,0,
            Random.Range(displayParams.randomRotateRange.min, displayParams.randomRotateRange.max), Space.Self);
        m_AnimTransform = animTransform;
        referenceW2L = animTransform.worldToLocalMatrix;
        referenceL2W = animTransform.localToWorldMatrix;

        var pos = referenceW2L.MultiplyPoint3x4(targetPos);
        endPosX = pos.x;
        endPosY = pos.y;
        endPosZ = pos.z;

        timer = 0;
    }

    public bool Update()
    {
        var pos = Vector3.zero;
        timer += Time.deltaTime;
        // t runs from 0 to 1 over costDuration seconds; with costDuration 0.5, after 0.25 s x and
        // z are halfway to the target.
        float t = timer / displayParams.costDuration;
        pos.x = Mathf.Lerp(0, endPosX, t);
        pos.z = Mathf.Lerp(0, endPosZ, t);
        var curveY = displayParams.yCurve.Evaluate(t);
        // Height is the curve value plus the target's height, scaled by t. With the target at y 0,
        // if yCurve(0.5) is 2, the point sits 1 unit along local y.
        pos.y = Mathf.Lerp(0, curveY + endPosY, t);

        var worldPos = referenceL2W.MultiplyPoint3x4(pos);
        m_AnimTransform.position = worldPos;
        m_AnimTransform.localRotation *= Quaternion.Euler(
            displayParams.xRotateSpeed * Time.deltaTime, 0,0
            );

        // The cast reports done once t exceeds 1, which is when ResEffectMono recycles the object.
        return t > 1f;
    }
}
