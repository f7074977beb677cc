/*
 * Minion character that grows from Baby to Adult. A baby only moves; an adult cycles Move, Attack,
 * Defend. Its whole move finishes inside one HandleActions call: it steps one tile in a random
 * direction, rejects tiles that are off the map or occupied and tries other directions, then
 * commits the position, advances the action and counts down turnsLeftToMature. The attack, defend
 * and infect overrides are empty here.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MinionControllerScript : CharacterScript {

	public enum AgeType
	{
		Baby,
		Adult
	}

	//Minion Controller Tweaks
	public AgeType currentAge;

	/// <summary>
	/// turnsLeftToMature starts here and drops by one on each MovePlayer call.
	/// </summary>
	public const int turnsToMature = 5;
	public int turnsLeftToMature = turnsToMature;

	#region MinionController

	/// <summary>
	/// Unlike the base version, Defend ends an adult's cycle at Wait; babies alternate between Wait
	/// and Move.
	/// </summary>
	public override void NextAction()
	{
		if(currentAge == AgeType.Baby)
		{
			if(currentAction == Action.Wait)
			{
				currentAction = Action.Move;
			}
			else if(currentAction == Action.Move)
			{
				currentAction = Action.Wait;
			}
		}
		else if(currentAge == AgeType.Adult)
		{
			if(currentAction == Action.Wait)
			{
				currentAction = Action.Move;
			}
			else if(currentAction == Action.Move)
			{
				currentAction = Action.Attack;
			}
			else if(currentAction == Action.Attack)
			{
				currentAction = Action.Defend;
			}
			else if(currentAction == Action.Defend)
			{
				currentAction = Action.Wait;
			}
			else if(currentAction == Action.Dodge)
			{
				currentAction = Action.Infect;
			}
		}
	}

	/// <summary>
	/// A baby does nothing in any action except Move.
	/// </summary>
	public override void HandleActions()
	{
		if(currentAge == AgeType.Baby)
		{
			if(currentAction == Action.Move)
			{
				MovePlayer();
			}
			else if(currentAction == Action.Wait)
			{
				
			}
		}
		else if(currentAge == AgeType.Adult)
		{
			if(currentAction == Action.Move)
			{
				MovePlayer();
			}
			else if(currentAction == Action.Attack)
			{
				Attack();
			}
			else if(currentAction == Action.Defend)
			{
				Defend();
			}
			else if(currentAction == Action.Wait)
			{

			}
		}
	}

	protected override void Infect()
	{

	}

	protected override void InfectTargeter()
	{

	}

	protected override void Defend()
	{

	}

	protected override void ChargeDefencePoints()
	{

	}

	protected override void Attack()
	{

	}

	protected override void AttackTargeter()
	{

	}
		

	/// <summary>
	/// The order matters. The target is chosen, the move is committed, and NextAction then turns
	/// Move into Wait for a baby or Attack for an adult. The manager sees the new action in the
	/// same frame, and the cleared target list leaves no tiles highlighted.
	/// </summary>
	protected override void MovePlayer()
	{
		//Pick Square
		FindMovementTargetSquare();

		//Action Queue
		currentXLoc = targetXLoc;
		currentYLoc = targetYLoc;

		//Next Action
		NextAction();

		lastActionPoints = currentActionPoints;

		//Targeter clearing
		locationsTargeted.Clear();

		turnsLeftToMature--;
	}

	protected override void FindMovementTargetSquare()
	{
		//Moving to selected location with action points
		float numberPicked = Random.Range(1,5);

		bool locationOk = false;

		// Records each direction that failed; repeats of the same direction do not grow the set.
		HashSet<float> directionsRefused = new HashSet<float>();

		// The step starts from the target tile, which StartTurn sets to the current tile.
		int tempTargetXLoc = targetXLoc;
		int tempTargetYLoc = targetYLoc;

		while(!locationOk)
		{
			//1 up
			if(numberPicked == 1)
			{
				tempTargetYLoc--;
				// Each attempt spends one action point, and the point is refunded when the step is
				// rejected. Example: at (0,3), picking 4 moves x to -1, which is clamped back to 0
				// with the point returned, and another direction is drawn.
				currentActionPoints--;
			}
			//2 right
			else if(numberPicked == 2)
			{
				tempTargetXLoc++;
				currentActionPoints--;
			}
			//3 down
			else if(numberPicked == 3)
			{
				tempTargetYLoc++;
				currentActionPoints--;
			}
			//4 left
			else if(numberPicked == 4)
			{
				tempTargetXLoc--;
				currentActionPoints--;
			}

			//Checks if off bounds
			if(tempTargetXLoc < 0)
			{
				tempTargetXLoc = 0;
				currentActionPoints++;
			}
			else if(tempTargetXLoc >= MapScript.GetXTileCount())
			{
				tempTargetXLoc = MapScript.GetXTileCount() - 1;
				currentActionPoints++;
			}
			else if(tempTargetYLoc < 0)
			{
				tempTargetYLoc = 0;
				currentActionPoints++;
			}
			else if(tempTargetYLoc >= MapScript.GetYTileCount())
			{
				tempTargetYLoc = MapScript.GetYTileCount() - 1;
				currentActionPoints++;
			}
			else
			{
				//Targeting Data
				locationsTargeted.Add(new Vector2(tempTargetXLoc,tempTargetYLoc));

				//Check busy Tile
				bool anyoneOnTile = false;

				for(int i = 0;i < MapScript.GetCharacters().Count;i++)
				{
					// The tile counts as busy if any other character's current location is in the
					// targeted list.
					if(locationsTargeted.Contains(MapScript.GetCharacters()[i].GetCurrentLocation()) && MapScript.GetCharacters()[i] != this)
					{
						anyoneOnTile = true;
					}
				}

				//if no one is on tile, then move loop
				if(anyoneOnTile == false)
				{	
					locationOk = true;
				}
				else
				{
					currentActionPoints++;
				}

			}

			if(!locationOk)
			{
				locationsTargeted.Clear();

				// Resets to the starting tile so the next attempt is a single step from the
				// origin.
				tempTargetXLoc = targetXLoc;
				tempTargetYLoc = targetYLoc;

				//With every direction refused, it stays on its tile
				directionsRefused.Add(numberPicked);
				locationOk = directionsRefused.Count == 4;

				numberPicked = Random.Range(1,5);
			}
		}

		targetXLoc = tempTargetXLoc;
		targetYLoc = tempTargetYLoc;
	}

	#endregion
}
