// Level 1 (the game), built in code as the game's scripts look it up.
//
// The in-game UI ("InGame" with Button_GameMenu, "Buffs (List)" and "BuffBaseGridLocator", the
// pause menu "GameMenu" with Button_IGSound) lives through level loads and is built by MenuLevel.
// Here (rebuilt on every load of level 1):
// - "GameScripts": GameLogic, UIBuffManager, GameTracker, PowerUpLogic.
// - "Group_Pickups", "Group_Enemies", "Group_Powerups", "Group_Sound": parents of what is spawned.
// - "BackgroundSprite", "BackgroundSpriteOuter" (their colours follow the combo), "CloudGenerators".
// - "Main Camera": follows the player (Player.UpdateCamera), 20 units high at rest.
// - The four walls (tag "Wall", named as Player and BallEnemy check them) around x 0..35, y -14..14.
// - The layer collision settings (Physics2D.IgnoreLayerCollision), kept by the engine from then on.
using UnityEngine;

public static class GameLevel {

	public static void Build() {
		// The project's layer collision settings: character 3's melon reach meets the player only
		// (P3_BallCollision picks its melon on any trigger contact).
		for (int layer = 0; layer < 32; layer++) {
			if (layer != GamePrefabs.PlayerLayer) {
				Physics2D.IgnoreLayerCollision(GamePrefabs.ReachLayer, layer);
			}
		}

		GameObject scripts = global::Build.Obj("GameScripts");
		GameLogic gameLogic = scripts.AddComponent<GameLogic>();
		UIBuffManager buffManager = scripts.AddComponent<UIBuffManager>();
		buffManager.gameLogic = gameLogic;
		scripts.AddComponent<GameTracker>();
		PowerUpLogic powerUpLogic = scripts.AddComponent<PowerUpLogic>();
		powerUpLogic.gameLogic = gameLogic;

		global::Build.Obj("Group_Pickups");
		global::Build.Obj("Group_Enemies");
		global::Build.Obj("Group_Powerups");
		global::Build.Obj("Group_Sound");

		// The arena's floor and the wider rim around it, behind everything.
		SpriteRenderer background = Background("BackgroundSprite", "gBackground", 36f, 29f);
		background.color = Color.white;
		SpriteRenderer outer = Background("BackgroundSpriteOuter", "gBackgroundOuter", 80f, 60f);
		outer.color = new Color(1f, 1f, 1f, 80f / 255f);

		CloudGen clouds = global::Build.Add<CloudGen>("CloudGenerators", null, 17.5f, 0f);
		for (int i = 0; i < 2; i++) {
			clouds.particleSystemList.Add(global::Build.Add<ParticleSystem>("CloudGenerator" + i, clouds.gameObject, i == 0 ? -10f : 10f, 0f));
		}

		Camera camera = global::Build.Add<Camera>("Main Camera", null, 17.5f, 0f);
		camera.gameObject.tag = "MainCamera";
		camera.transform.position = new Vector3(17.5f, 0f, -10f);
		camera.orthographic = true;
		camera.orthographicSize = 10f;
		camera.backgroundColor = Color.black;

		// Ten units thick, so that a body pushed into one (a Grumpy forced in at y 15) comes out on
		// the arena's side.
		Wall("ColliderLeft", -5f, 0f, 10f, 48f);
		Wall("ColliderRight", 40f, 0f, 10f, 48f);
		Wall("ColliderTop", 17.5f, 19f, 55f, 10f);
		Wall("ColliderBottom", 17.5f, -19f, 55f, 10f);
	}

	static SpriteRenderer Background(string _name, string _sprite, float _width, float _height) {
		SpriteRenderer sprite = global::Build.Add<SpriteRenderer>(_name, null, 17.5f, 0f);
		sprite.transform.localPosition = new Vector3(17.5f, 0f, 10f);
		sprite.transform.localScale = new Vector3(_width, _height, 1f);
		sprite.sprite = Resources.Load<Sprite>("Sprites/" + _sprite);
		return sprite;
	}

	// A static box (no Rigidbody2D) centred at _x, _y.
	static void Wall(string _name, float _x, float _y, float _width, float _height) {
		BoxCollider2D box = global::Build.Add<BoxCollider2D>(_name, null, _x, _y);
		box.gameObject.tag = "Wall";
		box.size = new Vector2(_width, _height);
	}
}
