/*
 * Serializable record of a cannon's combat stats and its current HP and energy.
 */
using System;

[Serializable]
public class Cannon
{
	public float attack;
	
	public float maxHp;
	
	public int curHp;
	
	public float energyMax;
	
	public int curEnergy;
	
	public float lucky;
	
	public float attackRange;
	
	public float armor;
	
	public float reduceEnergy;
}
