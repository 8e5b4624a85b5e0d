/// <summary>
/// Kill: the channel's clip ended, was stopped or was taken by a sound of higher priority.
/// </summary>
public enum SnEventType
{
	Kill
}
