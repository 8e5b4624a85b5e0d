/// <summary>
/// Three outcomes a level attempt ends with: succeed, fail or restart.
/// </summary>
public enum LevelPlayStatus
{
    Succeed_Level,
    Failed_Level,
    Restarted_Level
}
