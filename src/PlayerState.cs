/// <summary>
/// Modes of the player character: free movement, hidden in cover, peeking into a room, and looking
/// through the scope.
/// </summary>
public enum PlayerState
{
	Normal,
	Cover,
	Peek,
	Scope
}
