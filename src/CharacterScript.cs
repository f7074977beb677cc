/*
 * Base for every grid character. It holds the character's tile, a pending target tile, action
 * points, health, defend and dodge points, and its action and affiliation. The manager calls
 * StartGame once, StartTurn when the turn reaches it, and HandleActions every frame during its
 * turn; the turn ends when currentAction becomes Wait. The move, attack, defend, dodge and infect
 * hooks are empty here, so subclasses supply the behaviour. TakeDamage applies defend points
 * first, then a dodge roll.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CharacterScript : MonoBehaviour {

	public enum Action
	{
		Move,
		Attack,
		Defend,
		Dodge,
		Infect,
		PickAction,
		Wait
	}

	public enum Affiliation
	{
		Friendly,
		Neutral,
		Enemy
	}

	//In each class
	protected const int maxActionPoints = 3;

	[SerializeField]
	protected bool isInfected;

	/// <summary>
	/// Also the starting value of currentHealth and the divisor in GetHealthPercentage.
	/// </summary>
	protected const int maxHealth = 10;
	/// <summary>
	/// Thresholds on GetHealthPercentage; with maxHealth 10 they sit at 2.5 HP and 5 HP.
	/// </summary>
	protected const float critalhealthPercent = 0.25f;
	protected const float weakhealthPercent = 0.5f;

	/// <summary>
	/// Subtracted from each incoming hit. Both point pools are zeroed by StartGame and StartTurn.
	/// </summary>
	[SerializeField]
	protected int currentDefendPoints;

	/// <summary>
	/// Only values 1, 2 and 3 give a dodge chance in TakeDamage.
	/// </summary>
	[SerializeField]
	protected int currentDodgePoints;

	[SerializeField]
	protected int currentXLoc;

	[SerializeField]
	protected int currentYLoc;

	/// <summary>
	/// Tile a pending move or attack aims at; the manager places the targeter object here each
	/// frame.
	/// </summary>
	[SerializeField]
	protected int targetXLoc;

	[SerializeField]
	protected int targetYLoc;

	[SerializeField]
	protected GameObject targeter;

	[SerializeField]
	protected Text healthText;

	[SerializeField]
	protected string characterName = "NAME";

	[SerializeField]
	protected int currentActionPoints = maxActionPoints;

	/// <summary>
	/// Value SetActionPointsToLast restores currentActionPoints to; ResetActionPoints sets both
	/// back to max.
	/// </summary>
	[SerializeField]
	protected int lastActionPoints = maxActionPoints;

	[SerializeField]
	protected int currentHealth = maxHealth;

	[SerializeField]
	protected int damage = 5;

	/// <summary>
	/// Tiles the manager highlights during this character's turn.
	/// </summary>
	[SerializeField]
	public List<Vector2> locationsTargeted = new List<Vector2>();

	[SerializeField]
	protected Vector2 directionFacing = Vector2.right;

	[SerializeField]
	protected Action currentAction = Action.Wait;

	[SerializeField]
	protected Affiliation currentAffiliation = Affiliation.Neutral;

	// Use this for initialization
	protected virtual void Start ()
	{
		
	}
	
	// Update is called once per frame
	protected virtual void Update ()
	{
		
	}

	/// <summary>
	/// In the base class only Move, Attack and Defend dispatch; Dodge, Infect and PickAction do
	/// nothing.
	/// </summary>
	public virtual void HandleActions()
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

	public virtual void SetHealthText()
	{
		healthText.text = "HP " + currentHealth.ToString();
	}

	public virtual void SetIsInfected()
	{
		isInfected = true;
	}

	public virtual void ResetActionPoints()
	{
		currentActionPoints = maxActionPoints;
		lastActionPoints = maxActionPoints;
	}

	public virtual void SetActionPointsToLast()
	{
		currentActionPoints = lastActionPoints;
	}

	//For Starting location loop
	public virtual void SetCurrentLocation(Vector2 loc)
	{
		// The cast truncates toward zero, so 2.7 becomes 2.
		currentXLoc = (int)loc.x;
		currentYLoc = (int)loc.y;
	}

	//At start of the whole game
	public virtual void StartGame()
	{
		ResetActionPoints();

		currentAction = Action.Wait;

		currentDefendPoints = 0;
		currentDodgePoints = 0;

		targetXLoc = currentXLoc;
		targetYLoc = currentYLoc;
	}

	//At start of the each characters turn
	public virtual void StartTurn()
	{
		ResetActionPoints();

		//Starts each turn with move
		currentAction = Action.Move;

		currentDefendPoints = 0;
		currentDodgePoints = 0;

		targetXLoc = currentXLoc;
		targetYLoc = currentYLoc;
	}

	//Like a queue
	public virtual void NextAction()
	{
		// Base order: Wait, Move, Attack, Wait; Defend and Dodge go to Infect and then Wait;
		// PickAction is left unchanged.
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
			currentAction = Action.Wait;
		}
		else if(currentAction == Action.Defend)
		{
			currentAction = Action.Infect;
		}
		else if(currentAction == Action.Dodge)
		{
			currentAction = Action.Infect;
		}
		else if(currentAction == Action.Infect)
		{
			currentAction = Action.Wait;
		}
	}

	public virtual void SetCurrentAction(Action newAct)
	{
		currentAction = newAct;
	}

	protected virtual void Infect()
	{

	}

	protected virtual void InfectTargeter()
	{

	}

	protected virtual void Dodge()
	{

	}

	protected virtual void ChargeDodgePoints()
	{

	}

	protected virtual void Defend()
	{

	}

	protected virtual void ChargeDefencePoints()
	{

	}

	protected virtual void Attack()
	{

	}

	protected virtual void AttackTargeter()
	{
		
	}

	protected virtual void MovePlayer()
	{

	}

	protected virtual void FindMovementTargetSquare()
	{

	}

	//TakingDamage
	public void TakeDamage(int dam)
	{
		//subtract defence points from damage
		dam -= currentDefendPoints;

		//chance to dodge
		float number = UnityEngine.Random.Range(0,100);

		Debug.Log("R% " + number);

		//Can't take healing damage
			if(dam < 0)
			{
				dam = 0;
			}
			else if(currentDodgePoints == 1 && number < 25)
			{
				dam = 0;
				Debug.Log("L1 Dodge");
			}
			else if(currentDodgePoints == 2 && number < 33)
			{
				dam = 0;
				Debug.Log("L2 Dodge");
			}
			else if(currentDodgePoints == 3 && number < 50)
			{
				dam = 0;
				Debug.Log("L3 Dodge");
			}

			//subtract damage taken from health left
			currentHealth -= dam;
	}

	public float GetHealthPercentage()
	{
		// The float cast avoids integer division: 3 HP gives 0.3, not 0.
		return (float)currentHealth / maxHealth;
	}

	public virtual string GetCharacterName()
	{
		return characterName;
	}

	public virtual Action GetCurrentAction()
	{
		return currentAction;
	}

	public virtual Affiliation GetCurrentAffiliation()
	{
		return currentAffiliation;
	}

	public virtual GameObject GetTargeterObject()
	{
		return targeter;
	}

	//Points
	public virtual int GetCurrentActionPoints()
	{
		return currentActionPoints;
	}

	public virtual int GetMaxActionPoints()
	{
		return maxActionPoints;
	}

	public virtual int GetCurrentHealth()
	{
		return currentHealth;
	}

	public virtual int GetMaxHealth()
	{
		return maxHealth;
	}

	public virtual int GetDefendPoints()
	{
		return currentDefendPoints;
	}

	public virtual int GetDodgePoints()
	{
		return currentDodgePoints;
	}

	public virtual bool GetIsInfected()
	{
		return isInfected;
	}


	//Locations
	public virtual Vector2 GetCurrentLocation()
	{
		// Returns a fresh Vector2, so callers compare tiles by value.
		return new Vector2(currentXLoc,currentYLoc);
	}

	public virtual Vector2 GetTargetLocation()
	{
		return new Vector2(targetXLoc,targetYLoc);
	}

	public virtual List<Vector2> GetLocationsTargeted()
	{
		// Returns the list itself, so callers that add or clear entries change this character's
		// targets.
		return locationsTargeted;
	}
}
