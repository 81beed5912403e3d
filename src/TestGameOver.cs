/*
 * Test component that, on Start, spawns the GameOver prefab under the scene's Panel object and
 * fills it with a fixed rank of 5 and a sample score entry.
 */
using UnityEngine;

public class TestGameOver : MonoBehaviour
{
	public TestGameOver()
	{
	}

	private void Start()
	{
		GameObject gameOver = (GameObject)Instantiate(Resources.Load("GameOver"), Vector3.zero, Quaternion.identity);
		gameOver.name = "GameOver Screen";
		gameOver.transform.parent = GameObject.Find("Panel").transform;
		gameOver.transform.localPosition = Vector3.zero;
		gameOver.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);

		int ownHighscoreRank = 5;

		ScoreEntry score = new ScoreEntry("AAA", 3500, 126, 5, 54, 740.43f, 16, 18.89f, 0, string.Empty);
		gameOver.GetComponent<UIGameOver>().InitializeGameOverWindow(ownHighscoreRank, score);
	}
}
