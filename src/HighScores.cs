using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The high-score table of the scene, best score first.
/// </summary>
public class HighScores : MonoBehaviour {

	public List<Highscores_struct> Scores = new List<Highscores_struct>();
	
	public void AddHighScore(Highscores_struct newScore)
	{
		int index = 0;
		while(index < Scores.Count && Scores[index].Score >= newScore.Score)
			index++;
		Scores.Insert(index, newScore);
	}
}
