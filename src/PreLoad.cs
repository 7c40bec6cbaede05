/*
 * Startup script that lowers quality, enables multi-touch, stretches its own x scale to the screen
 * aspect, then loads MainMenu asynchronously.
 */
using UnityEngine;

[System.Serializable]
public class PreLoad : MonoBehaviour {
	
	public virtual void Start() {
        QualitySettings.currentLevel = QualityLevel.Fastest;
        Input.multiTouchEnabled = true;
        AdjustResolution();

        Application.LoadLevelAsync("MainMenu");
	}

    public virtual void AdjustResolution() {
		float width = Screen.width;
		float height = Screen.height;
		// Scale is 1 at an aspect of 1.5; for 1024x768 (1.333), S = (1.333-1.5)*0.67857+1 ≈ 0.887.
		var S = (((width/height)-1.5f)*0.67857f+1);	// 比例系数
		var tempScale = transform.localScale;
		tempScale.x = S;
		transform.localScale = tempScale;
	}
}
