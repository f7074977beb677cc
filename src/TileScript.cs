using UnityEngine;

/// <summary>
/// One tile of the grid; its sprite's colour shows whether a character targets it.
/// </summary>
public class TileScript : MonoBehaviour {

	[SerializeField]
	private Color highlightColour = Color.yellow;

	public void SetHighlighted(bool isHighlighted)
	{
		if(isHighlighted)
		{
			GetComponent<SpriteRenderer>().color = highlightColour;
		}
		else
		{
			GetComponent<SpriteRenderer>().color = Color.white;
		}
	}
}
