/*
 * Test component that waits one second, spawns the CharacterUnlocked popup at its own position,
 * initializes it, then destroys its own GameObject.
 */
using UnityEngine;

public class TestUnlock : MonoBehaviour
{
	public TestUnlock()
	{
	}

	private void Start()
	{
		Invoke("BeginTest", 1.0f);
	}

	private void BeginTest()
	{
		GameObject unlockPopup = (GameObject)Instantiate(Resources.Load("CharacterUnlocked"), transform.position, Quaternion.identity);
		unlockPopup.GetComponent<UINewPlayerUnlock>().InitializeNewPlayerUnlock(1, 0, null);
		Destroy(gameObject);
	}
}
