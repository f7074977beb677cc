using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds the grid of tiles and the characters in turn order; the scripts reach both through its
/// static methods.
/// </summary>
public class MapScript : MonoBehaviour {

	private static MapScript instance;

	[SerializeField]
	private int xTileCount = 10;

	[SerializeField]
	private int yTileCount = 10;

	[SerializeField]
	private GameObject tilePrefab;

	[SerializeField]
	private List<CharacterScript> characters = new List<CharacterScript>();

	private List<TileScript> tiles = new List<TileScript>();

	// Builds the grid row by row, so tile (x, y) has index x + y * width and stands at (x, -y).
	void Awake ()
	{
		instance = this;

		for(int y = 0;y < yTileCount;y++)
		{
			for(int x = 0;x < xTileCount;x++)
			{
				GameObject tile = Instantiate(tilePrefab);

				tile.transform.position = new Vector3(x, -y, 0);

				tiles.Add(tile.GetComponent<TileScript>());
			}
		}
	}

	public static List<CharacterScript> GetCharacters()
	{
		return instance.characters;
	}

	public static List<TileScript> GetTiles()
	{
		return instance.tiles;
	}

	public static int GetXTileCount()
	{
		return instance.xTileCount;
	}

	public static int GetYTileCount()
	{
		return instance.yTileCount;
	}

	public static CharacterScript GetPlayer()
	{
		for(int i = 0;i < instance.characters.Count;i++)
		{
			if(instance.characters[i].gameObject.tag == "Player")
			{
				return instance.characters[i];
			}
		}

		return null;
	}
}
