/*
 * Ends the travel sequence of curSubLevel through TravelEnd, then spawns monsters based on the
 * stage flags. The flags are checked in the order stage1, stage2, stage3, boss, and only the first
 * true flag acts. stage1 spawns from every listed manager and the boss manager, stage2 spawns the
 * boss and skips the movie, and boss only skips the movie.
 */
using UnityEngine;

[System.Serializable]
public class gui_Skip : MonoBehaviour {
	
	public GameObject[] monsterManagers;
	public GameObject bossManager;
	public GameObject curSubLevel;
	public MonsterManagerFather ptrMonsterManagerFather;
	
	private float rectX;
	private float rectY;
	
	private float width;
	private float height;
	
	public bool stage1;
	public bool stage2;
	public bool stage3;
	public bool boss;
	
	public gui_Skip()
	{
	
	}
	
	// Use this for initialization
	
	public virtual void Start () {
	}
	
	public virtual void Skip () {
	
		SubLevel sl = curSubLevel.GetComponent<SubLevel>();
		sl.TravelEnd();
		
		MonsterManager mmLogic;
		
		if( stage1 )
		{
			for( int i = 0; i < monsterManagers.Length ; i ++ )
			{
				GameObject mm = monsterManagers[i];
				
				mmLogic = mm.GetComponent<MonsterManager>();
				mmLogic.CreateMonster();
			}
			
			if( bossManager != null )
			{
				mmLogic = bossManager.GetComponent<MonsterManager>();
				mmLogic.CreateMonster();
			}
		}
		else if( stage2 )
		{
			if( bossManager != null )
			{
				mmLogic = bossManager.GetComponent<MonsterManager>();
				mmLogic.CreateMonster();
				// In stage2, the movie is skipped only when a boss manager is set.
				ptrMonsterManagerFather.SkipMovie();
			}
		}
		else if( stage3 )
		{
			// nothing
		}
		else if( boss )
		{
			ptrMonsterManagerFather.SkipMovie();
		}
	}
	
}
