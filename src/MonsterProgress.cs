/*
 * Drives the bars that show how many monsters remain. Init sets the point and background bars to
 * full, or to empty when there are no monsters. UpdateProgress fills the bar and slides the point
 * marker along x.
 */
using UnityEngine;

//怪物剩余数值类
[System.Serializable]
public class MonsterProgress : MonoBehaviour {
	public UIProgressBar fill;	// 剩余怪物进度条
	public UIProgressBar point;
	public UIProgressBar background;
	
	public float start = -8;	// 起点
	public float end = 84;	// 终点
	public float offset;
	
	private bool hasInited;	//是否已经初始化
	
	public virtual void Init(int totalMonsters) {
		hasInited = true;
		if(totalMonsters == 0) {
			point.Value = 0;
			background.Value = 0;
		} else {
			point.Value = 1;
			background.Value = 1;
		}
	}
	
	public virtual void UpdateProgress(float ratio) {	// 更新怪物进度条显示
		fill.Value = ratio;
		// The marker's x runs linearly from start to start+end, minus offset; with the defaults, a
		// ratio of 0.5 gives 0.5*84-8 = 34 before offset.
		var posX = ratio * end + start - offset;
		var tempPos = point.transform.localPosition;
		tempPos.x = posX;
		point.transform.localPosition = tempPos;
	}
	
	public virtual bool IsInited() {
		return hasInited;
	}
}
