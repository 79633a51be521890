/*
 * Holds the game's current state and its best score, which is read from PlayerPrefs once and
 * written back on request.
 */
using UnityEngine;

public static class Game
{
	public enum GameState { Start, Playing, Paused, GameOver }

	public static GameState gameState;
	public static int bestScore = PlayerPrefs.GetInt ("BestScore");

	public static void SaveGameSettings ()
	{
		PlayerPrefs.SetInt ("BestScore", bestScore);
	}
}
