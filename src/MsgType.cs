/// <summary>
/// 消息类型
/// </summary>
public enum MsgType
{
    //消息ID	 
    Test,
    /// <summary>
    /// Implicit values by position: Test 0, Update 1, UI_OnLoadingUpdate 7.
    /// </summary>
    Update,
    LateUpdate,
    UI_OnExchange,
    UI_OnExchangeResult,
    UI_OnMedicamentChange,
    UI_OnWeaponChange,
    UI_OnLoadingUpdate
}
