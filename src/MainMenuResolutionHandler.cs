/*
 * Rearranges main-menu objects, found by name, on screens narrower than 16:9 by removing some
 * objects and moving others.
 */
using UnityEngine;

public class MainMenuResolutionHandler : MonoBehaviour {

	void Start () {
		// For example, 1920x1200 gives 1.6 (first branch), 1440x960 gives 1.5 (second branch), and
		// 1920x1080 gives about 1.78, which leaves the layout unchanged.
		float aspectRatio = (float)Screen.width/(float)Screen.height;

		if (aspectRatio >= 1.6f && aspectRatio < 1.67f) { // 16:10
			Destroy(GameObject.Find("Enemy0"));
			GameObject.Find("GlossOverlay").GetComponent<UISprite>().rightAnchor.absolute = 0;
			GameObject enemy1 = GameObject.Find("Enemy1");
			enemy1.transform.localPosition = new Vector3(enemy1.transform.localPosition.x, enemy1.transform.localPosition.y - 5, enemy1.transform.localPosition.z);
		}
		else if (aspectRatio < 1.6f) { // 3:2 or below, compress more
			Destroy(GameObject.Find("Enemy0"));
			Destroy(GameObject.Find("Fruit3"));
			GameObject.Find("GlossOverlay").GetComponent<UISprite>().rightAnchor.absolute = 0;
			UISprite characterSprite = GameObject.Find("CharacterSprite").GetComponent<UISprite>();
			characterSprite.leftAnchor.absolute = -422;
			characterSprite.rightAnchor.absolute = -46;
			characterSprite.bottomAnchor.absolute = -199;
			characterSprite.topAnchor.absolute = -133;
		}
	}
}
