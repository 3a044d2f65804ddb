/// <summary>
/// Pairs a PlayerType with a character id.
/// </summary>
public struct SelectedCharacter
{
	public PlayerType playerType;
	public int id;
}
