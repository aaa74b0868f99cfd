/*
 * Base for world-space UI: it stays registered with WorldUIManager while enabled, and UpdateRotate
 * turns it along the camera's line of sight, using an up vector derived from the camera's right.
 */
using UnityEngine;

public class WorldUIBase : MonoBehaviour
{
    private void OnEnable()
    {
        WorldUIManager.instance.RegisterWorldUI(this);
    }

    private void OnDisable()
    {
        WorldUIManager.instance.UnRegisterWorldUI(this);
    }

    public void UpdateRotate()
    {
        Vector3 forward = (transform.position - Camera.main.transform.position).normalized;
        Vector3 up = Vector3.Cross(forward, Camera.main.transform.right);
        transform.rotation = Quaternion.LookRotation(forward, up);
    }
}
