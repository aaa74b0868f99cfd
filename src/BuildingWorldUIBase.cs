/*
 * Shows, hides and pulses a world-space building UI through one shared ButtonScaleAnimation; Show
 * activates the object before animating, while Hide only hands the optional callback to the
 * animation's Hide.
 */
using UnityEngine;

public class BuildingWorldUIBase : WorldUIBase
{
    protected ButtonScaleAnimation buttonAnim;
    public ButtonScaleAnimation ButtonAnim
    {
        get
        {
            // Built on first access, so Show, Hide and ObjectHitAnim all share one instance tied
            // to this transform.
            if (buttonAnim == null)
            {
                buttonAnim = new ButtonScaleAnimation(transform, true);
            }
            return buttonAnim;
        }
    }

    protected virtual void Start()
    {

    }

    public void Show()
    {
        SetActive(true);
        ButtonAnim.Show();
    }

    public void SetActive(bool state)
    {
        if (gameObject.activeSelf != state)
        {
            gameObject.SetActive(state);
        }
    }

    public void Hide(System.Action callback = null)
    {
        ButtonAnim.Hide(callback);
    }

    /// <summary>
    /// 物体受击时带有动画效果
    /// </summary>
    public void ObjectHitAnim()
    {
        ButtonAnim.OnClickAnimation();
    }
}
