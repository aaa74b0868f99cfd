/*
 * Debug panel that, on Add, reads an item id and a count from two input fields, passes the count
 * negated to PlayerDataManager.CostCondition and broadcasts UI_OnMedicamentChange for that id;
 * Close only deactivates the panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class GUIGM : MonoBehaviour
{
    public Button m_Close;
    public Button m_Add;

    public InputField idInput;
    public InputField numInput;

    void Start()
    {
        m_Close.onClick.AddListener(HideGM);
        m_Add.onClick.AddListener(Add);
    }

    public void ShowGM()
    {
        gameObject.SetActive(true);
    }

    public void HideGM()
    {
        gameObject.SetActive(false);
    }

    public void Add()
    {
        if(string.IsNullOrEmpty(idInput.text)|| string.IsNullOrEmpty(numInput.text))
        {
            return;
        }
        PlayerDataManager.instance.CostCondition(int.Parse(idInput.text), -int.Parse(numInput.text), false);
        MsgSend.Broadcast(MsgType.UI_OnMedicamentChange, int.Parse(idInput.text), true);
    }
}
