/*
 * Counts Add calls, with Minus floored at zero. When the count exceeds deadLine, it hurts the
 * player cannon by attackValue, shakes the main camera and resets the count.
 */
using System;
using UnityEngine;

// 特殊游戏逻辑：当杀死一定数量的怪物时会发动冲击波攻击城堡

[Serializable]
public class PowerTower : MonoBehaviour {
	public int deadLine; // 杀死数量的阈值，大于阈值则发射出能量炮
	public float attackValue; // 攻击炮台的伤害值

	// internal variable
	private int count;

	public void Add()
	{
		count++;
		// The test is strictly greater, so with deadLine 3 the fourth Add fires.
		if (count > deadLine) Attack();
	}

	public void Minus()
	{
		count--;
		if (count < 0) count = 0;
	}

	// 当通过Add增加之后发射激光炮
	public void Attack()
	{
		GameObject cannon = GobalGameObjects.GetAt(4);
		Cannon_Player ptrPlayer = cannon.GetComponent<Cannon_Player>();

		ptrPlayer.ChangeHP(-attackValue);

		// 震动摄像机
		MainCamera camera = Camera.main.GetComponent<MainCamera>();
		camera.StartCoroutine(camera.Shake());

		// 复原
		count = 0;
	}
}
