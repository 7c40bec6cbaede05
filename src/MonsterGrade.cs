/*
 * Inspector data for one monster group: tracks, time limit, maximum count.
 */
using UnityEngine;

[System.Serializable]
public class MonsterGrade : MonoBehaviour 
{
	//本组怪物轨道,用于新创建怪物的GUI_Mannage（第NO.5脚本）
	//放在该处可使Gui_Main参考起方便
	public Transform[] gradeIndex;
	public float clock;					//每组怪物定义的时限
	
	//最大怪物数
	public int maxNum;
}
