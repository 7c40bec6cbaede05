using UnityEngine;

public class TalnetStateManager : MonoBehaviour
{
	private int curSelected = -1;
	private int lastSelected = -1;
	
	
	public GameObject requireReview;
	public SpriteText ptrPointLeft;
	
	public GameObject content;
	public GameObject button_NextLevel;
	public GameObject button_Menu;
	public GameObject button_Back;
	public UIButton button_Upgrade;
	public GameObject TapjoyButton;
	public TalnetData talnet;
	public SpriteText descriptionTitle;
	public SpriteText description;
	
	public SkillManager skillsManager;
	
	public SpriteText pointLeft;
	
	public UIProgressBar selectCircle;
	public UIStateToggleBtn[] talnetUI;
	public SpriteText[] talnetLevelTexts;
	public AudioClip[] sounds;
	
	private string[] titles = new string[12];
	private string[] descriptions = new string[12];
	
	Cannon_Player ptrCannon;
	public virtual void Start()
	{
		ptrCannon = (Cannon_Player)GobalGameObjects.GetAt( 4 ).GetComponent(typeof(Cannon_Player));
		if(ptrCannon == null)
			  print("ptrCannon is null");
	}
	public virtual void InitTalnet ()
	{
		FreshTalnet();
		FreshPoint();
		button_Upgrade.active = false;
	}
	public virtual void Show(int flag)
	{
		content.SetActiveRecursively(true);
		if(flag == 0)
		{
			button_NextLevel.active = true;
			button_Menu.active = true;
		}
		else if(flag == 1)
			button_Back.active = true;
		
		TapjoyButton.active = true;
		descriptionTitle.Text = string.Empty;
		description.Text = string.Empty;
		
		if(PlayerData.Level == 0 && PlayerData.SubLevel == 5 && PlayerPrefs.GetInt("Rated") == 0)
			requireReview.SetActiveRecursively(true);
		
		print("Show");
		
		GameObject talnetBling = null;
		talnetBling = GameObject.Find("GetFreePoint");
		if(talnetBling != null)
		{
	      BlingScript blingObj = (BlingScript)talnetBling.GetComponent(typeof(BlingScript));
	      if(blingObj != null)
		      blingObj.BlingBling();
		}
	}
	public virtual void Hide(int flag)
	{
		const bool act = true;
		content.SetActiveRecursively(false);
		
		if( selectCircle.gameObject.active == act )
			selectCircle.gameObject.SetActiveRecursively(false);
		
		if(flag == 0)
		{
			button_NextLevel.active = false;
			button_Menu.active = false;
		}
		else if(flag == 1)
			button_Back.active = false;
		
		TapjoyButton.active = false;
	}
	
