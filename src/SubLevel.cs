/*
 * Runs one stage of a level. Init either starts a travel camera sequence or goes straight to the
 * fight, and sets up the gem progress bar and countdown text held by the parent SubLevelManager.
 * TravelEnd switches from travel to fight, or, when end is set, saves the next level and asks
 * LevelManager to load it. Outside travel, Update ticks a whole-second countdown that calls
 * GameOver when it expires. CollectEnergy grows the gems and calls RoundOver once energyNeed
 * pickups are reached.
 */
using System;
using UnityEngine;

[System.Serializable]
public class SubLevel : MonoBehaviour {
	
	public int monsterNum;
	public int countdownTime;
	public float energyNeed;
	
	private SubLevelManager subLevelManager;
	
	public GameObject[] travelGui;
	public GameObject mainCamera;
	public GameObject travelCamera;
	public GameObject monsterManager;
	public GameObject startFight;
	public GameObject cannonTube;
	public GameObject fires;
	public GameObject mission;
	
	private int countdown;
	private int collectedEnergy;
	
	private float oneSec;
	
	private bool bTravelEnd;
	
	private float gemScale;
	private bool endCountdown;
	
	public bool end; 	// DECIDE WHETHER IN THIS LEVEL OR THE NEXT LEVEL
	public Teach ptrTeach;
	
	public SubLevel()
	{
		// Starts true so the countdown can run in stages without a travel camera; Init sets it
		// false while a travel camera plays.
		bTravelEnd = true;
	}
	
	public virtual void InitGemScale( float scaleFactor ) {
		gemScale = scaleFactor;
	}
	
	public virtual void Init() {
		
		// Requires this object to be a direct child of the SubLevelManager; CollectEnergy returns
		// early until this field is set.
		subLevelManager = transform.parent.GetComponent<SubLevelManager>();
		
		if( subLevelManager.ptrGemProgress != null )
		{
			// An energyNeed of 0 means the stage has no gem goal, so the progress bar is hidden.
			if( energyNeed != 0 )
			{
				subLevelManager.ptrGemProgress.gameObject.SetActiveRecursively( true );
				subLevelManager.ptrGemProgress.Init( 1 );
				subLevelManager.ptrGemProgress.UpdateProgress( 0 );
			}
			else
			{
				subLevelManager.ptrGemProgress.gameObject.SetActiveRecursively( false );
			}
		}
		
		if( subLevelManager.ptrCountDown != null )
		{
			// A countdownTime of 0 turns the timer off; Update checks the same value before
			// ticking.
			if( countdownTime != 0 )
			{
				subLevelManager.ptrCountDown.gameObject.active = true;
				countdown = countdownTime;
				subLevelManager.ptrCountDown.Text = "" + countdownTime;
			}
			else
			{
				subLevelManager.ptrCountDown.gameObject.active = false;
			}
		}
		
		if( travelGui.Length > 0 )
		{
			for( int i = 0; i < travelGui.Length; i ++ )
				travelGui[i].active = true;
		}
		
		if( travelCamera != null )
		{
			travelCamera.active = true;
			
			if( mainCamera != null )
				mainCamera.active = false;
			
			CameraTrackControl cLogic = travelCamera.GetComponent<CameraTrackControl>();
			cLogic.Init();
			
			// The countdown pauses and cannon firing is blocked until TravelEnd runs.
			bTravelEnd = false;
			
			Shoot cannonShootControl = cannonTube.GetComponent<Shoot>();
			cannonShootControl.Active( false );
			
			if( subLevelManager.attackGUI != null )
				subLevelManager.HideAttackGUI();
			
			// Global object 4 and the cannon tube are reset to identity rotation.
			GameObject cannon = GobalGameObjects.GetAt(4);
			cannon.transform.rotation = Quaternion.identity;
			cannonTube.transform.localRotation = Quaternion.identity;
		}
		else {
			if( monsterManager != null )
				monsterManager.active = true;
			
			if( subLevelManager.attackGUI != null )
				subLevelManager.ShowAttackGUI();
		}
		
		if( fires != null )
		{
			fires.SetActiveRecursively(true);
		}
		
	}
	
