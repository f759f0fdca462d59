/// <summary>
/// Kind of stage being played; the server is sent the kind plus one (1 the normal stages).
/// </summary>
public enum InstanceType
{
    Def = 0,        // 普通关卡
    Common = 1,     // 精英关卡
}
