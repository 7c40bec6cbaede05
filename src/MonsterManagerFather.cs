/*
 * Keeps a list of child manager GameObjects and passes each group command (damage, fight start,
 * time stop, pause, clear, movie skip) to the MonsterManager on every listed object. Awake creates
 * the list, so Add and the forwarding methods rely on Awake having run first. Add ignores an
 * object already listed, and Remove drops only the first match.
 */
using System;
using UnityEngine;

[Serializable]
public class MonsterManagerFather : MonoBehaviour{

	#region Data_member 数据成员

	// current managers of this father node

	private UnityScript.Lang.Array curManager;  // children Manager 

	#endregion

	public void Awake(){
		// The list is created here rather than at its declaration, so any call made before Awake
		// would find it null.
		curManager = new UnityScript.Lang.Array();
	}

	public void CalcDamage(Vector3 pos, float damage, float range, Buff buff, Transform hitedMonster) {
		// Each entry is cast back to GameObject. An entry without a MonsterManager makes
		// GetComponent return null, and the following call then fails.
		foreach (object i in curManager) {
			GameObject go = i as GameObject; 
			MonsterManager manager = go.GetComponent<MonsterManager>(); // 子物体必须要有MonsterManager，否则出错
			manager.CalcDamage(pos, damage, range, buff, hitedMonster);
		}
	}

	public void StartFight() {
		foreach (object i in curManager) {
			GameObject go = i as GameObject;
			MonsterManager manager = go.GetComponent<MonsterManager>();
			manager.StartFight();
		}
	}

	public void TimeStop(bool @bool) {
		foreach (object i in curManager) {
			GameObject go = i as GameObject;
			MonsterManager manager = go.GetComponent<MonsterManager>();
			manager.TimeStop(@bool);
		}
	}

	public void Pause(bool @bool) {
		foreach (object i in curManager) {
			GameObject go = i as GameObject;
			MonsterManager manager = go.GetComponent<MonsterManager>();
			manager.Pause(@bool);
		}
	}

	public void Add(GameObject manager) {
		// 添加之前先查重
		foreach (object i in curManager) {
			GameObject go = i as GameObject;
			if (go == manager) return;
		}

		curManager.Add(manager);
	}

	public void Remove(GameObject manager) {
		for (int i = 0; i < curManager.length; i++) {
			GameObject go = curManager[i] as GameObject;
			if (go == manager) {
				// Breaking right after RemoveAt stops the loop from stepping past the element that
				// shifted into index i.
				curManager.RemoveAt(i);
				break;
			}
		}
	}

	public void Clear() {
		// Each child is told to clear itself before the list is emptied, because after Clear the
		// references are gone.
		foreach (object i in curManager) {
			GameObject go = i as GameObject;
			MonsterManager manager = go.GetComponent<MonsterManager>();
			manager.Clear();
		}
		curManager.Clear();
	}

	// return the length of children
	public int GetLength() {
		return curManager.length;
	}

	public void SkipMovie() {
		foreach (object i in curManager) {
			GameObject go = i as GameObject;
			MonsterManager manager = go.GetComponent<MonsterManager>();
			manager.SkipMovie();
		}
	}
}
