using UnityEngine;

// Values shared across scenes: the shop's purchase flags and stage one's sublevel count.
public class Globle {
	public static bool PurchaseLoading;
	public static bool bought;
	public static int MaxSublevel_01 = 15;
}
