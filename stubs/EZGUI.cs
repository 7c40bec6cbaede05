// Stand-in for EZGUI, the UI plugin: its controls keep the state the scripts set and read.
// Nothing is drawn; a tap on a control reaches the scripts as the method it names (the host sends it).
using System.Collections.Generic;
using UnityEngine;

public class SpriteText : MonoBehaviour
{
	public string Text = "";
}

public class UIButton : MonoBehaviour
{
	public enum CONTROL_STATE { NORMAL, OVER, ACTIVE, DISABLED }
	// Host side: the state last set.
	public CONTROL_STATE controlState = CONTROL_STATE.NORMAL;
	public void SetControlState(CONTROL_STATE s) { controlState = s; }
}

public class UIProgressBar : MonoBehaviour
{
	public float Value;
	public string Text = "";
}

public class UISlider : MonoBehaviour
{
	public float Value;
}

public class UIRadioBtn : MonoBehaviour
{
	public bool defaultValue;
}

public class UIStateToggleBtn : MonoBehaviour
{
	// The states' names, given by whoever builds the scene.
	public string[] states = new string[0];
	public int StateNum;
	public string StateName { get { return StateNum < states.Length ? states[StateNum] : ""; } }
	public void SetToggleState(int s) { StateNum = s; }
	public void SetToggleState(string stateName) { int i = System.Array.IndexOf(states, stateName); if (i >= 0) StateNum = i; }
	public void ToggleState() { StateNum = states.Length == 0 ? 0 : (StateNum + 1) % states.Length; }
}