	public virtual void Retry() {
		if( ptrTeach != null )
		{
			ptrTeach.Retry();
		}
		
		MonsterManager msLogic;
		if( monsterManager != null )
		{
			msLogic = monsterManager.GetComponent<MonsterManager>();
			msLogic.Retry();
			
			if( travelCamera != null )
			{
				CameraTrackControl cLogic = travelCamera.GetComponent<CameraTrackControl>();
				
				// In movie mode, the monster manager stays inactive after a retry; TravelEnd turns
				// it back on.
				if( cLogic.movieMode == true )
				{
					monsterManager.active = false;
				}
			}
		}
		
		if( startFight != null )
		{
			msLogic = startFight.GetComponent<MonsterManager>();
			msLogic.Retry();
		}
		
		if( fires != null )
		{
			fires.SetActiveRecursively(true);
		}
		
		// Clearing endCountdown lets Update tick and CollectEnergy count again; the countdown
		// value itself is left as it was.
		endCountdown = false;
		collectedEnergy = 0;
	}
	
	public virtual void TravelEnd() {
		
		if( end )
		{
			PlayerData.SubLevel = 0;
			PlayerData.Level ++;
			// Caps Level at 3, the end-menu index in LevelManager's table.
			if( PlayerData.Level > 3 ) PlayerData.Level = 3;
			PlayerPrefs.SetInt("Level", PlayerData.Level);
			PlayerPrefs.SetInt("SubLevel", PlayerData.SubLevel);
			
			LevelManager logic = GameObject.Find("LevelManager").GetComponent<LevelManager>();
			logic.NextLevel();
		}
		
		// Execution continues after NextLevel returns, so the fight setup below still runs.
		bTravelEnd = true;
		
		if( travelGui.Length > 0 )
		{
			for( int i = 0; i < travelGui.Length; i ++ )
				travelGui[i].active = false;
		}
		
		if( subLevelManager.attackGUI != null )
			subLevelManager.ShowAttackGUI();
		
		if( travelCamera != null )
		{
			CameraTrackControl cLogic = travelCamera.GetComponent<CameraTrackControl>();
			cLogic.ActiveMasks( false );
			travelCamera.active = false;
			
			Shoot cannonShootControl = cannonTube.GetComponent<Shoot>();
			cannonShootControl.Active( true );
		}
		
		
		if( mainCamera != null )
		{
			mainCamera.active = true;
			
			MainCamera mLogic = mainCamera.GetComponent<MainCamera>();
			mLogic.Reset();
		}
		
		StoryManager.End();
		
		if( startFight != null )
		{
			MonsterManager smLogic = startFight.GetComponent<MonsterManager>();
			smLogic.StartFight();
		}
		
		if( monsterManager != null )
			monsterManager.active = true;
			
		if( mission != null )
			mission.active = true;
			
		if( fires != null )
		{
			fires.SetActiveRecursively(false);
		}
		
		if( ptrTeach != null )
		{
			ptrTeach.gameObject.active = true;
			ptrTeach.Init();
		}
		
	}
	
	public virtual void Update() {
		
		if( bTravelEnd && !endCountdown
			&& countdownTime != 0 ) {
			UpdateCountdown();
		}
	}
	
	
	public virtual void UpdateCountdown() {
		
		oneSec += Time.deltaTime;
		// Counts whole seconds, and any time past one second carries over through oneSec -= 1. For
		// example, countdownTime 3 shows 2, 1, 0; on the fourth tick countdown reaches -1 and
		// GameOver is called.
		if( oneSec >= 1 ) {
			countdown --;
			if( countdown < 0 ) {
				endCountdown = true;
				subLevelManager.GameOver();
			}
			else {
				if( subLevelManager.ptrCountDown != null )
					subLevelManager.ptrCountDown.Text = "" + countdown;
				
				oneSec -= 1;
			}
		}
	}
	
	public virtual void CollectEnergy() {
		
		if( endCountdown || subLevelManager == null )
			return;
		
		collectedEnergy ++;
		
		// This is float division because energyNeed is a float, so 3 of 4 pickups gives 0.75.
		float progressRate = collectedEnergy/energyNeed;
		
		subLevelManager.ptrGemProgress.UpdateProgress( progressRate );
		
		for( int i = 0; i < subLevelManager.gemObjects.Length; i ++ )
		{
			Transform gemTransform = subLevelManager.gemObjects[i];
			// Gems grow linearly up to gemScale + 0.2 at full progress; with gemScale 1 and
			// progress 0.75, each gem is scaled to 1.15.
			float scaleFactor = gemScale + ( progressRate * 0.2f );
			gemTransform.localScale = new Vector3( scaleFactor, scaleFactor, scaleFactor );
			
		}
		
		// Reaching the goal stops both the countdown and further collection before RoundOver; any
		// other pickup calls GetGem.
		if( collectedEnergy >= energyNeed ) {
			endCountdown = true;
			
			subLevelManager.RoundOver();
		}
		else
			subLevelManager.GetGem();
	}
}
