// The example's host: starts the game, runs the GUIDE.md commands and tells what the screen shows.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;

public static class Host {

	static readonly CultureInfo inv = CultureInfo.InvariantCulture;

	public static void Start() {
		Engine.Reset();
		Engine.LevelBuilder = i => (i == 0 ? (Action)MenuLevel.Build : GameLevel.Build)();
		Engine.PrefabProvider = Build.LoadPrefab;
		MenuLevel.Register();
		GamePrefabs.Register();
		GameOverPrefabs.Register();
		Application.LoadLevel(0);
		// The frame that loads level 0, then the one in which its scripts start.
		Engine.Step();
		Engine.Step();
	}

	// One command: wait S | click NAME | key KEY S | mouse X Y S | type NAME TEXT | screen | quit
	public static void Command(string _line) {
		string line = _line.Trim();
		if (line.Length == 0 || line.StartsWith("#")) {
			return;
		}
		string[] words = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
		string rest = line.Substring(words[0].Length).Trim();
		switch (words[0]) {
		case "wait":
			Engine.Run(Number(words, 1));
			break;
		case "click":
			if (!Click(rest)) {
				Console.WriteLine("click: no enabled button " + rest);
			}
			// A click is handled within a frame; what it made starts before the next command.
			Engine.Step();
			break;
		case "key":
			HoldKeys(words.Length > 1 ? words[1] : "", Number(words, 2));
			break;
		case "mouse":
			Input.SetMousePosition(new Vector3(Number(words, 1), Number(words, 2), 0f));
			Input.SetMouseButton(0, true);
			Engine.Run(Number(words, 3));
			Input.SetMouseButton(0, false);
			break;
		case "type":
			TypeInto(rest);
			break;
		case "screen":
			Console.Write(Screen());
			break;
		case "quit":
			break;
		default:
			Console.WriteLine("unknown command: " + line);
			break;
		}
	}

	static float Number(string[] _words, int _index) {
		float value;
		if (_index < _words.Length && float.TryParse(_words[_index], NumberStyles.Float, inv, out value)) {
			return value;
		}
		return 0f;
	}

	// KEY is one key (W) or several held together (W+D).
	static void HoldKeys(string _keys, float _seconds) {
		List<KeyCode> held = new List<KeyCode>();
		foreach (string name in _keys.Split('+')) {
			KeyCode key;
			if (Enum.TryParse(name, true, out key)) {
				held.Add(key);
			} else {
				Console.WriteLine("key: unknown key " + name);
			}
		}
		foreach (KeyCode key in held) {
			Input.SetKey(key, true);
		}
		Engine.Run(_seconds);
		foreach (KeyCode key in held) {
			Input.SetKey(key, false);
		}
	}

	// The active object of that name with an enabled UIButton: runs its onClick as NGUI would.
	public static bool Click(string _name) {
		foreach (UIButton button in UnityEngine.Object.FindObjectsOfType<UIButton>()) {
			if (button.gameObject.name == _name && button.isEnabled) {
				EventDelegate.Execute(button.onClick);
				return true;
			}
		}
		GameObject byPath = _name.Contains("/") ? GameObject.Find(_name) : null;
		UIButton pathButton = byPath != null ? byPath.GetComponent<UIButton>() : null;
		if (pathButton != null && pathButton.isEnabled) {
			EventDelegate.Execute(pathButton.onClick);
			return true;
		}
		return false;
	}

	// "type NAME TEXT": the longest leading words that name an active object holding a UIInput
	// (on itself or a child) are the name, the rest is typed into it.
	static void TypeInto(string _rest) {
		string[] words = _rest.Split(' ');
		for (int n = words.Length - 1; n >= 1; n--) {
			GameObject target = GameObject.Find(string.Join(" ", words, 0, n));
			UIInput input = target != null ? target.GetComponentInChildren<UIInput>() : null;
			if (input != null) {
				input.value = string.Join(" ", words, n, words.Length - n);
				return;
			}
		}
		Console.WriteLine("type: no input in " + _rest);
	}

