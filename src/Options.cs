/*
 * Binds the options panel controls to PlayerData. Init loads stored option data and sets the
 * music, sound and trajectory toggles and the sensitivity slider from it. Each control's callback
 * then updates its PlayerData value, and SaveData passes the values to PlayerData.SetOptionData.
 * MainMenu and PauseMenu call Init when opening the panel and SaveData when leaving it.
 */
using System;
using UnityEngine;

[Serializable]
public class Options : MonoBehaviour
{
	public UIStateToggleBtn music;
	public UIStateToggleBtn sound;
	public UIStateToggleBtn trajectory;
	public UISlider sensitive;
	public Shoot ptrShoot;
	public GameObject magicStones;

	public Options()
	{
	}

	public virtual void Init()
	{
		PlayerData.GetOptionData();
		if (PlayerData.Music == 0)
		{
			this.music.SetToggleState("Off");
		}
		else
		{
			this.music.SetToggleState("On");
		}
		if (PlayerData.Audio == 0)
		{
			this.sound.SetToggleState("Off");
		}
		else
		{
			this.sound.SetToggleState("On");
		}
		if (PlayerData.Trajectory == 0)
		{
			this.trajectory.SetToggleState("Off");
		}
		else
		{
			this.trajectory.SetToggleState("On");
		}
		// Maps sensitivity 1..9 onto the slider's 0..1 range, so 5 becomes 0.5. AimSensitive
		// applies the inverse: 1 + 8 * 0.5 = 5.
		this.sensitive.Value = (PlayerData.Sensitive - 1.0F) / 8.0F;
		if (PlayerData.Prop_Get == 0 && this.magicStones != null)
		{
			this.magicStones.active = false;
		}
	}

	public virtual void Music()
	{
		if (PlayerData.Music == 1)
		{
			PlayerData.Music = 0;
		}
		else if (PlayerData.Music == 0)
		{
			PlayerData.Music = 1;
		}
	}

	public virtual void Sound()
	{
		if (PlayerData.Audio == 1)
		{
			PlayerData.Audio = 0;
		}
		else if (PlayerData.Audio == 0)
		{
			PlayerData.Audio = 1;
		}
	}

	public virtual void Trajectory()
	{
		// Follows the toggle's shown state instead of flipping the stored value, unlike Music and
		// Sound.
		if (this.trajectory.StateName == "On")
		{
			PlayerData.Trajectory = 1;
		}
		else if (this.trajectory.StateName == "Off")
		{
			PlayerData.Trajectory = 0;
		}
	}

	public virtual void AimSensitive()
	{
		PlayerData.Sensitive = 1.0F + 8.0F * this.sensitive.Value;
	}

	public virtual void SaveData()
	{
		PlayerData.SetOptionData();
	}

	public virtual void Main()
	{
	}
}
