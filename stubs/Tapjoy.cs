// Stand-in for the Tapjoy ad plugin (TapjoyController): an ad service, not rebuilt. It says on
// standard output what was asked of it.
using UnityEngine;

public class TapjoyController : MonoBehaviour
{
	public static TapjoyController m_pIns;
	public AndroidJavaClass TapJoy = new AndroidJavaClass("Tapjoy");

	void Awake() { m_pIns = this; }

	public void OpenOfferWall() { System.Console.WriteLine("Tapjoy: the offer wall was asked for"); }
}
