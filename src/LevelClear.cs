/*
 * Shows a random praise line with a cheer animation when a level is cleared, and plays a sound if
 * audio is on.
 */
using UnityEngine;

[System.Serializable]
public class LevelClear : MonoBehaviour {
	
		public string[] praise;	// 过关时显示的赞美语录合集
		public GameObject cheerFlower;

		public virtual void Init() {
			// Integer Random.Range excludes the upper bound, so index is always a valid slot when
			// praise is not empty.
			int index = Random.Range(0, praise.Length);
			SpriteText temp;
			temp = GetComponent<SpriteText>();
			temp.Text = praise[index];
			GetComponent<Animation>().Play("Cheer");
			
            if (PlayerData.Audio == 1) GetComponent<AudioSource>().Play();
		}
		
		public virtual void ShowCheerFlower() {
		}
}
