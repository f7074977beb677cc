/*
 * Drives the scene built in example/ through frames of the player loop. Each test gets a new
 * GameScene from a field initializer, runs one zero-second frame so every script wakes and starts,
 * and keeps the player and enemy. Keys are pressed one per frame, and time moves on with frames of
 * a set length. Where a random draw matters, a seed is searched for that gives the needed first
 * draw, and then it is set again.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Action = CharacterScript.Action;
using GameState = CharacterManagerScript.GameState;

// Each test plays the scene that example/ builds, through frames of the stand-in's player loop.
public class GameTests
{
	/// <summary>
	/// The initializer runs before the constructor, so the scene exists before the first frame.
	/// </summary>
	private GameScene scene = new GameScene();

	private CharacterScript player;

	private CharacterScript enemy;

	public GameTests()
	{
		// Zero seconds wakes and starts every script while Time.time stays at 0.
		PlayerLoop.Frame(0);

		player = MapScript.GetPlayer();
		// Index 1 is the enemy, by GameScene's list order.
		enemy = MapScript.GetCharacters()[1];
	}

	//Each key is held for one frame
	private static void Press(params KeyCode[] keys)
	{
		// Frame clears the keys at its end, so each key is seen by exactly one frame's updates,
		// and no two keys are ever down in the same frame.
		foreach(KeyCode key in keys)
		{
			Input.SetKeyDown(key);
			PlayerLoop.Frame(0);
		}
	}

	private static void Frames(int count, float seconds)
	{
		for(int i = 0;i < count;i++)
		{
			PlayerLoop.Frame(seconds);
		}
	}

	//The rest of the round after the player's turn: the enemy's four paced steps, then each neutral
	private static void PlayRound()
	{
		Frames(12, 2.5f);
	}

	private static void Place(CharacterScript character, int x, int y)
	{
		character.SetCurrentLocation(new Vector2(x, y));
		character.StartGame();
	}

	//Neutrals go to the bottom corners, out of the way
	private void Layout(int playerX, int playerY, int enemyX, int enemyY)
	{
		Place(player, playerX, playerY);
		Place(enemy, enemyX, enemyY);
		Place(MapScript.GetCharacters()[2], 9, 9);
		Place(MapScript.GetCharacters()[3], 0, 9);

		// Each laid-out test begins with the player aiming a move.
		player.SetCurrentAction(Action.Move);
	}

	[Fact]
	public void StartPlacesEachCharacterByAffiliationOnAFreeTile()
	{
		Vector2 playerAt = player.GetCurrentLocation();
		Vector2 enemyAt = enemy.GetCurrentLocation();

		Assert.True(playerAt.x < 3 && playerAt.y < 3);
		Assert.True(enemyAt.x >= 2 && enemyAt.y >= 2);
		Assert.Equal(4, MapScript.GetCharacters().Select(c => c.GetCurrentLocation()).Distinct().Count());

		foreach(CharacterScript character in MapScript.GetCharacters())
		{
			// Tile (x, y) stands at (x, -y).
			Vector3 tile = new Vector3(character.GetCurrentLocation().x, -character.GetCurrentLocation().y, 0);
			Assert.Equal(tile, character.transform.position);
			Assert.Equal(tile, character.GetTargeterObject().transform.position);
		}

		Assert.Equal(Action.Move, player.GetCurrentAction());
	}

	[Fact]
	public void TurnsPassInListOrderAndWrapToThePlayer()
	{
		Layout(1, 1, 5, 4);

		Press(KeyCode.RightArrow, KeyCode.Return, KeyCode.Return);

		Assert.Equal(Action.Move, enemy.GetCurrentAction());

		PlayerLoop.Frame(0);

		// On a 10-wide map, index 5 + 2 * 10 = 25 is tile (5, 2).
		Assert.Equal(Color.yellow, MapScript.GetTiles()[5 + 2 * MapScript.GetXTileCount()].GetComponent<SpriteRenderer>().color);

		PlayRound();

		Assert.Equal(Action.Move, player.GetCurrentAction());
		Assert.Equal(3, player.GetCurrentActionPoints());
		Assert.DoesNotContain('*', scene.Draw());
	}

	[Fact]
	public void ButtonsAndInfoTextFollowTheCurrentAction()
	{
		Assert.Same(scene.buttons[0], UnityEngine.UI.Button.selected);
		Assert.Equal("Player ap left: 3\r\nDefend Points: 0\r\nDodge Chance: 0%", scene.infoText.text);

		Press(KeyCode.Alpha2);
		PlayerLoop.Frame(0);

		Assert.Same(scene.buttons[1], UnityEngine.UI.Button.selected);
	}

	[Theory]
	[InlineData(0, "50%", 10)]
	[InlineData(1, "33%", 10)]
	[InlineData(2, "25%", 5)]
	public void DodgeChargesThePointsLeftAndDodgesByItsChance(int tilesMoved, string chance, int healthAfterRollOf30)
	{
		Layout(1, 1, 5, 5);

		// The player confirms a move of tilesMoved tiles, then picks Dodge with 4 and confirms it.
		Press(Enumerable.Repeat(KeyCode.RightArrow, tilesMoved).Append(KeyCode.Return).ToArray());
		Press(KeyCode.Alpha4, KeyCode.Return);
		PlayerLoop.Frame(0);

		Assert.EndsWith("Dodge Chance: " + chance, scene.infoText.text);
		Assert.Same(scene.buttons[4], UnityEngine.UI.Button.selected);

		int seed = 0;

		// Seeds 1, 2, ... are tried until the first Range(0, 100) draw is 30. By the inline data,
		// that roll leaves health at 10 with a 50% or 33% chance and drops it to 5 with 25%.
		do
		{
			UnityEngine.Random.InitState(++seed);
		}
		while(UnityEngine.Random.Range(0, 100) != 30);

		// Setting the found seed again makes TakeDamage's first draw that 30.
		UnityEngine.Random.InitState(seed);
		player.TakeDamage(5);

		Assert.Equal(healthAfterRollOf30, player.GetCurrentHealth());
	}

	[Fact]
	public void PlayerMovesAndAttacksWithDamageFallingPerTile()
	{
		Layout(1, 1, 4, 1);

		Press(KeyCode.RightArrow, KeyCode.Return);

		Assert.Equal(new Vector2(2, 1), player.GetCurrentLocation());
		Assert.Equal(Action.Attack, player.GetCurrentAction());

		// The attack path has two tiles, (3, 1) and (4, 1), so the player's damage is cut by 1.
		Press(KeyCode.RightArrow, KeyCode.RightArrow, KeyCode.Return);

		Assert.Equal(6, enemy.GetCurrentHealth());
		Assert.Equal(Action.Move, enemy.GetCurrentAction());
	}

	[Fact]
	public void PlayerMoveStaysOnTheMapAndOffCharactersButAttackPassesThem()
	{
		Layout(0, 0, 1, 0);

		// From (0, 0), up and left leave the map and right meets the enemy, so none of these keys
		// adds a tile or spends a point.
		Press(KeyCode.UpArrow, KeyCode.LeftArrow, KeyCode.RightArrow);

		Assert.Empty(player.GetLocationsTargeted());
		Assert.Equal(3, player.GetCurrentActionPoints());

		// Down spends a point on tile (0, 1). Picking Attack then calls SetActionPointsToLast,
		// which gives that point back.
		Press(KeyCode.DownArrow, KeyCode.Alpha2);

		Assert.Equal(3, player.GetCurrentActionPoints());

		// Attack paths pass other characters, and one tile means the full damage.
		Press(KeyCode.RightArrow, KeyCode.Return);

		Assert.Equal(5, enemy.GetCurrentHealth());
	}

	[Fact]
	public void EnemyStepsBesideThePlayerEvery2Point5SecondsAndHitsThroughItsDefence()
	{
		Layout(1, 1, 3, 1);

		Press(KeyCode.Alpha3, KeyCode.Return, KeyCode.Return);

		// Two frames take Time.time to 2.5 s with the enemy unmoved; the third takes it to 3.75 s.
		Frames(2, 1.25f);

		Assert.Equal(new Vector2(3, 1), enemy.GetCurrentLocation());

		PlayerLoop.Frame(1.25f);

		Assert.Equal(new Vector2(2, 1), enemy.GetCurrentLocation());

		Frames(3, 2.5f);

		Assert.Equal(8, player.GetCurrentHealth());
		Assert.Equal("HP 8", scene.healthTexts[0].text);

		PlayRound();

		Assert.Equal(1, enemy.GetDodgePoints());
	}

	[Fact]
	public void EnemyAttackWithNoPointsLeftDoesNoDamage()
	{
		Layout(1, 1, 3, 1);

		Press(KeyCode.Return, KeyCode.Return);
		PlayRound();

		Assert.Equal(5, player.GetCurrentHealth());

		// Three downs move the player from (1, 1) to (1, 4) and use all three points before both
		// Returns.
		Press(KeyCode.DownArrow, KeyCode.DownArrow, KeyCode.DownArrow, KeyCode.Return, KeyCode.Return);
		PlayRound();

		Assert.Equal(new Vector2(2, 4), enemy.GetCurrentLocation());
		Assert.Equal(5, player.GetCurrentHealth());
	}

	[Fact]
	public void NeutralStepsOnceOntoAFreeTile()
	{
		Layout(1, 1, 5, 5);
		// With (8, 9) taken, (9, 8) is the only free tile beside the neutral at (9, 9).
		Place(MapScript.GetCharacters()[3], 8, 9);

		Press(KeyCode.Return, KeyCode.Return);
		PlayRound();

		Assert.Equal(new Vector2(9, 8), MapScript.GetCharacters()[2].GetCurrentLocation());
		Assert.Equal(Action.Wait, MapScript.GetCharacters()[2].GetCurrentAction());
	}

	[Fact]
	public void NeutralStaysWhenBoxedInAndPaysNothingForATakenTile()
	{
		Layout(1, 1, 9, 8);
		Place(MapScript.GetCharacters()[3], 8, 9);

		CharacterScript neutral = MapScript.GetCharacters()[2];
		neutral.StartTurn();

		// Both neighbours on the map are taken, so the one-second wait checks that HandleActions
		// still returns.
		Assert.True(Task.Run(neutral.HandleActions).Wait(1000));
		Assert.Equal(new Vector2(9, 9), neutral.GetCurrentLocation());
		Assert.Equal(3, neutral.GetCurrentActionPoints());

		// Moving the enemy frees (9, 8).
		Place(enemy, 5, 5);
		neutral.StartTurn();

		//The first pick is the taken tile on the left
		int seed = 0;

		do
		{
			UnityEngine.Random.InitState(++seed);
		}
		while(UnityEngine.Random.Range(1, 5) != 4);

		// The neutral's first Range(1, 5) draw repeats that 4.
		UnityEngine.Random.InitState(seed);
		neutral.HandleActions();

		Assert.Equal(new Vector2(9, 8), neutral.GetCurrentLocation());
		// Only the step onto (9, 8) cost a point.
		Assert.Equal(2, neutral.GetCurrentActionPoints());
	}

	[Theory]
	[InlineData(0, GameState.PlayerDied)]
	[InlineData(1, GameState.KilledEnemyWin)]
	public void DeathEndsTheGameAndLoadsTheGameOverScreen(int character, GameState outcome)
	{
		MapScript.GetCharacters()[character].TakeDamage(MapScript.GetCharacters()[character].GetMaxHealth());

		Frames(2, 0);

		Assert.Equal(outcome, CharacterManagerScript.CurrentState);
		Assert.Contains("GAME OVER", scene.Draw());

		// At 2.4 s after the death, no scene has loaded; the next 0.1 s reaches 2.5 s and the
		// scene loads.
		PlayerLoop.Frame(2.4f);

		Assert.Null(SceneManager.loadedScene);

		PlayerLoop.Frame(0.1f);

		Assert.Equal("GameOverScreen", SceneManager.loadedScene);
	}

	[Fact]
	public void InfectedCharacterIsHiddenAndAMinionTakesItsPlace()
	{
		Layout(1, 1, 2, 1);

		Press(KeyCode.Alpha5, KeyCode.RightArrow, KeyCode.Return);

		Assert.False(enemy.gameObject.activeSelf);
		Assert.Equal(GameState.InfectedEnemyWin, CharacterManagerScript.CurrentState);
		Frames(2, 1);

		// The inactive minion prefab is not found, so only the spawned copy counts.
		Assert.Single(UnityEngine.Object.FindObjectsOfType<MinionControllerScript>(), m => m.GetCharacterName() == "Minion" && m.transform.position == enemy.transform.position);
		Assert.Contains("GAME OVER", scene.Draw());

		PlayerLoop.Frame(0.5f);

		Assert.Equal("GameOverScreen", SceneManager.loadedScene);
	}

	[Fact]
	public void MovesAttacksAndChargesPlaySounds()
	{
		StringWriter log = new StringWriter();
		// Debug.Log writes to standard error, so the sound logs land in this writer.
		Console.SetError(log);

		Layout(1, 1, 3, 1);

		Press(KeyCode.RightArrow, KeyCode.Return, KeyCode.Alpha3, KeyCode.Return, KeyCode.Return);
		Frames(4, 2.5f);

		Assert.Contains("Sound played: moveSound", log.ToString());
		Assert.Contains("Sound played: valChangeSound", log.ToString());
		Assert.Contains("Sound played: attackSound", log.ToString());
	}
}
