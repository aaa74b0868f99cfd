/*
 * Billboard for a resource cost label: each frame it turns its forward axis to match the main
 * camera's.
 */
using UnityEngine;

public class ResCostGUIMono : MonoBehaviour 
{
    public TextMesh text;
    public SpriteRenderer spriteRenderer;

    public void Refresh(int resId , int curNum , int needNum)
    {
        
    }

    void Update()
    {
        UpdateRotate();
    }

    void UpdateRotate()
    {
        transform.forward = Camera.main.transform.forward;
    }
}
