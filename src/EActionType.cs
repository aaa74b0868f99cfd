/// <summary>
/// Kinds of actions tied to update phases, pause toggles and destroy.
/// </summary>
public enum EActionType
{
    UPDATE,
    LATE_UPDATE,
    FIXED_UPDATE,
    ON_PAUSE_FALSE,
    ON_PAUSE_TRUE,
    Destory,
}
