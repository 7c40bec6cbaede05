/*
 * Scrolls a texture endlessly by lowering its main texture offset each frame along X, Y or both,
 * on the assigned material or on the renderer's own.
 */
using UnityEngine;

//循环滚动的地图
[System.Serializable]
public class ScrollImage : MonoBehaviour {
	public enum Dir {
		X,
		Y,
		XY,
	}
	
	public Dir dir = Dir.X;
	public float scrollSpeed = 0.5f;	// 滚动速度
	
	public Material material;	// 滚动材料球
	
	private float offset;	// 初始位置
	
	public virtual void Update() {
		offset -= Time.deltaTime * scrollSpeed;
		// Wraps the offset back to 0 once it passes -10, which keeps the value small.
		if (offset < -10){
			offset = 0;
		}
		var v = Vector2.zero;
		if (dir == Dir.X) {
			v = new Vector2(offset, 0);
		}else if(dir == Dir.Y) {
			v = new Vector2(0,offset);
		}
		else
			{
			v = new Vector2(offset,offset);
		
		}
		// An assigned material takes priority; otherwise the renderer's own material is scrolled.
		if (material != null) {
			material.SetTextureOffset("_MainTex", v);
		}
		else {
			renderer.material.SetTextureOffset("_MainTex",v);
	
		}
	}
}
