/*
 * Runs a turn-based grid game. At start it places each character from MapScript's shared list on a
 * random free tile, snaps its model and targeter onto the matching tile objects, and gives the
 * first character the Move action. Each frame, while the game is not over, the character at index
 * currentObjectTurn processes its action, the UI shows that character's state, its targeted tiles
 * are highlighted, and the turn passes on once its action becomes Wait. Every character is then
 * checked for death or infection; the outcome goes into the static CurrentState and the game over
 * scene loads after a delay. Tiles are indexed row-major as x + y * XTileCount.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class CharacterManagerScript : MonoBehaviour {

	public enum GameState
	{
		Playing,
		PlayerDied,
		MinionDied,
		InfectedEnemyWin,
		KilledEnemyWin
	}

	/// <summary>
	/// Static, so the outcome written by HandleGameOver stays set after LoadGameOver switches
	/// scenes.
	/// </summary>
	public static GameState CurrentState = GameState.Playing;

	[SerializeField]
	private MapScript mapScript;

	/// <summary>
	/// Index into MapScript.GetCharacters() of the character whose turn it is; HandleTurns wraps it
	/// back to 0 after the last one.
	/// </summary>
	[SerializeField]
	private int currentObjectTurn;

	[SerializeField]
	private Button moveButton;

	[SerializeField]
	private Button attackButton;

	[SerializeField]
	private Button defendButton;

	[SerializeField]
	private Button dodgeButton;

	[SerializeField]
	private Button infectButton;

	[SerializeField]
	private Text gameOverText;

	[SerializeField]
	private Text infoText;

	/// <summary>
	/// Latches true once HandleGameOver finds a dead or infected character; from then on neither
	/// turns nor game-over checks run.
	/// </summary>
	private bool isGameOver;

	// Use this for initialization
	void Start ()
	{
		isGameOver = false;

		// Each character is placed before StartGame because StartGame copies the current tile into
		// the target tile. Row-major example: on a map 10 tiles wide, tile (3,2) is index 3 + 2 *
		// 10 = 23.
		for(int i = 0;i < MapScript.GetCharacters().Count;i++)
		{
			RandomizeStartPoints(MapScript.GetCharacters()[i]);

			MapScript.GetCharacters()[i].StartGame();

			int currentLocation = (int)MapScript.GetCharacters()[i].GetCurrentLocation().x + (int)(MapScript.GetCharacters()[i].GetCurrentLocation().y * MapScript.GetXTileCount());

			MapScript.GetCharacters()[i].gameObject.transform.position = MapScript.GetTiles()[currentLocation].gameObject.transform.position;

			int targetLocation = (int)MapScript.GetCharacters()[i].GetTargetLocation().x + (int)(MapScript.GetCharacters()[i].GetTargetLocation().y * MapScript.GetXTileCount());

			MapScript.GetCharacters()[i].GetTargeterObject().transform.position = MapScript.GetTiles()[targetLocation].gameObject.transform.position;
		}

		// Needs at least one character. Only this one starts in Move; StartGame leaves every
		// character in Wait, and later characters get Move from StartTurn when their turn comes.
		MapScript.GetCharacters()[0].SetCurrentAction(CharacterScript.Action.Move);

		currentObjectTurn = 0;
	}
	
	// Update is called once per frame
	void Update ()
	{
		// HandleTurns runs before HandleGameOver, so a hit landing in this frame is checked in the
		// same frame.
		if (!isGameOver)
		{
			HandleTurns();

			gameOverText.gameObject.SetActive(false);
		}
		else
		{
			gameOverText.gameObject.SetActive(true);
		}

		//Checks if any of the players should die, until one has
		if (!isGameOver)
		{
			HandleGameOver();
		}
	}

	/// <summary>
	/// Redraws until no character in the list has the candidate as its current location. The check
	/// includes characters not yet placed and this character itself, each compared by whatever
	/// location it holds now. The integer Random.Range excludes its upper bound, so friendlies draw
	/// from the 3x3 corner (0..2, 0..2), enemies from 2 up to the last column and row, and neutrals
	/// from the whole map.
	/// </summary>
	private void RandomizeStartPoints(CharacterScript characterToRand)
	{
		bool findingStart = false;

		int xLoc = 0;
		int yLoc = 0;

		while(!findingStart)
		{

			if(characterToRand.GetCurrentAffiliation() == CharacterScript.Affiliation.Friendly)
			{
				//player and teammates
				xLoc = Random.Range(0,3);
				yLoc = Random.Range(0,3);

				if(xLoc < 0)
				{
					xLoc = 0;
				}
				if(yLoc < 0)
				{
					yLoc = 0;
				}
			}
			else if(characterToRand.GetCurrentAffiliation() == CharacterScript.Affiliation.Enemy)
			{
				//enemies
				xLoc = Random.Range(2,MapScript.GetXTileCount());
				yLoc = Random.Range(2,MapScript.GetYTileCount());

				if(xLoc >= MapScript.GetXTileCount())
				{
					xLoc = MapScript.GetXTileCount() - 1;
				}
				if(yLoc >= MapScript.GetYTileCount())
				{
					yLoc = MapScript.GetYTileCount() - 1;
				}
			}
			else
			{
				//neutrals who can be infected
				xLoc = Random.Range(0,MapScript.GetXTileCount());
				yLoc = Random.Range(0,MapScript.GetYTileCount());
			}

			for(int i = 0;i < MapScript.GetCharacters().Count;i++)
			{
				if(MapScript.GetCharacters()[i].GetCurrentLocation() == new Vector2(xLoc,yLoc))
				{
					findingStart = false;
					break;
				}
				else if(MapScript.GetCharacters()[i].GetCurrentLocation() != new Vector2(xLoc,yLoc))
				{
					findingStart = true;
				}
			}
		}

		Debug.Log("X: " + xLoc + " Y: " + yLoc);

		characterToRand.SetCurrentLocation(new Vector2(xLoc, yLoc));
	}

	/// <summary>
	/// Runs only while the turn index is inside the character list. The character's own
	/// HandleActions decides what happens; this method only mirrors the result onto the scene and
	/// the UI.
	/// </summary>
	private void HandleTurns()
	{
		//Is it turn of object from character manager
		if(currentObjectTurn < MapScript.GetCharacters().Count)
		{
			HandleButtons();

			HandleText();

			//Pass in actions
			MapScript.GetCharacters()[currentObjectTurn].HandleActions();

			//Moving characters
			int currentLocation = (int)MapScript.GetCharacters()[currentObjectTurn].GetCurrentLocation().x + (int)(MapScript.GetCharacters()[currentObjectTurn].GetCurrentLocation().y * MapScript.GetXTileCount());

			MapScript.GetCharacters()[currentObjectTurn].gameObject.transform.position = MapScript.GetTiles()[currentLocation].gameObject.transform.position;

			int targetLocation = (int)MapScript.GetCharacters()[currentObjectTurn].GetTargetLocation().x + (int)(MapScript.GetCharacters()[currentObjectTurn].GetTargetLocation().y * MapScript.GetXTileCount());

			MapScript.GetCharacters()[currentObjectTurn].GetTargeterObject().transform.position = MapScript.GetTiles()[targetLocation].gameObject.transform.position;

			//Highlight tiles
			List<int> data = new List<int>();

			// Each targeted Vector2 becomes a tile index. Every tile is then switched on or off,
			// so highlights from the previous frame or character are cleared.
			for(int i = 0;i < MapScript.GetCharacters()[currentObjectTurn].GetLocationsTargeted().Count;i++)
			{
				int targetedLocation = (int)MapScript.GetCharacters()[currentObjectTurn].GetLocationsTargeted()[i].x + (int)(MapScript.GetCharacters()[currentObjectTurn].GetLocationsTargeted()[i].y * MapScript.GetXTileCount());

				data.Add(targetedLocation);
			}

			for(int i = 0;i < MapScript.GetTiles().Count;i++)
			{
				if(data.Contains (i))
				{
					MapScript.GetTiles()[i].SetHighlighted(true);
				}
				else
				{
					MapScript.GetTiles()[i].SetHighlighted(false);
				}
			}

			//Next turn
			if(MapScript.GetCharacters()[currentObjectTurn].GetCurrentAction() == CharacterScript.Action.Wait)
			{
				currentObjectTurn++;

				if(currentObjectTurn >= MapScript.GetCharacters().Count)
				{
					currentObjectTurn = 0;
				}

				MapScript.GetCharacters()[currentObjectTurn].StartTurn();
			}
		}
	}

	/// <summary>
	/// Runs every frame and selects the button for the current action. Wait and PickAction select
	/// nothing, so the last selection stays.
	/// </summary>
	private void HandleButtons()
	{
		CharacterScript.Action currentAction = MapScript.GetCharacters()[currentObjectTurn].GetCurrentAction();

		if(currentAction == CharacterScript.Action.Move)
		{
			moveButton.Select();
		}
		else if(currentAction == CharacterScript.Action.Attack)
		{
			attackButton.Select();
		}
		else if(currentAction == CharacterScript.Action.Defend)
		{
			defendButton.Select();
		}
		else if(currentAction == CharacterScript.Action.Dodge)
		{
			dodgeButton.Select();
		}
		else if(currentAction == CharacterScript.Action.Infect)
		{
			infectButton.Select();
		}
		else if(currentAction == CharacterScript.Action.Wait)
		{
		
		}
	}

	/// <summary>
	/// Dodge points 0 to 3 map to the same chances TakeDamage rolls against; any other value leaves
	/// the chance text empty.
	/// </summary>
	private void HandleText()
	{
		string text = string.Empty;

		if(MapScript.GetCharacters()[currentObjectTurn].GetDodgePoints() == 0)
		{
			text = "0%";
		}
		if(MapScript.GetCharacters()[currentObjectTurn].GetDodgePoints() == 1)
		{
			text = "25%";
		}
		if(MapScript.GetCharacters()[currentObjectTurn].GetDodgePoints() == 2)
		{
			text = "33%";
		}
		if(MapScript.GetCharacters()[currentObjectTurn].GetDodgePoints() == 3)
		{
			text = "50%";
		}

		infoText.text = MapScript.GetCharacters()[currentObjectTurn].GetCharacterName() + " ap left: " + MapScript.GetCharacters()[currentObjectTurn].GetCurrentActionPoints().ToString() +
						"\r\n" + "Defend Points: " + MapScript.GetCharacters()[currentObjectTurn].GetDefendPoints().ToString() + "\r\n" + "Dodge Chance: " + text;
	}

	/// <summary>
	/// Runs every frame until the game is over; any character at 0 health or infected ends the game
	/// and starts the coroutine that loads the game over scene.
	/// </summary>
	private void HandleGameOver()
	{
		//Is Neutral Infected?
		for(int i = 0;i < MapScript.GetCharacters().Count;i++)
		{
			if(MapScript.GetCharacters()[i].GetCurrentHealth() <= 0)
			{
				isGameOver = true;

				if(MapScript.GetCharacters()[i].gameObject.tag == "Player")
				{
					CurrentState = GameState.PlayerDied;
				}
				else if(MapScript.GetCharacters()[i].gameObject.tag == "Enemy")
				{
					CurrentState = GameState.KilledEnemyWin;
				}
				else if(MapScript.GetCharacters()[i].GetIsInfected())
				{
					// The infected character is replaced in place by a Minion prefab loaded from
					// Resources, and the original is deactivated.
					GameObject minion = Instantiate(Resources.Load<GameObject>("Prefabs/Minion"));

					minion.transform.position = MapScript.GetCharacters()[i].transform.position;

					MapScript.GetCharacters()[i].gameObject.SetActive(false);

					CurrentState = GameState.InfectedEnemyWin;
				}

				StartCoroutine(LoadGameOver());
			}
			else if(MapScript.GetCharacters()[i].GetIsInfected())
			{
				isGameOver = true;

				GameObject minion = Instantiate(Resources.Load<GameObject>("Prefabs/Minion"));

				minion.transform.position = MapScript.GetCharacters()[i].gameObject.transform.position;

				MapScript.GetCharacters()[i].gameObject.SetActive(false);

				CurrentState = GameState.InfectedEnemyWin;

				StartCoroutine(LoadGameOver());
			}
		}
	}

	/// <summary>
	/// The 2.5 second wait keeps the final board visible before the scene changes.
	/// </summary>
	private IEnumerator LoadGameOver()
	{
		//Wait
		yield return new WaitForSeconds(2.5f);

		//GameOverScreen
		SceneManager.LoadScene("GameOverScreen");
	}
}
