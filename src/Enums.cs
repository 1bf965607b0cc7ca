/*
 * Shared enums for value ranges, axis choices, collision comparison flags, movement clamping and
 * the states of bows and enemies; they hold no logic.
 */
using UnityEngine;

// ENUM

public enum ValueType
{
	value , min, max , valuemin , valuemax, minmax, valueminmax
}
public enum CollisionXYZEnum
{
	X , Y , Z
}

public enum CollisionLogicEnum
{
	/// <summary>
	/// Flags: Less is 1, Greater is 2 and Equal is 4, so they combine by bitwise OR (Less | Equal
	/// is 5), and Everything sets every bit to match any combination.
	/// </summary>
	Everything = ~0, Less = 1 << 0, Greater = 1 << 1, Equal = 1 << 2
}

public enum MovementTypeClamp
{
	NoClamp, SimpleClamp, ForcefulClamp
}

public enum MovementTypeInspector
{
	Add , Equals , MoveTowards
}

public enum AxisType
{
	x, y, z, xy, xz, yz, xyz
}

public enum TriggerType
{
	name, tag, layer
}

// Bow

public enum BowDir
{   
	right , left
}

public enum BowState
{
	charging , charged , notCharging , recharging
}

// Enemy

public enum EnemyAction
{
	Waiting , Staggering , Attacking
}

public enum EnemyDirection
{
	Left , Right , None
}

public enum EnemyMovement
{
	Idling, Walking , Running
}
