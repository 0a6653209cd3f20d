/// <summary>
/// The kind of Interactable an object is; Door, Guest and Plant each set theirs in Awake.
/// </summary>
public enum InteractableType
{
	Staff,
	Item,
	Map,
	Guest,
	Door,
	Plant
}
