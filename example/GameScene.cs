/*
 * Builds the objects the game's scripts run on and fills their private serialized fields by
 * reflection through Set. It first clears the player loop, then makes inactive tile and minion
 * prefabs, four characters, the map, the character manager, five action buttons, the texts and a
 * sound player. Nothing is woken here: Awake and Start run on the first PlayerLoop.Frame, and only
 * then does the map build its tiles. Draw reads those tiles and the characters' transforms, so it
 * works only after that first frame.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Unity's part in building the game's scene: the objects and prefabs that the scripts expect, with
/// their serialized fields set by name as a scene file would. It also draws the scene as text.
/// </summary>
public class GameScene
{
	public List<Button> buttons = new List<Button>();

	public Text infoText;

	public Text gameOverText;

	public List<Text> healthTexts = new List<Text>();

	public GameScene()
	{
		// Clearing empties the loop's object list, waits, time, keys and loaded scene, so each new
		// scene starts without the last one's objects; every GameObject made below adds itself to
		// the cleared list.
		PlayerLoop.Clear();

		// Both prefabs stay inactive, so FindObjectsOfType skips them: Frame never wakes or
		// updates them, and Draw never places them on the board, while Instantiate still gives
		// active copies.
		GameObject tilePrefab = Prefab("Tile");
		tilePrefab.AddComponent<SpriteRenderer>();
		tilePrefab.AddComponent<TileScript>();

		GameObject minionPrefab = Prefab("Minion");
		Set(minionPrefab.AddComponent<MinionControllerScript>(), "characterName", "Minion");
		// Resources.Load with this path returns this prefab.
		Resources.Register("Prefabs/Minion", minionPrefab);

		// The order of this list is the map's characters list: index 1 is the enemy, and 2 and 3
		// are the neutrals; GetPlayer finds the player by its "Player" tag.
		List<CharacterScript> characters = new List<CharacterScript>
		{
			Character<PlayerControllerScript>("Player", "Player", CharacterScript.Affiliation.Friendly, true),
			Character<EnemyControllerScript>("Enemy", "Enemy", CharacterScript.Affiliation.Enemy, true),
			Character<MinionControllerScript>("Neutral", "Untagged", CharacterScript.Affiliation.Neutral, false),
			Character<MinionControllerScript>("Neutral", "Untagged", CharacterScript.Affiliation.Neutral, false)
		};

		MapScript map = new GameObject("Map").AddComponent<MapScript>();
		Set(map, "tilePrefab", tilePrefab);
		Set(map, "characters", characters);

		CharacterManagerScript manager = new GameObject("CharacterManager").AddComponent<CharacterManagerScript>();
		Set(manager, "mapScript", map);

		// Each button fills the manager field named after its lowercased action plus "Button", so
		// "Move" goes into "moveButton"; the buttons list keeps this order for Draw.
		foreach(string action in new[] { "Move", "Attack", "Defend", "Dodge", "Infect" })
		{
			Button button = new GameObject(action).AddComponent<Button>();
			Set(manager, action.ToLower() + "Button", button);
			buttons.Add(button);
		}

		infoText = new GameObject("Info").AddComponent<Text>();
		Set(manager, "infoText", infoText);

		// Draw prints this text only while its object is active.
		gameOverText = new GameObject("GameOver").AddComponent<Text>();
		gameOverText.text = "GAME OVER";
		Set(manager, "gameOverText", gameOverText);

		GameObject soundPlayer = new GameObject("SoundPlayer");
		SoundPlayerScript sounds = soundPlayer.AddComponent<SoundPlayerScript>();
		Set(sounds, "audioSource", soundPlayer.AddComponent<AudioSource>());

		//Blank placeholder clips
		foreach(string clip in new[] { "moveSound", "attackSound", "valChangeSound" })
		{
			// Each clip is named after its field, so the audio source logs, for example, "Sound
			// played: moveSound".
			Set(sounds, clip, new AudioClip { name = clip });
		}
	}

	private static GameObject Prefab(string name)
	{
		GameObject prefab = new GameObject(name);
		prefab.SetActive(false);
		return prefab;
	}

	/// <summary>
	/// Makes a tagged character with its name, affiliation and targeter object set. Only characters
	/// with a health text get one, named like the character, so Draw labels it, e.g. "Player: ...".
	/// </summary>
	private T Character<T>(string name, string tag, CharacterScript.Affiliation affiliation, bool hasHealthText) where T : CharacterScript, new()
	{
		GameObject character = new GameObject(name);
		character.tag = tag;

		T script = character.AddComponent<T>();
		Set(script, "characterName", name);
		Set(script, "currentAffiliation", affiliation);
		Set(script, "targeter", new GameObject(name + " Targeter"));

		if(hasHealthText)
		{
			Text healthText = new GameObject(name).AddComponent<Text>();
			Set(script, "healthText", healthText);
			healthTexts.Add(healthText);
		}

		return script;
	}

	private static void Set(object script, string field, object value)
	{
		// GetField returns null for a name it cannot find, and the SetValue call then throws
		// NullReferenceException.
		script.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(script, value);
	}

	/// <summary>
	/// The board (each active character's initial where its transform stands, * on a highlighted
	/// tile), the buttons with the selected one in brackets, and the texts.
	/// </summary>
	public string Draw()
	{
		int width = MapScript.GetXTileCount();
		// One mark per tile, in the map's tile order, so tile (x, y) sits at index x + y * width;
		// a tile counts as highlighted whenever its colour is not white.
		char[] board = MapScript.GetTiles().Select(t => t.GetComponent<SpriteRenderer>().color == Color.white ? '.' : '*').ToArray();

		foreach(CharacterScript character in Object.FindObjectsOfType<CharacterScript>())
		{
			// A tile (x, y) stands at (x, -y), so x minus y times width gives its index: a
			// character at (3, -2) on a 10-wide map lands on 3 + 20 = 23.
			board[(int)character.transform.position.x - (int)character.transform.position.y * width] = character.GetCharacterName()[0];
		}

		StringBuilder screen = new StringBuilder();

		for(int y = 0;y < MapScript.GetYTileCount();y++)
		{
			// Row y is the slice of width marks starting at y * width, joined with spaces.
			screen.AppendLine(string.Join(" ", board.Skip(y * width).Take(width)));
		}

		screen.AppendLine();
		// Names that are not selected get a space on each side, so they line up with the bracketed
		// one.
		screen.AppendLine(string.Join(" ", buttons.Select(b => b == Button.selected ? "[" + b.gameObject.name + "]" : " " + b.gameObject.name + " ")));
		screen.AppendLine(infoText.text);

		foreach(Text healthText in healthTexts)
		{
			screen.AppendLine(healthText.gameObject.name + ": " + healthText.text);
		}

		if(gameOverText.gameObject.activeSelf)
		{
			screen.AppendLine(gameOverText.text);
		}

		screen.AppendLine();
		screen.AppendLine("Keys: 1-5 pick an action, arrows aim, Return confirms");

		return screen.ToString();
	}
}
