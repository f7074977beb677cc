using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Unity's part in running the game: builds the scene, runs the player loop in real time at about
/// 20 frames a second, hands the terminal's keys to Input one a frame and redraws the board when it
/// changes. Ends once the game over scene is loaded.
/// </summary>
public static class Program
{
	private static Dictionary<ConsoleKey, KeyCode> keys = new Dictionary<ConsoleKey, KeyCode>
	{
		{ ConsoleKey.D1, KeyCode.Alpha1 },
		{ ConsoleKey.D2, KeyCode.Alpha2 },
		{ ConsoleKey.D3, KeyCode.Alpha3 },
		{ ConsoleKey.D4, KeyCode.Alpha4 },
		{ ConsoleKey.D5, KeyCode.Alpha5 },
		{ ConsoleKey.UpArrow, KeyCode.UpArrow },
		{ ConsoleKey.DownArrow, KeyCode.DownArrow },
		{ ConsoleKey.LeftArrow, KeyCode.LeftArrow },
		{ ConsoleKey.RightArrow, KeyCode.RightArrow },
		{ ConsoleKey.Enter, KeyCode.Return }
	};

	public static void Main()
	{
		GameScene scene = new GameScene();
		Stopwatch clock = Stopwatch.StartNew();
		string shown = null;

		while(SceneManager.loadedScene != "GameOverScreen")
		{
			if(Console.KeyAvailable && keys.TryGetValue(Console.ReadKey(true).Key, out KeyCode key))
			{
				Input.SetKeyDown(key);
			}

			PlayerLoop.Frame((float)clock.Elapsed.TotalSeconds);
			clock.Restart();

			string screen = scene.Draw();

			if(screen != shown)
			{
				Console.Clear();
				Console.Write(screen);
				shown = screen;
			}

			Thread.Sleep(50);
		}

		Console.WriteLine("Game over: " + CharacterManagerScript.CurrentState);
	}
}
