/// <summary>
/// What a resource load reports to its callback.
/// </summary>
public enum RsResourceLoadEvent
{
	COMPLETE,
	ERROR
}
