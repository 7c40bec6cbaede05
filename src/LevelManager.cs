/*
 * Maps the saved level number onto scene names and loads scenes for a new game, a resume, a
 * survival stage or the next level. DontDestroyOnLoad keeps this object alive across scene loads,
 * so these calls keep working from later scenes. The name tables are filled in Start, so the load
 * methods need Start to have run first. Each load method first triggers the LoadingMenu on the
 * object named "Loading", and most of them set the static isResume flag before loading.
 */
using System;
using UnityEngine;
using System.Collections;

[System.Serializable]
public class LevelManager : MonoBehaviour {
	
	private string[] levelName;
	private string[] levelName_Pad;
	private string[] levelName_Survival;
	private string[] levelName_Survival_Pad;
	
	/// <summary>
	/// True only after Resume is called; NewGame and Survival set it back to false.
	/// </summary>
	public static bool isResume;	// DIFFRENT FROM DIRECT LOADING
	
	public LevelManager()
	{
	}
	
	public virtual void Awake () {
		// Saved player data is restored only when a "Level" key exists in player prefs.
		if(PlayerPrefs.HasKey("Level"))
			PlayerData.GetData();
	}
	
	public virtual void Start () {
		
		DontDestroyOnLoad( this );
		// The index matches PlayerData.Level: 0 to 2 are the three story stages and 3 is the end
		// menu, which SubLevel.TravelEnd reaches by capping Level at 3.
		levelName = new string[4];
		
		levelName[0] = "1. burning village";
		levelName[1] = "2. save the village";
		levelName[2] = "3. ocean";
		levelName[3] = "EndMenu";
		
		levelName_Survival = new string[3];
		
		levelName_Survival[0] = "1. burning village_Survival";
		levelName_Survival[1] = "2. save the village_Survival";
		levelName_Survival[2] = "3. ocean_Survival";
		
		levelName_Pad = new string[4];
		levelName_Pad[0] = "1. burning village_Pad";
		levelName_Pad[1] = "2. save the village_Pad";
		levelName_Pad[2] = "3. ocean_Pad";
		levelName_Pad[3] = "EndMenu";
		
		levelName_Survival_Pad = new string[3];
		levelName_Survival_Pad[0] = "1. burning village_Survival_Pad";
		levelName_Survival_Pad[1] = "2. save the village_Survival_Pad";
		levelName_Survival_Pad[2] = "3. ocean_Survival_Pad";
	}
	
	public virtual void NewGame()
	{
		LoadingMenu ptrLoading = GameObject.Find("Loading").GetComponent<LoadingMenu>();
		ptrLoading.Loading();
		
		isResume = false;
		
		PlayerData.DeleteGameData();
		
		PlayerData.ResetData();
		PlayerPrefs.SetInt("Level", PlayerData.Level);
		
		string loadLevelName;
		
		loadLevelName = levelName[0];
		
		
		Application.LoadLevel( loadLevelName );
	}
	
	public virtual IEnumerator Resume() {
		
		LoadingMenu ptrLoading = GameObject.Find("Loading").GetComponent<LoadingMenu>();
		ptrLoading.Loading();
		
		isResume = true;
		string loadLevelName;

		// For example, a saved Level of 1 loads "2. save the village"; the saved sub level is
		// applied once the scene is loaded.
		loadLevelName = levelName[PlayerData.Level];

		AsyncOperation async = Application.LoadLevelAsync( loadLevelName );
        yield return async;
		
		
		// Waits a fixed three seconds after the async load before looking up SubLevelManager in
		// the new scene.
		yield return new WaitForSeconds( 3 );
		
		GameObject subLevelManager = GameObject.Find( "SubLevelManager" );
		if( subLevelManager != null )
		{
			SubLevelManager ptrSubLevel = subLevelManager.GetComponent<SubLevelManager>();
			
			print("sublevel is "+PlayerData.SubLevel);
			ptrSubLevel.LoadLevel( PlayerData.SubLevel );
		}
	}
	
	public virtual void Survival( int index ) {
		LoadingMenu ptrLoading = GameObject.Find("Loading").GetComponent<LoadingMenu>();
		ptrLoading.Loading();

		isResume = false;
		
		string loadLevelName;
		
		// The index is 1-based: Survival(1) loads "1. burning village_Survival", and only 1 to 3
		// fall inside the three-entry table.
		loadLevelName = levelName_Survival[index-1];
			
		Application.LoadLevel( loadLevelName );
	}
	
	public virtual void NextLevel() {
		
		LoadingMenu ptrLoading = GameObject.Find("Loading").GetComponent<LoadingMenu>();
		ptrLoading.Loading();
		
		string loadLevelName;
		
		loadLevelName = levelName[PlayerData.Level];
		
		Application.LoadLevel( loadLevelName );
	}
}
