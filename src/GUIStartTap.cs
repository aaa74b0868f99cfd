/*
 * Handles a one-time tap screen: the tap starts camera and player following on the global game
 * manager, hides "down", destroys this screen, and shows the main UI.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
public class GUIStartTap : MonoBehaviour
{
    public Button Tap;
    public RectTransform down;

    // Use this for initialization
    void Start()
    {
        Tap.onClick.AddListener(TapClick);
    }

    void TapClick()
    {
        Global.gameManager.camStartFollow = true;
        down.gameObject.SetActive(false);
        // Destroy takes effect at the end of the frame, so the lines below still run.
        Destroy(gameObject);
        Global.gameManager.MainPLayer.StartChangFollowLerp = true;
        UIManager.Instance.ShowMainUI();
    }



    public void _onShowWnd()
    {
        if (!gameObject.activeInHierarchy)
        {
            gameObject.SetActive(true);
        }
    }
}
