
/// <summary>
/// One entry of the high-score table.
/// </summary>
public struct Highscores_struct {
	public string UserName;
	public int Score;
}
