/*
 * Lists three font colors, White, Yellow, Red, as fixed integers.
 */
using UnityEngine;

[System.Serializable]
public enum FontColor : int
{
	White = 0,
	Yellow = 1,
	Red = 2,
}
