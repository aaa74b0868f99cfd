/*
 * Button handlers for a legal-notice panel: they hide or show the panel and open the related
 * policy and permission pages in the system browser.
 */
using UnityEngine;

public class GUIYS : MonoBehaviour
{
    public void HideYSPanel()
    {
        gameObject.SetActive(false);
    }

    public void ShowOtherSDKVersion()
    {
        Application.OpenURL("https://legal.example/docs/other-sdk-list.html");
    }

    public void Open_User_protocol()
    {
        Application.OpenURL("https://legal.example/docs/user-agreement.html");
    }

    public void OpenPrivacyProtocol()
    {
        Application.OpenURL("https://legal.example/docs/privacy-policy.html");
    }

    /// <summary>
    /// Shows the panel again; HideYSPanel is its counterpart.
    /// </summary>
    public void OpenIdentifyProtocol()
    {
        gameObject.SetActive(true);
    }

    public void PersonalInformationList()
    {
        Application.OpenURL("https://legal.example/docs/personal-information-list.html");
    }

    public void Systempermissions()
    {
        Application.OpenURL("https://legal.example/docs/system-permissions.html");
    }
}