	// What the screen shows, one item a line.
	public static string Screen() {
		StringBuilder sb = new StringBuilder();
		GlobalScripts gs = GlobalScripts.Instance;
		sb.Append("--- screen: level " + Application.loadedLevel + ", time " + Time.time.ToString("0.00", inv));
		SoundManager soundManager = gs != null ? gs.soundManager : null;
		if (soundManager != null) {
			sb.Append(soundManager.GetIsMuted() ? ", no sound" : soundManager.GetIsMusicMuted() ? ", no music" : ", all sound");
		}
		if (gs != null && gs.GetGameState() == GlobalScripts.GameState.INGAME) {
			sb.Append(gs.isPaused ? ", paused" : ", running");
		}
		float fade = 0f;
		foreach (TransitionFade transition in UnityEngine.Object.FindObjectsOfType<TransitionFade>()) {
			UISprite cover = transition.GetComponent<UISprite>();
			fade = cover != null ? Mathf.Max(fade, cover.alpha) : fade;
		}
		if (fade > 0f) {
			sb.Append(", transition fade " + Percent(fade));
		}
		UIScreenTint tint = UnityEngine.Object.FindObjectOfType<UIScreenTint>();
		if (tint != null && tint.sprite != null && tint.sprite.alpha > 0f) {
			sb.Append(", screen tint " + Percent(tint.sprite.alpha));
		}
		sb.AppendLine();

		// Labels, one a line.
		foreach (UILabel label in UnityEngine.Object.FindObjectsOfType<UILabel>()) {
			string text = Regex.Replace(label.text ?? "", @"\[([0-9A-Fa-f]{6}|-)\]", "").Replace("\n", " ").Trim();
			if (Shown(label) && text.Length > 0) {
				sb.AppendLine("  " + LabelName(label.transform) + ": " + text);
			}
		}

		// Buttons with their sprite and state.
		List<string> buttons = new List<string>();
		foreach (UIButton button in UnityEngine.Object.FindObjectsOfType<UIButton>()) {
			UISprite sprite = button.GetComponent<UISprite>();
			string look = sprite != null && sprite.spriteName.Length > 0 ? "[" + sprite.spriteName + "]" : "";
			UIPlaySound sound = button.GetComponent<UIPlaySound>();
			string mute = sound != null && !sound.enabled ? " (no click sound)" : "";
			buttons.Add(button.name + look + (button.isEnabled ? " on" : " off") + mute);
		}
		if (buttons.Count > 0) {
			sb.AppendLine("  buttons: " + string.Join(", ", buttons));
		}

		// Other sprites that are drawn and name a picture, counted by name.
		List<string> sprites = new List<string>();
		foreach (UISprite sprite in UnityEngine.Object.FindObjectsOfType<UISprite>()) {
			if (Shown(sprite) && sprite.spriteName.Length > 0 && sprite.GetComponent<UIButton>() == null && !InBuff(sprite.transform)) {
				sprites.Add(sprite.spriteName);
			}
		}
		if (sprites.Count > 0) {
			sb.AppendLine("  sprites: " + string.Join(", ", sprites.GroupBy(s => s).Select(s => s.Count() > 1 ? s.Key + " x" + s.Count() : s.Key)));
		}

		// The buff row, left to right, with the time left.
		List<string> buffs = new List<string>();
		foreach (UIBuff buff in UnityEngine.Object.FindObjectsOfType<UIBuff>().OrderBy(b => b.transform.localPosition.x)) {
			string name = buff.buffSprite != null ? buff.buffSprite.spriteName : buff.name;
			int left = buff.foregroundSprite != null ? (int)Math.Round(buff.foregroundSprite.fillAmount * 100f) : 0;
			buffs.Add(name + " " + left + "%");
		}
		foreach (UIInstantBuff buff in UnityEngine.Object.FindObjectsOfType<UIInstantBuff>()) {
			buffs.Add((buff.buffSprite != null && buff.buffSprite.sprite != null ? buff.buffSprite.sprite.name : buff.name) + " (instant)");
		}
		if (buffs.Count > 0) {
			sb.AppendLine("  buffs: " + string.Join(", ", buffs));
		}

		// The field.
		if (Application.loadedLevel == 1) {
			int bosses = UnityEngine.Object.FindObjectsOfType<BallEnemyBoss>().Length;
			sb.AppendLine("  melons " + UnityEngine.Object.FindObjectsOfType<BallPoint>().Length
				+ ", grumpies " + UnityEngine.Object.FindObjectsOfType<BallEnemy>().Length + " (boss " + bosses + ")"
				+ ", power-ups " + UnityEngine.Object.FindObjectsOfType<BallPowerUp>().Length);
			GameLogic gameLogic = UnityEngine.Object.FindObjectOfType<GameLogic>();
			if (gameLogic != null && gameLogic.GetCombo() != null) {
				sb.AppendLine("  combo " + gameLogic.GetCombo().GetCombo() + " of " + gameLogic.GetCombo().GetMaxCombo());
			}
			Player player = UnityEngine.Object.FindObjectOfType<Player>();
			if (player != null) {
				Vector3 p = player.transform.position;
				sb.AppendLine("  player at " + p.x.ToString("0.0", inv) + ", " + p.y.ToString("0.0", inv));
			}
		}
		return sb.ToString();
	}

	static string Percent(float _alpha) {
		return (int)Math.Round(Math.Min(_alpha, 1f) * 100f) + "%";
	}

	// Drawn: enabled, not transparent, not scaled to nothing.
	static bool Shown(UIWidget _widget) {
		if (!_widget.enabled || _widget.alpha < 0.01f) {
			return false;
		}
		for (Transform t = _widget.transform; t != null; t = t.parent) {
			if (t.localScale.x == 0f || t.localScale.y == 0f) {
				return false;
			}
		}
		return true;
	}

	// "parent/name", or the name alone under the panel.
	static string LabelName(Transform _label) {
		Transform parent = _label.parent;
		return parent == null || parent.name == "Panel" ? _label.name : parent.name + "/" + _label.name;
	}

	// Buff icons are told in the buff row.
	static bool InBuff(Transform _t) {
		for (; _t != null; _t = _t.parent) {
			if (_t.GetComponent<UIBuff>() != null) {
				return true;
			}
		}
		return false;
	}
}
