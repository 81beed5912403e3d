/*
 * Shows the popup announcing a newly unlocked character, with a background fade, a particle effect
 * and sounds, and on close passes control back to UIGameOver for the next unlock. Awake parents
 * the popup to the Panel at zero scale. InitializeNewPlayerUnlock fills the labels and schedules
 * the particle effect at 0.75 s. Start grows the popup in, spawns the fade and sounds and enables
 * closing at 1.6 s. Button_Close tears these down, asks the game-over screen for the character
 * after listIndex and destroys the popup, so unlocks are shown one after another.
 */
using UnityEngine;

public class UINewPlayerUnlock : MonoBehaviour {

    public UISprite unlockSprite;
    public UILabel nameLabel;
    public UILabel unlockLabel;
    public UIButton closeButton;
    public UIPlaySound buttonPlaySound;

    private UnlockFxManager unlockFxManager;
    private SoundVolumeFade soundVolumeFade;
    private SoundVolumeFade soundVolumeFade2;
    private TweenScale ts;
    /// <summary>
    /// Position of this character in the game-over screen's unlock list. Closing asks for index +
    /// 1.
    /// </summary>
    private int listIndex = 0;

    private UIGameOver gameOver;

    GameObject bgFade;

    public void InitializeNewPlayerUnlock(int _characterID, int _listIndex, UIGameOver _gameOver)
    {
        listIndex = _listIndex;
        gameOver = _gameOver;

        // The sprite name is built from the character ID: player1, player2 and so on.
        unlockSprite.spriteName = "player" + _characterID + "";

        // NGUI color tags: text between [RRGGBB] and [-] is drawn in that color.
        string colorP = "[D445D4]";
        string colorG = "[33FF33]";

        switch (_characterID)
        {
            // IDs outside 1 to 8 leave both labels as the prefab set them.
            default:
                break;
            case 1:
                nameLabel.text = colorP + "Jericho" + "[-]";
				unlockLabel.text = colorG + "Collected 5 Power Ups!" + "[-]";
                break;
            case 2:
                nameLabel.text = colorP + "Max" + "[-]";
				unlockLabel.text = colorG + "Got a Combo of 15!" + "[-]";
                break;
            case 3:
                nameLabel.text = colorP + "Justine" + "[-]";
				unlockLabel.text = colorG + "What could it've been?" + "[-]";
                break;
            case 4:
                nameLabel.text = colorP + "Pattie" + "[-]";
				unlockLabel.text = colorG + "Popped 25 Grumpies!" + "[-]";
                break;
            case 5:
                nameLabel.text = colorP + "Sonya" + "[-]";
				unlockLabel.text = colorG + "Collected 5 Melons!" + "[-]";
                break;
            case 6:
                nameLabel.text = colorP + "G" + '\u00fc' + "nter" + "[-]";
				unlockLabel.text = colorG + "Got a daily Highscore!" + "[-]";
                break;
            case 7:
                nameLabel.text = colorP + "Sam" + "[-]";
				unlockLabel.text = colorG + "Collected a Grape!" + "[-]";
                break;
            case 8:
                nameLabel.text = colorP + "Milo" + "[-]";
                unlockLabel.text = colorG + "Collected every Power Up!" + "[-]";
                break;
        }

        // The particle effect comes at 0.75 s, well before the close button is enabled at 1.6 s.
        // Button_Close relies on unlockFxManager being set by then.
        Invoke("CreateFx", 0.75f);
    }

    private void CreateFx()
    {
		GameObject o = (GameObject)Instantiate(Resources.Load("Effects/UnlockCharacterFx"), transform.position, Quaternion.identity);
        unlockFxManager = o.GetComponent<UnlockFxManager>();
    }

    private void RemoveTween()
    {
        // Drops the scale tween once it has brought the popup to full size.
        Destroy(ts);
    }

    // Use this for initialization
    void Start()
    {
        // Closing stays blocked until EnableCloseButton runs 1.6 s later.
        DisableCloseButton();

        // Grows the popup from the zero scale set in Awake to full size in 0.15 s, ignoring time
        // scale.
        ts = gameObject.AddComponent<TweenScale>();
        ts.duration = 0.15f;
        ts.ignoreTimeScale = true;
        ts.style = UITweener.Style.Once;
        ts.method = UITweener.Method.EaseInOut;
        ts.from = new Vector3(0, 0, 0);
        ts.to = new Vector3(1, 1, 1);

        EventDelegate.Add(ts.onFinished, RemoveTween);

		GameObject bgo = (GameObject)Instantiate(Resources.Load("PopUp Background Fade"), Vector3.zero, Quaternion.identity);
        bgo.name = "NewCharacterFade";
        bgo.transform.parent = GameObject.Find("Panel").transform;
        bgo.transform.localScale = Vector3.one;
        bgo.transform.localPosition = Vector3.zero;
        bgo.GetComponent<PopupBackgroundFade>().FadeIn(0.65f);
        // Kept so Button_Close can fade it out.
        bgFade = bgo;

        // When muted, no sound objects are created, so both SoundVolumeFade fields stay null and
        // the later null checks skip them.
        if (!GameObject.Find("GameScripts").GetComponent<GameLogic>().GetIsMuted())
        {
			GameObject o = (GameObject)Instantiate(Resources.Load("SoundFx/SoundFx_CharacterUnlocked"), Vector3.zero, Quaternion.identity);
            soundVolumeFade = o.GetComponent<SoundVolumeFade>();

			GameObject o2 = (GameObject)Instantiate(Resources.Load("SoundFx/SoundFx_KidYeah"), Vector3.zero, Quaternion.identity);
            soundVolumeFade2 = o2.GetComponent<SoundVolumeFade>();

            // The second sound's AudioSource is played 1.4 s in by InvokeKidYeahSFX.
            Invoke("InvokeKidYeahSFX", 1.4f);
        }

        Invoke("EnableCloseButton", 1.6f);
    }

    private void InvokeKidYeahSFX()
    {
        if (soundVolumeFade2 != null)
        {
            soundVolumeFade2.gameObject.GetComponent<AudioSource>().Play();
        }
    }

    public void Button_Close()
    {
        bgFade.GetComponent<PopupBackgroundFade>().FadeOut(0.35f);

        if (unlockFxManager.particleSystem != null)
        {
            unlockFxManager.particleSystem.enableEmission = false;
        }

        if (soundVolumeFade != null)
        {
            // Both sounds are handed a Fade call rather than stopped directly.
            soundVolumeFade.Fade(2);
        }

        if (soundVolumeFade2 != null)
        {
            soundVolumeFade2.Fade(2);
        }

        // Without a game-over screen, the chain of unlock popups ends here.
        if (gameOver != null)
        {
            gameOver.GetNextUnlockedCharacter(listIndex + 1);
        }

        Destroy(gameObject);
    }

    private void EnableCloseButton()
    {
        buttonPlaySound.enabled = true;
        closeButton.enabled = true;
    }
    private void DisableCloseButton()
    {
        buttonPlaySound.enabled = false;
        closeButton.enabled = false;
    }

    private void Awake()
    {
        // Zero scale keeps the popup invisible until the tween in Start grows it.
        transform.parent = GameObject.Find("Panel").transform;
        transform.localPosition = new Vector3(0, 0, 0);
        transform.localScale = new Vector3(0, 0, 0);
    }

}
