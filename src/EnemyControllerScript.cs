using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Enemy AI: every action is paced by a 2.5 second coroutine, and it only ever aims to move next to
/// and attack the player.
/// </summary>
public class EnemyControllerScript : CharacterScript {

	private List<CharacterScript> friendlyTargets = new List<CharacterScript>();

	[SerializeField]
	public Action[] priorityAction = new Action[4];

	[SerializeField]
	public Action actionToTake = Action.Wait;

	//For Static Enemy Behavior
	private int tempDamage;

	private bool inCorutine;

	// Update is called once per frame
	protected override void Update ()
	{
		SetHealthText();

		HandlePriority();
	}

	private void ActionPicker()
	{
		//attack
		actionToTake = Action.Attack;
	}

	/// <summary>
	/// Lower index means higher priority; a missing action returns 0 as if it were the top
	/// priority.
	/// </summary>
	private int GetPriorityActionIndexValue(Action act)
	{
		for(int i = 0;i < priorityAction.Length;i++)
		{
			if(priorityAction[i] == act)
			{
				return i;
			}
		}

		Debug.Log("INDEX VALUE NOT FOUND");

		return 0;
	}

	//Changes priorityAction list depending on HealthAmount
	private void HandlePriority()
	{
		//if health above 25%
		if(GetHealthPercentage() > critalhealthPercent)
		{
			priorityAction[0] = Action.Dodge;
			priorityAction[1] = Action.Move;
			priorityAction[2] = Action.Defend;
			priorityAction[3] = Action.Attack;
		}
		else if(GetHealthPercentage() > weakhealthPercent)
		{
			priorityAction[0] = Action.Move;
			priorityAction[1] = Action.Defend;
			priorityAction[2] = Action.Attack;
			priorityAction[3] = Action.Dodge;
		}
		else
		{
			priorityAction[0] = Action.Attack;
			priorityAction[1] = Action.Move;
			priorityAction[2] = Action.Defend;
			priorityAction[3] = Action.Dodge;
		}
	}

	//CoRoutine
	private IEnumerator GoToNextActionAndWait(Action actionWaitingOn)
	{
		// Set for the length of the wait so the per-frame HandleActions does not start the same
		// action again.
		inCorutine = true;

		//Wait
		yield return new WaitForSeconds(2.5f);

		//Clear targetingZone
		locationsTargeted.Clear();

		//Action Queue
		if(actionWaitingOn == Action.Move)
		{
			// Movement and damage take effect only after the wait, so the highlighted tiles show
			// what is coming first.
			currentXLoc = targetXLoc;
			currentYLoc = targetYLoc;
		}
		else if(actionWaitingOn == Action.Attack)
		{
			targetXLoc = currentXLoc;
			targetYLoc = currentYLoc;

			//Damage player
			MapScript.GetPlayer().TakeDamage(tempDamage);
		}
		else if(actionWaitingOn == Action.Defend)
		{

		}
		else if(actionWaitingOn == Action.Dodge)
		{

		}
		else if(actionWaitingOn == Action.Wait)
		{

		}

		//Next Action
		NextAction();

		//Move onto next player character in list
		inCorutine = false;
	}

	#region EnemyBehavior

	public override void StartTurn()
	{
		ResetActionPoints();

		//Action Picker
		ActionPicker();

		//Starts each turn with move
		currentAction = Action.Move;

		currentDefendPoints = 0;
		currentDodgePoints = 0;

		targetXLoc = currentXLoc;
		targetYLoc = currentYLoc;
	}

