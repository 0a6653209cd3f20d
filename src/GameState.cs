/// <summary>
/// The game's phases; the player can move only during Play.
/// </summary>
public enum GameState
{
	Intro,
	Tutorial,
	Play,
	End,
	Accusation
}
