/// <summary>
/// What led to the team level-up panel: a task reward makes it wait for the reward panel.
/// </summary>
public enum TeamUpdtaFromType
{
    Null = 0,
    Task,       // 任务奖励
}