	void FreshTalnet ()
	{
		skillsManager.UnLock(5);
		skillsManager.UnLock(6);
		
		var a = talnet.talnetArray[0] as InjectionEnergy;
		titles[0] = a.title;
		ChangeState(a.Require(), a.level, a.levelMax, 0);
		if(a.level >= 1)
		{
			skillsManager.UnLock(0);
			skillsManager.SetConsume(0, a.consume);
		}
		
		var b = talnet.talnetArray[1] as BaseAttack;
		titles[1] = b.title;
		ChangeState(b.Require(), b.level, b.levelMax, 1);
		
		var g = talnet.talnetArray[2] as MaxHP;
		titles[2] = g.title;
		ChangeState(g.Require(), g.level, g.levelMax, 2);
		
		var i = talnet.talnetArray[3] as Double;
		titles[3] = i.title;
		ChangeState(i.Require(), i.level, i.levelMax, 3);
		if(i.level >= 1)
		{
			skillsManager.UnLock(1);
			skillsManager.SetConsume(1, i.consume);
		}
		
		var r = talnet.talnetArray[4] as CriticalStrike;
		titles[4] = r.title;
		ChangeState(r.Require(), r.level, r.levelMax, 4);
		
		var w = talnet.talnetArray[5] as AttackRange;
		titles[5] = w.title;
		ChangeState(w.Require(), w.level, w.levelMax, 5);
		
		var x = talnet.talnetArray[6] as MaxEnergy;
		titles[6] = x.title;
		ChangeState(x.Require(), x.level, x.levelMax, 6);
		
		var y = talnet.talnetArray[7] as Armor;
		titles[7] = y.title;
		ChangeState(y.Require(), y.level, y.levelMax, 7);
		
		var z = talnet.talnetArray[8] as TimeStop;
		titles[8] = z.title;
		ChangeState(z.Require(), z.level, z.levelMax, 8);
		if(z.level >= 1)
		{
			skillsManager.UnLock(2);
			skillsManager.SetConsume(2, z.consume);
		}
		
		var @as = talnet.talnetArray[9] as Shield;
		titles[9] = @as.title;
		ChangeState(@as.Require(), @as.level, @as.levelMax, 9);
		if(@as.level >= 1)
		{
			skillsManager.UnLock(3);
			skillsManager.SetConsume(3, @as.consume);
		}
		
		var bk = talnet.talnetArray[10] as ReduceEngConsume;
		titles[10] = bk.title;
		ChangeState(bk.Require(), bk.level, bk.levelMax, 10);
		
		var bl = talnet.talnetArray[11] as Atomic;
		titles[11] = bl.title;
		ChangeState(bl.Require(), bl.level, bl.levelMax, 11);
		if(bl.level >= 1)
		{
			skillsManager.UnLock(4);
			skillsManager.SetConsume(4, bl.consume);
		}
		
		
	}
	public virtual void FreshPoint()
	{
		if(pointLeft == null)
			return;
		pointLeft.Text = "Points: " + PlayerData.Talnet_PointsLeft;
		ptrPointLeft.Text = string.Empty + PlayerData.Talnet_PointsLeft;
	}
	void FreshDescription()
	{
		descriptionTitle.Text = titles[curSelected];
		description.Text = descriptions[curSelected];
	}
	void ChangeState(int require, int level, int levelMax, int index)
	{
		if(talnetUI.Length == 0)
			return;
		var a = talnet.talnetArray[0] as InjectionEnergy;
		var b = talnet.talnetArray[9] as Shield;
		var g = talnet.talnetArray[1] as BaseAttack;
		var i = talnet.talnetArray[2] as MaxHP;
		var r = talnet.talnetArray[5] as AttackRange;
		var w = talnet.talnetArray[8] as TimeStop;
		var x = talnet.talnetArray[3] as Double;
		var y = talnet.talnetArray[6] as MaxEnergy;
		var z = talnet.talnetArray[4] as CriticalStrike;
		var @as = talnet.talnetArray[7] as Armor;
		var bk = talnet.talnetArray[10] as ReduceEngConsume;
		var bl = talnet.talnetArray[11] as Atomic;
		
		if(index == 0 || index == 9)
		{
			talnetUI[ index ].SetToggleState( 0 );
			if(level == levelMax)
				talnetLevelTexts[index].Text = Color.red + "" + level + "/" + levelMax;
			else
				talnetLevelTexts[index].Text = Color.green + "" + level + "/" + levelMax;
			
			descriptions[0] = a.Description(true);
			descriptions[9] = b.Description(true);
		}		
		else if(index == 1 || index == 2)
		{
			if(a.level >= 2 || b.level >= 2)
			{
				talnetUI[ index ].SetToggleState( 0 );
				if(level == levelMax)
					talnetLevelTexts[index].Text = Color.red + "" + level + "/" + levelMax;
				else
					talnetLevelTexts[index].Text = Color.green + "" + level + "/" + levelMax;
			
				descriptions[1] = g.Description(true);
				descriptions[2] = i.Description(true);
			}
			else
			{
				talnetUI[ index ].SetToggleState( 1 );
				if(level == 0)
					talnetLevelTexts[index].Text = string.Empty;
				else
					talnetLevelTexts[index].Text = "[#FF6600FF]" + level + "/" + levelMax;
			
				descriptions[1] = g.Description(false);
				descriptions[2] = i.Description(false);
			}
		}
		else if(index == 5 || index == 8)
		{
			if(g.level >= 2 || i.level >= 2 || a.level == a.levelMax || b.level == b.levelMax)
			{
				talnetUI[ index ].SetToggleState( 0 );
				if(level == levelMax)
					talnetLevelTexts[index].Text = Color.red + "" + level + "/" + levelMax;
				else
					talnetLevelTexts[index].Text = Color.green + "" + level + "/" + levelMax;
			
				descriptions[5] = r.Description(true);
				descriptions[8] = w.Description(true);
			}
			else
			{
				talnetUI[ index ].SetToggleState( 1 );
				if(level == 0)
					talnetLevelTexts[index].Text = string.Empty;
				else
					talnetLevelTexts[index].Text = "[#FF6600FF]" + level + "/" + levelMax;
			
				descriptions[5] = r.Description(false);
				descriptions[8] = w.Description(false);
			}
		}
		else if(index == 3 || index == 6)
		{
			if(r.level >= 2 || w.level >= 2  || 
			   (r.level + w.level + g.level + i.level + a.level + b.level) >= 12)
			{
				talnetUI[ index ].SetToggleState( 0 );
				if(level == levelMax)
					talnetLevelTexts[index].Text = Color.red + "" + level + "/" + levelMax;
				else
					talnetLevelTexts[index].Text = Color.green + "" + level + "/" + levelMax;
			
				descriptions[3] = x.Description(true);
				descriptions[6] = y.Description(true);
			}
			else
			{
				talnetUI[ index ].SetToggleState( 1 );
				if(level == 0)
					talnetLevelTexts[index].Text = string.Empty;
				else
					talnetLevelTexts[index].Text = "[#FF6600FF]" + level + "/" + levelMax;
			
				descriptions[3] = x.Description(false);
				descriptions[6] = y.Description(false);				
			}
		}
		else if(index == 4 || index == 7)
		{
			if(x.level >= 2 || y.level >= 2 || 
			   (x.level + y.level + r.level + w.level + g.level + i.level + a.level + b.level) >= 18)
			{
				talnetUI[ index ].SetToggleState( 0 );
				if(level == levelMax)
					talnetLevelTexts[index].Text = Color.red + "" + level + "/" + levelMax;
				else
					talnetLevelTexts[index].Text = Color.green + "" + level + "/" + levelMax;
			
				descriptions[4] = z.Description(true);
				descriptions[7] = @as.Description(true);
			}
			else
			{
				talnetUI[ index ].SetToggleState( 1 );
				if(level == 0)
					talnetLevelTexts[index].Text = string.Empty;
				else
					talnetLevelTexts[index].Text = "[#FF6600FF]" + level + "/" + levelMax;
			
				descriptions[4] = z.Description(false);
				descriptions[7] = @as.Description(false);				
			}
		}
		else if(index == 10 || index == 11)
		{
			if(z.level >= 2 || @as.level >= 2 	|| 
			   (x.level + y.level + r.level + w.level + g.level + i.level + a.level + b.level + z.level + @as.level) >= 24)
			{
				talnetUI[ index ].SetToggleState( 0 );
				if(level == levelMax)
					talnetLevelTexts[index].Text = Color.red + "" + level + "/" + levelMax;
				else
					talnetLevelTexts[index].Text = Color.green + "" + level + "/" + levelMax;
			
				descriptions[10] = bk.Description(true);
				descriptions[11] = bl.Description(true);
				
			}
			else
			{
				talnetUI[ index ].SetToggleState( 1 );
				if(level == 0)
					talnetLevelTexts[index].Text = string.Empty;
				else
					talnetLevelTexts[index].Text = "[#FF6600FF]" + level + "/" + levelMax;
			
				descriptions[10] = bk.Description(false);
				descriptions[11] = bl.Description(false);				
			}
		}
	}
	void Upgrade()
	{
		if(PlayerData.Talnet_PointsLeft == 0 || curSelected == -1)
		{
			if(PlayerData.Audio == 1)
				audio.PlayOneShot(sounds[2]);
		}
		else
		{	
			selectCircle.Value = 1;
			if(PlayerData.Audio == 1)
				audio.PlayOneShot(sounds[1]);

			if(curSelected == 0)
			{
				//InjectionEnergy
				var a = talnet.talnetArray[0] as InjectionEnergy;
				if((int)a.level < (int)a.levelMax)
				{
					a.level++;
					PlayerData.Talnet_PointsLeft -= a.requires[a.level-1];
					PlayerData.Talnet_PointsUsed += a.requires[a.level-1];
				}
				else
					return;
		    }
			else if(curSelected == 1)
			{
				//BaseAttack
				var b = talnet.talnetArray[1] as BaseAttack;
				if((int)b.level < (int)b.levelMax)
				{
					b.level++;
					if(ptrCannon != null)
						ptrCannon.UpgradeAttack((float)b.Value());
					PlayerData.Talnet_PointsLeft -= b.requires[b.level-1];
					PlayerData.Talnet_PointsUsed += b.requires[b.level-1];
				}
				else
					return;
			}
			else if(curSelected == 2)
			{
				//MaxHP
				var g = talnet.talnetArray[2] as MaxHP;
				if((int)g.level < (int)g.levelMax)
				{
					g.level++;
					ptrCannon.UpgradeHP((float)g.Value());
					PlayerData.Talnet_PointsLeft -= g.requires[g.level-1];
					PlayerData.Talnet_PointsUsed += g.requires[g.level-1];
				}
				else
					return;
			}
			else if(curSelected == 3)
			{
				//Double
				var i  = talnet.talnetArray[3] as Double;
				if((int)i.level < (int)i.levelMax)
				{
					i.level++;
					PlayerData.Talnet_PointsLeft -= i.requires[i.level-1];
					PlayerData.Talnet_PointsUsed += i.requires[i.level-1];
				}
				else
					return;
			}
			else if(curSelected == 4)
			{
				//CriticalStrike
				var r = talnet.talnetArray[4] as CriticalStrike;
				if((int)r.level < (int)r.levelMax)
				{
					r.level++;
					ptrCannon.UpgradeCritical(r.Value());
					PlayerData.Talnet_PointsLeft -= r.requires[r.level-1];
					PlayerData.Talnet_PointsUsed += r.requires[r.level-1];
				}
				else
					return;
			}
			else if(curSelected == 5)
			{
				//AttackRange
				var w = talnet.talnetArray[5] as AttackRange;
			if((int)w.level < (int)w.levelMax)
				{
					w.level++;
					ptrCannon.UpgradeRange((float)w.Value());
					PlayerData.Talnet_PointsLeft -= w.requires[w.level-1];
					PlayerData.Talnet_PointsUsed += w.requires[w.level-1];
				}
				else
					return;
			}
			else if(curSelected == 6)
			{
				//MaxEnergy
				var x = talnet.talnetArray[6] as MaxEnergy;
				if((int)x.level < (int)x.levelMax)
				{
					x.level++;
					ptrCannon.UpgradeMP((float)x.Value());
					PlayerData.Talnet_PointsLeft -= x.requires[x.level-1];
					PlayerData.Talnet_PointsUsed += x.requires[x.level-1];
				}
				else
					return;
			}
			else if(curSelected == 7)
			{
				//Armor
				var y = talnet.talnetArray[7] as Armor;
				if((int)y.level < (int)y.levelMax)
				{
					y.level++;
					ptrCannon.UpgradeArmor((float)y.Value());
					PlayerData.Talnet_PointsLeft -= y.requires[y.level-1];
					PlayerData.Talnet_PointsUsed += y.requires[y.level-1];
				}
				else
					return;
			}
			else if(curSelected == 8)
			{
				//TimeStop
				var z = talnet.talnetArray[8] as TimeStop;
				if((int)z.level < (int)z.levelMax)
				{
					z.level++;
					PlayerData.Talnet_PointsLeft -= z.requires[z.level-1];
					PlayerData.Talnet_PointsUsed += z.requires[z.level-1];
				}
				else
					return;
			}
			else if(curSelected == 9)
			{
				//Shield
				var @as = talnet.talnetArray[9] as Shield;
				if((int)@as.level < (int)@as.levelMax)
				{
					@as.level++;
					PlayerData.Talnet_PointsLeft -= @as.requires[@as.level-1];
					PlayerData.Talnet_PointsUsed += @as.requires[@as.level-1];
				}
				else
					return;
			}
			else if(curSelected == 10)
			{
				//ReduceEngConsume
				var bk = talnet.talnetArray[10] as ReduceEngConsume;
				if((int)bk.level < (int)bk.levelMax)
				{
					bk.level++;
					ptrCannon.UpgradeReduceEnergy((float)bk.Value());
					PlayerData.Talnet_PointsLeft -= bk.requires[bk.level-1];
					PlayerData.Talnet_PointsUsed += bk.requires[bk.level-1];
				}
				else
					return;
			}
			else if(curSelected == 11)
			{
				//Atomic
				var bl = talnet.talnetArray[11] as Atomic;
				if((int)bl.level < (int)bl.levelMax)
				{
					bl.level++;
					PlayerData.Talnet_PointsLeft -= bl.requires[bl.level-1];
					PlayerData.Talnet_PointsUsed += bl.requires[bl.level-1];
				}
				else
					return;
			}
			
		FreshTalnet();
		FreshPoint();
		
		FreshDescription();
		if(!CanUpgrade(curSelected))
			button_Upgrade.SetControlState(UIButton.CONTROL_STATE.DISABLED);
		}
	}
	bool CanUpgrade(int index)
	{
		const bool act = true;
		
		if(curSelected == 0)
		{
			var a = talnet.talnetArray[0] as InjectionEnergy;
			return	( (int)a.level < (int)a.levelMax && talnetUI[0].gameObject.active == act 
			 		  && PlayerData.Talnet_PointsLeft >= a.Require() );
		}
		else if(curSelected == 1)
		{
			var b = talnet.talnetArray[1] as BaseAttack;
			return	( (int)b.level < (int)b.levelMax && talnetUI[1].StateNum == 0 
			 		  && PlayerData.Talnet_PointsLeft >= b.Require() );
		}
		else if(curSelected == 2)
		{
			var g = talnet.talnetArray[2] as MaxHP;
			return	( (int)g.level < (int)g.levelMax && talnetUI[2].StateNum == 0  
			 		  && PlayerData.Talnet_PointsLeft >= g.Require() );
		}
		else if(curSelected == 3)
		{
			var i = talnet.talnetArray[3] as Double;
			return	( (int)i.level < (int)i.levelMax && talnetUI[3].StateNum == 0  
			 		  && PlayerData.Talnet_PointsLeft >= i.Require() );
		}
		else if(curSelected == 4)
		{
			var r = talnet.talnetArray[4] as CriticalStrike;
			return	( (int)r.level < (int)r.levelMax && talnetUI[4].StateNum == 0  
			 		  && PlayerData.Talnet_PointsLeft >= r.Require() );
		}
		else if(curSelected == 5)
		{
			var w = talnet.talnetArray[5] as AttackRange;
			return	( (int)w.level < (int)w.levelMax && talnetUI[5].StateNum == 0  
			 		  && PlayerData.Talnet_PointsLeft >= w.Require() );
		}
		else if(curSelected == 6)
		{
			var x = talnet.talnetArray[6] as MaxEnergy;
			return	( (int)x.level < (int)x.levelMax && talnetUI[6].StateNum == 0 
			 		  && PlayerData.Talnet_PointsLeft >= x.Require() );
		}
		else if(curSelected == 7)
		{
			var y = talnet.talnetArray[7] as Armor;
			return	( (int)y.level < (int)y.levelMax && talnetUI[7].StateNum == 0  
			 		  && PlayerData.Talnet_PointsLeft >= y.Require() );
		}
		else if(curSelected == 8)
		{
			var z = talnet.talnetArray[8] as TimeStop;
			return	( (int)z.level < (int)z.levelMax && talnetUI[8].StateNum == 0 
			 		  && PlayerData.Talnet_PointsLeft >= z.Require() );
		}
		else if(curSelected == 9)
		{
			var @as = talnet.talnetArray[9] as Shield;
			return	( (int)@as.level < (int)@as.levelMax && talnetUI[9].StateNum == 0  
			 		  && PlayerData.Talnet_PointsLeft >= @as.Require() );
		}
		else if(curSelected == 10)
		{
			var bk = talnet.talnetArray[10] as ReduceEngConsume;
			return	( (int)bk.level < (int)bk.levelMax && talnetUI[10].StateNum == 0  
			 		  && PlayerData.Talnet_PointsLeft >= bk.Require() );
		}
		else if(curSelected == 11)
		{
			var bl = talnet.talnetArray[11] as Atomic;
			return	( (int)bl.level < (int)bl.levelMax && talnetUI[11].StateNum == 0  
			 		  && PlayerData.Talnet_PointsLeft >= bl.Require() );
		}
		return false;
	}
	public virtual void InjectionEnergy()
	{		
		curSelected = 0;
		ProcessInput();
	}
	public virtual void BaseAttack()
	{		
		curSelected = 1;
		ProcessInput();
	}
	public virtual void MaxHP()
	{		
		curSelected = 2;
		ProcessInput();
	}
	public virtual void Double()
	{		
		curSelected = 3;
		ProcessInput();
	}
	public virtual void CriticalStrike()
	{		
		curSelected = 4;
		ProcessInput();
	}
	public virtual void AttackRange()
	{		
		curSelected = 5;
		ProcessInput();
	}
	public virtual void MaxEnergy()
	{		
		curSelected = 6;
		ProcessInput();
	}
	public virtual void Armor()
	{		
		curSelected = 7;
		ProcessInput();
	}
	public virtual void TimeStop()
	{		
		curSelected = 8;
		ProcessInput();
	}
	public virtual void Shield()
	{		
		curSelected = 9;
		ProcessInput();
	}
	public virtual void ReduceEngConsume()
	{		
		curSelected = 10;
		ProcessInput();
	}
	public virtual void AtomicBomb()
	{		
		curSelected = 11;
		ProcessInput();
	}
	void ProcessInput()
	{
		descriptionTitle.Text = titles[curSelected];
		description.Text = descriptions[curSelected];
		 
		if(!selectCircle.gameObject.active)
			selectCircle.gameObject.SetActiveRecursively(true);
		
		selectCircle.Value = 0;
		var vec = selectCircle.transform.position;
		var temp = talnetUI[curSelected].transform.position.x;
		vec.x = temp;
		selectCircle.transform.position = vec;
		
		
		vec = selectCircle.transform.position;
		var temp2 = talnetUI[curSelected].transform.position.y;
		vec.y = temp2;
		selectCircle.transform.position = vec;
		
		if(PlayerData.Audio == 1)
			audio.PlayOneShot(sounds[0]);
		
		lastSelected = curSelected;
		if(talnetUI[curSelected].StateNum == 0)
		{
			button_Upgrade.active = true;
			if(CanUpgrade(curSelected))
				button_Upgrade.SetControlState(UIButton.CONTROL_STATE.NORMAL);
			else
				button_Upgrade.SetControlState(UIButton.CONTROL_STATE.DISABLED);
		}
		if(talnetUI[curSelected].StateNum == 1)
			button_Upgrade.active = false;
	}
	public virtual void UpGradeButton()
	{
		const bool act = true;
		if( selectCircle.gameObject.active == act )
		{
			if(CanUpgrade(curSelected))
				Upgrade();
			else if(PlayerData.Audio == 1)
				audio.PlayOneShot(sounds[2]);
		}
		else if(PlayerData.Audio == 1)
			audio.PlayOneShot(sounds[0]);
	}
	public virtual void Review_Yes()
	{
		Application.OpenURL("market://details?id=com.example.cannonlegend");
		PlayerPrefs.SetInt("Rated", 1);
		requireReview.SetActiveRecursively(false);
	}
	public virtual void Review_No()
	{
		PlayerPrefs.SetInt("Rated", 1);
		requireReview.SetActiveRecursively(false);
	}
}
