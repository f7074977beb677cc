using UnityEngine;

/// <summary>
/// The player: on its turn keys 1 to 5 pick an action, the arrow keys aim it and Return confirms
/// it.
/// </summary>
public class PlayerControllerScript : CharacterScript {

	private KeyCode[] actionKeys = { KeyCode.Alpha1, KeyCode.Alpha2, KeyCode.Alpha3, KeyCode.Alpha4, KeyCode.Alpha5 };

	private Action[] keyActions = { Action.Move, Action.Attack, Action.Defend, Action.Dodge, Action.Infect };

	//Up is y - 1, as rows count down the map
	private KeyCode[] aimKeys = { KeyCode.UpArrow, KeyCode.DownArrow, KeyCode.LeftArrow, KeyCode.RightArrow };

	private Vector2[] aimDirections = { new Vector2(0, -1), new Vector2(0, 1), new Vector2(-1, 0), new Vector2(1, 0) };

	// Update is called once per frame
	protected override void Update ()
	{
		SetHealthText();
	}

	public override void HandleActions()
	{
		for(int i = 0;i < actionKeys.Length;i++)
		{
			if(Input.GetKeyDown(actionKeys[i]))
			{
				//Gives back what the unfinished action spent
				SetActionPointsToLast();

				ClearTargets();

				SetCurrentAction(keyActions[i]);
			}
		}

		for(int i = 0;i < aimKeys.Length;i++)
		{
			// Infect only points at a neighbour, so it costs no points.
			if(Input.GetKeyDown(aimKeys[i]) && (currentActionPoints > 0 || currentAction == Action.Infect))
			{
				directionFacing = aimDirections[i];

				if(currentAction == Action.Move)
				{
					FindMovementTargetSquare();
				}
				else if(currentAction == Action.Attack)
				{
					AttackTargeter();
				}
				else if(currentAction == Action.Infect)
				{
					InfectTargeter();
				}
			}
		}

		//Confirm
		if(Input.GetKeyDown(KeyCode.Return))
		{
			base.HandleActions();

			if(currentAction == Action.Dodge)
			{
				Dodge();
			}
			else if(currentAction == Action.Infect)
			{
				Infect();
			}

			lastActionPoints = currentActionPoints;

			ClearTargets();

			NextAction();
		}
	}

	private void ClearTargets()
	{
		locationsTargeted.Clear();

		targetXLoc = currentXLoc;
		targetYLoc = currentYLoc;
	}

	private bool IsOnMap(int x, int y)
	{
		return x >= 0 && y >= 0 && x < MapScript.GetXTileCount() && y < MapScript.GetYTileCount();
	}

	//Another character on the target tile, or null
	private CharacterScript GetTargetedCharacter()
	{
		for(int i = 0;i < MapScript.GetCharacters().Count;i++)
		{
			if(MapScript.GetCharacters()[i] != this && MapScript.GetCharacters()[i].GetCurrentLocation() == GetTargetLocation())
			{
				return MapScript.GetCharacters()[i];
			}
		}

		return null;
	}

	/// <summary>
	/// Extends the aimed path one tile the way the player faces, for one action point; the tile must
	/// be on the map and, for a move, free of other characters.
	/// </summary>
	private void ExtendPath(bool charactersBlock)
	{
		int lastXLoc = targetXLoc;
		int lastYLoc = targetYLoc;

		targetXLoc += (int)directionFacing.x;
		targetYLoc += (int)directionFacing.y;

		if(!IsOnMap(targetXLoc, targetYLoc) || (charactersBlock && GetTargetedCharacter() != null))
		{
			targetXLoc = lastXLoc;
			targetYLoc = lastYLoc;
		}
		else
		{
			locationsTargeted.Add(GetTargetLocation());

			currentActionPoints--;
		}
	}

	protected override void FindMovementTargetSquare()
	{
		ExtendPath(true);
	}

	protected override void MovePlayer()
	{
		if(targetXLoc != currentXLoc || targetYLoc != currentYLoc)
		{
			currentXLoc = targetXLoc;
			currentYLoc = targetYLoc;

			SoundPlayerScript.PlayMoveSound();
		}
	}

	protected override void AttackTargeter()
	{
		ExtendPath(false);
	}

	protected override void Attack()
	{
		CharacterScript target = GetTargetedCharacter();

		if(target != null)
		{
			// Damage drops by 1 for every tile beyond the first, as for the enemy.
			target.TakeDamage(damage - (locationsTargeted.Count - 1));

			SoundPlayerScript.PlayAttackSound();
		}
	}

	protected override void Defend()
	{
		ChargeDefencePoints();
	}

	protected override void ChargeDefencePoints()
	{
		currentDefendPoints = currentActionPoints;
		currentActionPoints = 0; //ALL action points
		SoundPlayerScript.PlayValChangeSound();
	}

	protected override void Dodge()
	{
		ChargeDodgePoints();
	}

	protected override void ChargeDodgePoints()
	{
		currentDodgePoints = currentActionPoints;
		currentActionPoints = 0; //ALL action points
		SoundPlayerScript.PlayValChangeSound();
	}

	protected override void InfectTargeter()
	{
		int xLoc = currentXLoc + (int)directionFacing.x;
		int yLoc = currentYLoc + (int)directionFacing.y;

		if(IsOnMap(xLoc, yLoc))
		{
			targetXLoc = xLoc;
			targetYLoc = yLoc;
		}
	}

	protected override void Infect()
	{
		CharacterScript target = GetTargetedCharacter();

		if(target != null)
		{
			target.SetIsInfected();
		}
	}
}