	//Different own handle actions
	public override void HandleActions()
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
		else if(currentAction == Action.Dodge)
		{
			Dodge();
		}
		else if(currentAction == Action.Wait)
		{

		}
	}

	//Like a queue
	public override void NextAction()
	{
		// Ends the turn through Defend and Dodge before Wait, so the manager moves on only after
		// all four steps.
		lastActionPoints = currentActionPoints;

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
			currentAction = Action.Dodge;
		}
		else if(currentAction == Action.Dodge)
		{
			currentAction = Action.Wait;
		}
	}

	protected override void Infect()
	{

	}

	protected override void InfectTargeter()
	{

	}

	#region DefensiveBehaviors
	protected override void Dodge()
	{
		if(!inCorutine)
		{
			ChargeDodgePoints();

			StartCoroutine(GoToNextActionAndWait(Action.Dodge));

			lastActionPoints = currentActionPoints;
		}
	}

	protected override void ChargeDodgePoints()
	{
		//If Int of Dodge is less than that of defend, so is more important
		if(GetPriorityActionIndexValue(Action.Dodge) < GetPriorityActionIndexValue(Action.Defend))
		{
			// Only one of dodge or defend gets charged, whichever ranks higher, and it spends
			// every point left.
			currentDodgePoints = currentActionPoints;
			currentActionPoints = 0; //ALL action points
			SoundPlayerScript.PlayValChangeSound();
		}
	}

	protected override void Defend()
	{
		if(!inCorutine)
		{
			ChargeDefencePoints();

			StartCoroutine(GoToNextActionAndWait(Action.Defend));

			lastActionPoints = currentActionPoints;
		}
	}

	protected override void ChargeDefencePoints()
	{
		//If Int of Defend is less than that of dodge, so is more important
		if(GetPriorityActionIndexValue(Action.Defend) < GetPriorityActionIndexValue(Action.Dodge))
		{
			currentDefendPoints = currentActionPoints;
			currentActionPoints = 0; //ALL action points
			SoundPlayerScript.PlayValChangeSound();
		}
	}

	#endregion

	#region OffensiveBehaviors
	protected override void Attack()
	{
		if(!inCorutine)
		{
			//Targeting
			tempDamage = 0;
			if(currentActionPoints > 0)
			{
				AttackTargeter();
			}

			lastActionPoints = currentActionPoints;
			StartCoroutine(GoToNextActionAndWait(Action.Attack));

		}

	}

	protected override void AttackTargeter()
	{
		int playerXLoc = (int)MapScript.GetPlayer().GetCurrentLocation().x;
		int playerYLoc = (int)MapScript.GetPlayer().GetCurrentLocation().y;

		if(actionToTake == Action.Attack)
		{
			//for same Y, player to the left, and within reach
			if(playerYLoc == currentYLoc && currentXLoc > playerXLoc && Mathf.Abs(playerXLoc - currentXLoc) <= currentActionPoints)
			{
				//loops xtarget to currentX
				for(int i = 0; i + playerXLoc <= currentXLoc;i++)
				{
					locationsTargeted.Add(new Vector2(playerXLoc + i,currentYLoc));
				}

				//if in range of atack points
				if(Mathf.Abs(currentXLoc - playerXLoc) <= currentActionPoints && currentActionPoints > 0)
				{
					// Damage drops by 1 for every tile beyond the first; with damage 5 and the
					// player 3 tiles away, that is 3.
					tempDamage = damage - (Mathf.Abs(currentXLoc - playerXLoc) - 1);
					SoundPlayerScript.PlayAttackSound();
				}
				else
				{
					tempDamage = 0;
					Debug.Log("Can't Attack 0 AP");
				}

				//remove points used
				currentActionPoints = currentActionPoints - Mathf.Abs(playerXLoc - currentXLoc);
			}
			else
			{
				tempDamage = 0;
			}
		}
		else
		{
			tempDamage = 0;
		}
	}

	#endregion

	protected override void MovePlayer()
	{
		//Pick Square
		if(!inCorutine)
		{
			FindMovementTargetSquare();

			StartCoroutine(GoToNextActionAndWait(Action.Move));

			lastActionPoints = currentActionPoints;
		}

	}

	/// <summary>
	/// First closes the row gap with the player, then on the same row steps to a set column so the
	/// player ends up to the left.
	/// </summary>
	protected override void FindMovementTargetSquare()
	{
		int playerXLoc = (int)MapScript.GetPlayer().GetCurrentLocation().x;
		int playerYLoc = (int)MapScript.GetPlayer().GetCurrentLocation().y;

		//Moving to selected location with action points
		int tempX = targetXLoc = currentXLoc;
		int tempY = targetYLoc = currentYLoc;

		if(actionToTake == Action.Attack)
		{
			// Both distances are 0 here, because the temp values were just copied from the current
			// location.
			int tempDistanceX = Mathf.Abs(tempX - currentXLoc);
			int tempDistanceY = Mathf.Abs(tempY - currentYLoc);

			//do Y axis first then x
			//If move to same y
			if(playerYLoc != currentYLoc)
			{
				//if player is below, move up
				tempY = playerYLoc;

				//should be approaching 0
				tempDistanceY = Mathf.Abs(tempY - currentYLoc);

				int temp = tempY - currentYLoc;

				if(temp > 0)
				{
					temp = 1;
				}
				else
				{
					temp = -1;
				}

				//loops Y axis
				for(int i = 0;i <= tempDistanceY;i++)
				{
					locationsTargeted.Add(new Vector2(currentXLoc,currentYLoc + (i * temp)));
				}
			}
			//if approaching 3, because staring range is 20 away, and only 17 now, but 3 is not right to attack to
			//also difference has to be more than 2 to allow it
			else if(tempDistanceY < 3 && playerXLoc != currentXLoc + 1)
			{
				//if you move one, then fail and attack
				//stop 2,5
				if(playerXLoc <= 1)
				{
					//if player is to the left of ai, move right
					tempX = 2;

					tempDistanceX = Mathf.Abs(tempX - currentXLoc);
				}
				else if(playerXLoc == 2)
				{
					//if 2, move right to 3
					tempX = 3;

					tempDistanceX = Mathf.Abs(tempX - currentXLoc);
				}

				int temp = tempX - currentXLoc;

				if(temp > 0)
				{
					temp = 1;
				}
				else
				{
					temp = -1;
				}

				//loops X axis
				for(int i = 0;i <= tempDistanceX;i++)
				{
					locationsTargeted.Add(new Vector2(currentXLoc + (i * temp),currentYLoc));
				}

			}

			int currentGoingToBe = tempDistanceX + tempDistanceY;

			// Movement costs the tiles travelled, but at 3 or more it simply empties the pool;
			// target tiles are not capped by the points left.
			if(currentGoingToBe >= maxActionPoints)
			{
				currentActionPoints = 0;
			}
			else
			{
				currentActionPoints = currentActionPoints - currentGoingToBe;
			}

			targetXLoc = tempX;
			targetYLoc = tempY;

			//Sound
			if(targetXLoc != currentXLoc || targetYLoc != currentYLoc)
			{
				SoundPlayerScript.PlayMoveSound();
			}
		}
	}

	#endregion
}
