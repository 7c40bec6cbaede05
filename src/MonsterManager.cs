/*
 * Spawns and tracks one group of monsters or one boss, and passes damage, fight, pause, time-stop
 * and retry calls on to whichever kind it holds. Boolean flags pick the kind: a boss flag sends
 * every dispatcher to that boss's method, specifiedCreate makes CreateMonster place one instance
 * per prefab on fixed tracks, and otherwise Update spawns waves on a clock, from finite per-prefab
 * counts or, when infinite, from timed grades. Spawned transforms are kept in monsters while
 * curNum counts those still alive. When the last one dies after spawning has finished, RoundOver
 * deregisters from the MonsterManagerFather and may end the sub-level round.
 */
using UnityEngine;
using System.Collections;
using Boo.Lang.Runtime;

[System.Serializable]
public class MonsterManager : MonoBehaviour
{
	/// <summary>
	/// When true, Update never spawns; monsters appear only through CreateMonster, one per prefab,
	/// each on the matching specifiedTrack entry.
	/// </summary>
	public bool specifiedCreate = false;
	
	/// <summary>
	/// Switches clock spawning to grade mode, in which monsterNum holds seconds per grade instead
	/// of monster counts.
	/// </summary>
	public bool infinite = false;
	/// <summary>
	/// Seconds Update waits before any clock spawning starts.
	/// </summary>
	public float appearLag = 1;
	 /// <summary>
	 /// Seconds between clock waves; in infinite mode it is overwritten from the current grade's
	 /// MonsterGrade.
	 /// </summary>
	 public float clock = 3.0F;
	 /// <summary>
	 /// Cap on living monsters counted by curNum; a wave never pushes curNum above it.
	 /// </summary>
	 public int maxNum = 4;
	 public Transform[] monsterPrefab;
	 /// <summary>
	 /// In finite mode, how many of each prefab remain to spawn (decremented as they appear); in
	 /// infinite mode, how long each grade lasts in seconds.
	 /// </summary>
	 public int[] monsterNum;
	 /// <summary>
	 /// Grade of each prefab; a finite wave draws only from the lowest-index grade that still has
	 /// monsters left.
	 /// </summary>
	 public int[] monsterGrade;
	/// <summary>
	/// Pristine snapshot taken in Awake, so RetryFreshData can restore counts after
	/// CreateNormal_Clock has decremented monsterNum.
	/// </summary>
	private int[] monsterNumCopy;
	
	public bool startFightOnCameraTrack = false;
	
	public bool isBullJay = false;
	public bool isBullKing = false;
	public bool isSeaLionQueen = false;
	public bool isIceDragon = false;
	public bool isSwordMaster = false;
	public bool isCorsair = false;
	
	/// <summary>
	/// Fixed tracks for specified and boss spawns; bosses use entry 0.
	/// </summary>
	public GameObject[] specifiedTrack;
	
	private BullKing ptrBullKing;
	private SeaLionQueen ptrSeaLionQueen;
	private IceDragon ptrIceDragon;
	private SwordMaster ptrSwordMaster;
	private Corsair ptrCorsair;
	private TrackManager ptrTrackManager;
	private float clockTimer;
	/// <summary>
	/// Living monsters this manager counts; raised by spawning, lowered by kills and RunAway.
	/// </summary>
	private int curNum;
	/// <summary>
	/// Spawned transforms; entries can become null once their objects are destroyed, which is why
	/// several loops skip null entries.
	/// </summary>
	private IList monsters;
	/// <summary>
	/// Guards CreateMonster so a manager spawns once until Clear, Retry or a finished specified
	/// round resets it.
	/// </summary>
	private bool hasCreate;
	/// <summary>
	/// Set once nothing is left to spawn; a kill can only finish the round when this is true and
	/// curNum reaches zero.
	/// </summary>
	private bool createOver;
	/// <summary>
	/// Set by Clear to stop Update spawning until RetryFreshData resets it.
	/// </summary>
	private bool stopClockCreateMonster = false;
	/// <summary>
	/// When true, CreateNormal_Specified marks each new monster with SetFightWhenCalled.
	/// </summary>
	private bool isFightWhenCalled = false;

	private SubLevelManager ptrSubLevelManager;
	
	private bool needMakeUp;
	
	
	private float appearTimer;
	private float infiniteTimer;
	/// <summary>
	/// Index into monsterPrefab and monsterNum for the current infinite grade; clamped at the last
	/// prefab.
	/// </summary>
	private int curInfiniteGrade;
	
	public virtual void FightNow()
	{
		// Only CreateNormal_Specified reads this flag, so it affects monsters created after this
		// call, not those already spawned.
		isFightWhenCalled = false;
	}
	
	
    public virtual void Awake()
	{
		// Copies values into a new array, so later decrements of monsterNum leave the snapshot
		// intact.
		monsterNumCopy = new int[monsterNum.Length];
		
		for(int i = 0; i < monsterNum.Length; i ++)
			monsterNumCopy[i] = monsterNum[i];
		
		if(infinite)
		{
			// Infinite mode takes its opening clock and maxNum from the first grade's
			// MonsterGrade; without one Awake returns early and the remaining initialisation is
			// skipped.
			MonsterGrade mg = (MonsterGrade)monsterPrefab[0].GetComponent(typeof(MonsterGrade));
			if(!mg) return;
			clock = mg.clock;
			maxNum = mg.maxNum;	
		}
			
		curNum = 0;	
		hasCreate = false;
		// Starting the timer at clock means the first wave comes as soon as appearLag has passed,
		// not clock seconds later.
		clockTimer = clock;
		
		monsters = new ArrayList();
		
		isFightWhenCalled = startFightOnCameraTrack;
	}
	
	
    public virtual void Start() 
	{
		if(!specifiedCreate)
		{
			// Clock-spawned managers need the TrackManager because Create asks it for a track for
			// each monster; specified managers never reach Create.
			ptrTrackManager = (TrackManager)GobalGameObjects.GetAt((int)GobalObjectName.TRACK_MANAGER).GetComponent(typeof(TrackManager));
			MonsterManagerFather mf = (MonsterManagerFather)transform.parent.GetComponent(typeof(MonsterManagerFather));
			mf.Add(gameObject);
		}
		
		GameObject managerObj = GobalGameObjects.GetAt((int)GobalObjectName.SUBLEVEL_MANAGER);
		ptrSubLevelManager = (SubLevelManager)managerObj.GetComponent(typeof(SubLevelManager));
	}
	
	
	/// <summary>
	/// Puts the manager back into its just-awoken state for a retry: counters and timers reset, the
	/// monster list replaced, clock spawning re-enabled, and clock managers registered with the
	/// parent again.
	/// </summary>
	public virtual void RetryFreshData()
	{
		curNum = 0;
		appearTimer = 0;
		clockTimer = clock;	
		hasCreate = false;
		createOver = false;
		stopClockCreateMonster = false;
		monsters = new ArrayList();
		
		isFightWhenCalled = startFightOnCameraTrack;
		
		if(!specifiedCreate)
		{
			ptrTrackManager = (TrackManager)GobalGameObjects.GetAt((int)GobalObjectName.TRACK_MANAGER).GetComponent(typeof(TrackManager));
			MonsterManagerFather mf = (MonsterManagerFather)transform.parent.GetComponent(typeof(MonsterManagerFather));
			mf.Add(gameObject);
		}
		
		if(infinite)
		{
			infiniteTimer = 0;
			
			curInfiniteGrade = 0;
		}
		else
		{
			// Assigns a fresh copy, so monsterNumCopy stays untouched for any later retry.
			int[] _new = new int[monsterNumCopy.Length];
			for(int i = 0; i < monsterNumCopy.Length; i ++)
				_new[i] = monsterNumCopy[i];
			
			monsterNum = _new;
		}
	}
	
	public virtual void Retry()
	{
		// RetryFreshData clears hasCreate first, which lets the boss retry methods call
		// CreateMonster again.
		RetryFreshData();
		
		if(isBullKing) RetryBullKing();
		else if(isSeaLionQueen) RetrySeaLionQueen();
		else if(isIceDragon) RetryIceDragon();
		else if(isSwordMaster) RetrySwordMaster();
		else if(isCorsair) RetryCorsair();
	}
	
	private void RetryBullKing()
	{
		CreateMonster();
		if(ptrBullKing != null)
			ptrBullKing.Retry();
		return;
	}
	
	private void RetrySeaLionQueen()
	{
		CreateMonster();
		// A Sea Lion Queen retry also respawns the Bull King through the manager object found by
		// that name.
		GameObject go = GameObject.Find("BullKingManager");
		MonsterManager mm = (MonsterManager)go.GetComponent(typeof(MonsterManager));
		mm.RetryBullKing();
		return;
	}
	
	private void RetryIceDragon()
	{	
		// Empties the global manager registry before respawning, so only the dragon's manager is
		// registered afterwards.
		MonsterManagerFather mf = (MonsterManagerFather)GobalGameObjects.GetAt((int)GobalObjectName.MONSTERMANAGER_FATHER).GetComponent(typeof(MonsterManagerFather));
		mf.Clear();
		CreateMonster();
		return;
	}
	
	private void RetrySwordMaster()
	{
	}
	
	private void RetryCorsair()
	{
		CreateMonster();
		// Resets the companion manager found by name, then disables it so its Update does not
		// clock-spawn until it is enabled again.
		GameObject go = GameObject.Find("CorsairJayManager");
		MonsterManager mm = (MonsterManager)go.GetComponent(typeof(MonsterManager));
		mm.Retry();
		mm.enabled = false;
		return;
	}
	
	
	/// <summary>
	/// Forwards a cutscene skip to the spawned boss; managers without a boss flag, or whose boss is
	/// not yet spawned, do nothing.
	/// </summary>
	public virtual void SkipMovie()
	{
		if(isBullKing) SkipMovieBullKing();
		else if(isSeaLionQueen) SkipMovieSeaLionQueen();
		else if(isIceDragon) SkipMovieIceDragon();
		else if(isSwordMaster) SkipMovieSwordMaster();
		else if(isCorsair) SkipMovieCorsair();
	}
	
	private void SkipMovieBullKing()
	{
		if(ptrBullKing != null)
			ptrBullKing.SkipMovie();
	}
	
	private void SkipMovieSeaLionQueen()
	{
		if(ptrSeaLionQueen != null)
			ptrSeaLionQueen.SkipMovie();
	}
	
	private void SkipMovieIceDragon()
	{
		if(ptrIceDragon != null)
			ptrIceDragon.SkipMovie();
	}
	
	private void SkipMovieSwordMaster()
	{
		if(ptrSwordMaster != null)
			ptrSwordMaster.SkipMovie();
	}
	
	private void SkipMovieCorsair()
	{
		if(ptrCorsair != null)
			ptrCorsair.SkipMovie();
	}
	
	
	/// <summary>
	/// Runs at most once until hasCreate is cleared; chooses the boss spawner from the flags, else
	/// the specified-track spawner.
	/// </summary>
	public virtual void CreateMonster()
	{
		if(hasCreate) return;
		
		if(isBullKing) CreateBullKing();
		else if(isSeaLionQueen) CreateSeaLionQueen();
		else if(isIceDragon) CreateIceDragon();
		else if(isSwordMaster) CreateSwordMaster();
		else if(isCorsair) CreateCorsair();
		else CreateNormal_Specified();
		 
		hasCreate = true;
	}
	
	/// <summary>
	/// Spawns one copy per prefab on specifiedTrack, leaving out the track whose index is
	/// trueBodyIndex. With trueBodyIndex 1 and three prefabs, the copies take tracks 0, 2 and 3, so
	/// specifiedTrack needs one more entry than there are prefabs.
	/// </summary>
	public virtual void CreateSwordMasterMirror(int trueBodyIndex)
	{
		if(hasCreate) return;
		
		int j = 0;
		for(int i = 0; i < monsterPrefab.Length; i ++)
		{
			Transform monster = (Transform)Instantiate(monsterPrefab[i], 
																transform.position, 
																Quaternion.identity);

			monsters.Add(monster);
			Monsters m = (Monsters)monster.GetComponent(typeof(Monsters));
			
			// Skips past the true body's track once, so every later copy shifts one track up.
			if(j == trueBodyIndex)
				j ++;
			
				m.SetTrack(specifiedTrack[j]);
				j ++;
		}
		
		// Adds the copies to any count already held, then registers with the global registry and
		// marks spawning finished.
		curNum += monsters.Count;
		
		MonsterManagerFather mf = (MonsterManagerFather)GobalGameObjects.GetAt((int)GobalObjectName.MONSTERMANAGER_FATHER).GetComponent(typeof(MonsterManagerFather));
		mf.Add(gameObject);
		
		createOver = true;
		hasCreate = true;
	}
	
	/// <summary>
	/// Spawns one clock monster, gives it the track the TrackManager hands out for its track group,
	/// links it back to this manager for later callbacks, and adds one to the sub-level progress.
	/// </summary>
	private void Create(Transform prefab)
	{
		Transform monster = (Transform)Instantiate(prefab, transform.position, Quaternion.identity);
		monsters.Add(monster);
		Monsters m = (Monsters)monster.GetComponent(typeof(Monsters));
		
		GameObject track = (GameObject)ptrTrackManager.GetTrack(m.trackGroupIndex);
		m.SetTrack(track);
		
		m.SetMonsterManager((MonsterManager)GetComponent(typeof(MonsterManager)));
		
		ptrSubLevelManager.UpdateMonsterProgress(1);
	}
	
	/// <summary>
	/// Creates every prefab at once, each on specifiedTrack with the same index, then sets curNum
	/// to the number held and marks creation finished so the first kill that brings curNum to zero
	/// ends the round.
	/// </summary>
	private void CreateNormal_Specified()
	{
		for(int i = 0; i < monsterPrefab.Length; i ++)
		{
			Transform monster = (Transform)Instantiate(monsterPrefab[i], 
																transform.position, 
																Quaternion.identity);

			monsters.Add(monster);
			Monsters m = (Monsters)monster.GetComponent(typeof(Monsters));
			
				m.SetTrack(specifiedTrack[i]);
				
				if(isFightWhenCalled)
				m.SetFightWhenCalled(true);
		}
		
		curNum = 0;
		curNum += monsters.Count;
		
		MonsterManagerFather mf = (MonsterManagerFather)GobalGameObjects.GetAt((int)GobalObjectName.MONSTERMANAGER_FATHER).GetComponent(typeof(MonsterManagerFather));
		mf.Add(gameObject);
		
		createOver = true;
	}
	
	private void CreateNormal_Clock()
	{
		if(createOver) return;
		
		// Wave size is uniform in 1..maxNum, then trimmed to the free slots: with maxNum 4 and
		// curNum 3, a draw of 3 becomes 1; with curNum 4 the wave is skipped.
		int rand = Random.Range(1, maxNum + 1);
		
		if(rand + curNum > maxNum)
		{
			rand = maxNum - curNum;
			if(rand == 0) return;
		}
		
		//先做第一遍Create
		int i;
		for(i = 0; i < monsterNum.Length; i ++)
			if(monsterNum[i] != 0)break;
		
		// The first prefab with a nonzero count decides the grade; later prefabs of that grade
		// that still have stock join the draw pool.
		int curGrade = monsterGrade[i];
		
		IList curRange = new ArrayList();
		curRange.Add(i);
		
		for(int j = i + 1; j < monsterNum.Length; j ++)
			if(monsterGrade[j] == curGrade && monsterNum[j] != 0)
				curRange.Add(j);
		
		for(int j = 0; j < rand; j ++)
		{//在curGrade中随机取值
			
			int r = UnityEngine.Random.Range(0, curRange.Count);
			int index = (int)curRange[r];
			
			// A pool entry can run out partway through a wave; the draw is then wasted, so a wave
			// may spawn fewer than rand monsters.
			if(monsterNum[index] == 0) continue;
			
			Create(monsterPrefab[index]);
			monsterNum[index] --;
			curNum ++;
		}
		
		//清除私有track
		ptrTrackManager.Clear();
		
		// Creation ends only once every count is zero; until then each clock tick spawns another
		// wave.
		for(i = 0; i < monsterNum.Length; i ++)
			if(monsterNum[i] != 0) return;
		
		createOver = true;
	}
	

	/// <summary>
	/// Spawns one wave for the current infinite grade: its MonsterGrade supplies clock, maxNum and
	/// the candidate prefabs in gradeIndex, the wave size is drawn and capped against curNum as in
	/// the finite spawner, and each monster is picked uniformly from gradeIndex. Counts are never
	/// decremented, so a grade never runs out.
	/// </summary>
	public virtual void CreateNormal_Clock_Infinite()
	{
		MonsterGrade mg = (MonsterGrade)monsterPrefab[curInfiniteGrade].GetComponent(typeof(MonsterGrade));
		if(!mg) return;
		
		clock = mg.clock;
		maxNum = mg.maxNum;	
		
		int gradeNum = mg.gradeIndex.Length;
		int rand = Random.Range(1, maxNum + 1);
		
		if(rand + curNum > maxNum)
		{
			rand = maxNum - curNum;
			if(rand == 0) return;
		}
		
		for(int j = 0; j < rand; j ++)
		{

			int r = UnityEngine.Random.Range(0, gradeNum);

			Create(mg.gradeIndex[r]);
			curNum ++;
		}
		
		//清除私有track
		ptrTrackManager.Clear();
	}

	
	private void CreateBullKing()
	{
		Transform monster = (Transform)Instantiate(monsterPrefab[0], 
																transform.position, 
																Quaternion.identity);

			if(monsters == null)
					monsters = new ArrayList();
			monsters.Add(monster);
			ptrBullKing = (BullKing)monster.GetComponent(typeof(BullKing));
			
			ptrBullKing.SetTrack(specifiedTrack[0]);
			
			// The boss body is created here only for sub-levels 6 through 13.
			if(PlayerData.SubLevel > 5 && PlayerData.SubLevel <= 13)
				ptrBullKing.CreateBody();

	}
	
	private void CreateSeaLionQueen()
	{
		Transform monster = (Transform)Instantiate(monsterPrefab[0], 
																transform.position, 
																Quaternion.identity);

			monsters.Add(monster);
			ptrSeaLionQueen = (SeaLionQueen)monster.GetComponent(typeof(SeaLionQueen));
			
			ptrSeaLionQueen.SetTrack(specifiedTrack[0]);
			
			// Bosses register with the parent's registry when spawned, so RoundOver has an entry
			// to remove.
			MonsterManagerFather mf = (MonsterManagerFather)transform.parent.GetComponent(typeof(MonsterManagerFather));
			mf.Add(gameObject);
			
			// Boss progress bars start full: Init(1), then UpdateProgress(1).
			ptrSubLevelManager.ptrSealionQueenProgress.Init(1);
			ptrSubLevelManager.ptrSealionQueenProgress.UpdateProgress(1);
	}
	
	private void CreateIceDragon()
	{
		Transform monster = (Transform)Instantiate(monsterPrefab[0], 
																transform.position, 
																Quaternion.identity);

			monsters.Add(monster);
			ptrIceDragon = (IceDragon)monster.GetComponent(typeof(IceDragon));
			
			ptrIceDragon.SetTrack(specifiedTrack[0]);
			
			MonsterManagerFather mf = (MonsterManagerFather)transform.parent.GetComponent(typeof(MonsterManagerFather));
			mf.Add(gameObject);
			
			// The snowfall and ice scene style switched on here are reversed in
			// CalcDamage_IceDragon when the dragon is finished.
			GameObject iceDragonSnow = GobalGameObjects.GetAt((int)GobalObjectName.ICEDRAGON_SNOW);	
			iceDragonSnow.particleEmitter.enabled = true;
			
			GameObject changeStyleObj = GobalGameObjects.GetAt((int)GobalObjectName.CHANGESCENESTYLE);
			ChangeSceneStyle changeStyle = (ChangeSceneStyle)changeStyleObj.GetComponent(typeof(ChangeSceneStyle));
			changeStyle.ChangeToIceStyle();
			
			ptrSubLevelManager.ptrIceDragonProgress.Init(1);
			ptrSubLevelManager.ptrIceDragonProgress.UpdateProgress(1);
	}
	
	private void CreateSwordMaster()
	{
		Transform monster = (Transform)Instantiate(monsterPrefab[0], 
																transform.position, 
																Quaternion.identity);

			monsters.Add(monster);
			ptrSwordMaster = (SwordMaster)monster.GetComponent(typeof(SwordMaster));
			
			ptrSwordMaster.SetTrack(specifiedTrack[0]);
			
			MonsterManagerFather mf = (MonsterManagerFather)transform.parent.GetComponent(typeof(MonsterManagerFather));
			mf.Add(gameObject);
			
			ptrSubLevelManager.ptrSowrdMasterProgress.Init(1);
			ptrSubLevelManager.ptrSowrdMasterProgress.UpdateProgress(1);
	}
	
	private void CreateCorsair()
	{
		Transform monster = (Transform)Instantiate(monsterPrefab[0], 
																transform.position, 
																Quaternion.identity);

			monsters.Add(monster);
			ptrCorsair = (Corsair)monster.GetComponent(typeof(Corsair));
			
			ptrCorsair.SetTrack(specifiedTrack[0]);
			
			MonsterManagerFather mf = (MonsterManagerFather)transform.parent.GetComponent(typeof(MonsterManagerFather));
			mf.Add(gameObject);
			
			ptrSubLevelManager.ptrCorsairProgress.Init(1);
			ptrSubLevelManager.ptrCorsairProgress.UpdateProgress(1);
	}
	
	
	// Update is called once per frame
    public virtual void Update() 
	{
		// Specified and cleared managers never clock-spawn.
		if(specifiedCreate || stopClockCreateMonster) return;
		
		appearTimer += Time.deltaTime;
		if(appearTimer <= appearLag) return;
		
		if(infinite)
		{
			infiniteTimer += Time.deltaTime;	
			
			// Each grade lasts monsterNum[grade] seconds; with monsterNum {30, 60}, waves use
			// grade 0 for the first 30 seconds after appearLag, then grade 1 from then on, because
			// the index is clamped at the last prefab.
			if(infiniteTimer <= monsterNum[curInfiniteGrade])
			{
				clockTimer += Time.deltaTime;
				if(clockTimer <= clock) return;
				
				CreateNormal_Clock_Infinite();
				
				// Resetting to zero, not subtracting clock, means time left over past the
				// threshold is dropped.
				clockTimer = 0;
			}
			else
			{
				// The frame that advances the grade spawns nothing and does not advance
				// clockTimer.
				curInfiniteGrade ++;
				if(curInfiniteGrade > monsterPrefab.Length - 1)
					curInfiniteGrade = monsterPrefab.Length - 1;
				
				infiniteTimer = 0;
			}
		}
		else
		{
			clockTimer += Time.deltaTime;
			if(clockTimer <= clock) return;
			
			CreateNormal_Clock();
			
			clockTimer = 0;
		}
	}
		

	/// <summary>
	/// Deregisters from the global registry. The Ice Dragon, Sword Master and Corsair end the
	/// sub-level round at once; other managers end it only when no registered manager remains.
	/// </summary>
	private void RoundOver()
	{
		MonsterManagerFather mf = (MonsterManagerFather)GobalGameObjects.GetAt((int)GobalObjectName.MONSTERMANAGER_FATHER).GetComponent(typeof(MonsterManagerFather));
		mf.Remove(gameObject);
		
		if(isIceDragon || isSwordMaster || isCorsair)
			ptrSubLevelManager.RoundOver();
		else if(mf.GetLength() == 0)
			ptrSubLevelManager.RoundOver();
		
	}
	

	

	
	/// <summary>
	/// Applies an attack to every held monster. A directly hit monster takes full damage; others
	/// take linear falloff, and those at or beyond range take none. With damage 100, range 4 and
	/// distance 1 the share is (4 - 1) / 4 * 100 = 75.
	/// </summary>
	public virtual void CalcDamage(Vector3 pos, float damage, float range, Buff buff, Transform hitedMonster)
	{
		for(int i = 0; i < monsters.Count; i ++)
		{
			if((Transform)monsters[i] == null) continue;
			
			Transform monster = (Transform)monsters[i];
			
			float delt =0;
			
			// A Corsair manager passes full damage to every held entry whenever any monster was
			// directly hit, ignoring distance.
			if(isCorsair && hitedMonster != null)
				delt = damage;
			else if(hitedMonster == monster)
				delt = damage;
			else
			{
				float dis = Vector3.Distance(monster.position, pos);
				if(dis >= range) continue;
				delt = (range - dis) / range * damage;
			}

			if(isBullKing) CalcDamage_BullKing(monster, delt);
			else if(isSeaLionQueen) CalcDamage_SeaLionQueen(monster, delt);
			else if(isIceDragon) CalcDamage_IceDragon(monster, delt);
			else if(isSwordMaster) CalcDamage_SwordMaster(monster, delt);
			else if(isCorsair) CalcDamage_Corsair(monster, delt);
			else CalcDamage_Normal(monster, delt, buff);
			
		}
	}
	
	/// <summary>
	/// Routes damage-over-time from a debuff through the same per-kind handlers without applying a
	/// further buff.
	/// </summary>
	public virtual void ClacDamageFromDebuff(Transform monsterTrans, float damValue)
	{
		if(isBullKing) CalcDamage_BullKing(monsterTrans, damValue);
		else if(isSeaLionQueen) CalcDamage_SeaLionQueen(monsterTrans, damValue);
		else if(isIceDragon) CalcDamage_IceDragon(monsterTrans, damValue);
		else if(isSwordMaster) CalcDamage_SwordMaster(monsterTrans, damValue);
		else if(isCorsair) CalcDamage_Corsair(monsterTrans, damValue);
		else CalcDamage_Normal(monsterTrans, damValue, Buff.None);
	}
	
	private void CalcDamage_Normal(Transform monsterTrans, float damValue, Buff buff)
	{
		Monsters monster = (Monsters)monsterTrans.gameObject.GetComponent(typeof(Monsters));
		
		// When Attacked returns true the monster is counted as dead; otherwise a surviving monster
		// receives the buff through its DeBuff component, if it has one.
		if(monster.Attacked(damValue))
		{
			curNum --;
			if(curNum == 0 && createOver)
			{
				monsters.Clear();

				
				RoundOver();
				
				// Clearing hasCreate lets a specified manager be created again by a later
				// CreateMonster call.
				if(specifiedCreate)
					hasCreate = false;
				
				if(isBullJay)
				{
					// A manager flagged isBullJay tells the Bull King, found by tag, once its
					// group is wiped out.
					BullKing bullKing = (BullKing)GameObject.FindWithTag("BullKing").GetComponent(typeof(BullKing));
					bullKing.CallJayOff();
				}
			}
		}
		else
		{
			if(buff != Buff.None)
			{
				DeBuff db = (DeBuff)monsterTrans.gameObject.GetComponent(typeof(DeBuff));
				
				if(db != null) 
					db.Buffed(buff, gameObject);
			}
		}
		
	}
	
	private void CalcDamage_BullKing(Transform monsterTrans, float damValue)
	{
		BullKing bullking = (BullKing)monsterTrans.gameObject.GetComponent(typeof(BullKing));
		// Boss Attacked returns a list: entry 0 is the remaining-health fraction for the progress
		// bar, entry 1 is true once the boss is finished.
		IList arr = bullking.Attacked(damValue);
		float percent = (float)arr[0];
		ptrSubLevelManager.ptrBullKingProgress.UpdateProgress(percent);
		
		if((bool)arr[1])
		{
			ptrSubLevelManager.ptrBullKingProgress.Init(0);
			RoundOver();
		}
	}
	
	private void CalcDamage_SeaLionQueen(Transform monsterTrans, float damValue)
	{
		SeaLionQueen seaLionQueen = (SeaLionQueen)monsterTrans.gameObject.GetComponent(typeof(SeaLionQueen));
		IList arr = seaLionQueen.Attacked(damValue);
		float percent = (float)arr[0];
		ptrSubLevelManager.ptrSealionQueenProgress.UpdateProgress(percent);
		
		if((bool)arr[1])
		{
			ptrSubLevelManager.ptrSealionQueenProgress.Init(0);
			RoundOver();
		}
	}
	
	private void CalcDamage_IceDragon(Transform monsterTrans, float damValue)
	{
		IceDragon iceDragon = (IceDragon)monsterTrans.gameObject.GetComponent(typeof(IceDragon));
		IList arr = iceDragon.Attacked(damValue);
		float percent = (float)arr[0];
		ptrSubLevelManager.ptrIceDragonProgress.UpdateProgress(percent);
		
		if((bool)arr[1])
		{
			ptrSubLevelManager.ptrIceDragonProgress.Init(0);
			monsters.Clear();
			
			RoundOver();
			
			// Removes itself from the parent's registry as well as the global one that RoundOver
			// used.
			MonsterManagerFather mf = (MonsterManagerFather)transform.parent.GetComponent(typeof(MonsterManagerFather));
			mf.Remove(gameObject);
			
			GameObject iceDragonSnow = GobalGameObjects.GetAt((int)GobalObjectName.ICEDRAGON_SNOW);	
			iceDragonSnow.active = false;
			
			GameObject changeStyleObj = GobalGameObjects.GetAt((int)GobalObjectName.CHANGESCENESTYLE);
			ChangeSceneStyle changeStyle = (ChangeSceneStyle)changeStyleObj.GetComponent(typeof(ChangeSceneStyle));
			changeStyle.ChangeToGrassStyle();
		}
	}
	
	private void CalcDamage_SwordMaster(Transform monsterTrans, float damValue)
	{
		SwordMaster swordMaster = (SwordMaster)monsterTrans.gameObject.GetComponent(typeof(SwordMaster));
		IList arr = swordMaster.Attacked(damValue);
		float percent = (float)arr[0];
		ptrSubLevelManager.ptrSowrdMasterProgress.UpdateProgress(percent);
		
		if((bool)arr[1])
		{
			ptrSubLevelManager.ptrSowrdMasterProgress.Init(0);
			monsters.Clear();
			RoundOver();
			
			MonsterManagerFather mf = (MonsterManagerFather)transform.parent.GetComponent(typeof(MonsterManagerFather));
			mf.Remove(gameObject);
		}
	}
	
	private void CalcDamage_Corsair(Transform monsterTrans, float damValue)
	{
		Corsair corsair = (Corsair)monsterTrans.gameObject.GetComponent(typeof(Corsair));
		IList arr = corsair.Attacked(damValue);
		float percent = (float)arr[0];
		ptrSubLevelManager.ptrCorsairProgress.UpdateProgress(percent);
		
		if((bool)arr[1])
		{
			ptrSubLevelManager.ptrCorsairProgress.Init(0);
			monsters.Clear();
			RoundOver();
			
			MonsterManagerFather mf = (MonsterManagerFather)transform.parent.GetComponent(typeof(MonsterManagerFather));
			mf.Remove(gameObject);
		}
	}
	
	
	/// <summary>
	/// Sends the fight command to the held boss or to every held monster; call it after
	/// CreateMonster, since the boss methods read monsters[0].
	/// </summary>
	public virtual void StartFight()
	{
		if(isBullKing) StartFight_BullKing();
		else if(isSeaLionQueen) StartFight_SeaLionQueen();
		else if(isIceDragon) StartFight_IceDragon();
		else if(isSwordMaster) StartFight_SwordMaster();
		else if(isCorsair) StartFight_Corsair();
		else StartFight_Normal();
	}
	
	private void StartFight_Normal()
	{
		for(int i = 0; i < monsters.Count; i ++)
		{
			Transform monster = (Transform)monsters[i];
			Monsters m = (Monsters)monster.gameObject.GetComponent(typeof(Monsters));
			m.Fight();
		}
	}
	
	
	private void StartFight_BullKing()
	{
		// A destroyed Bull King entry reads as null, so the live boss is found again by tag before
		// fighting.
		if((Transform)monsters[0] == null) monsters[0] = GameObject.FindWithTag("BullKing").transform;
		
		Transform monster = (Transform)monsters[0];
		BullKing bullKing = (BullKing)monster.gameObject.GetComponent(typeof(BullKing));
		bullKing.Fight();
		
		MonsterManagerFather mf = (MonsterManagerFather)transform.parent.GetComponent(typeof(MonsterManagerFather));
		mf.Add(gameObject);
		
		// A revived Bull King keeps its current progress bar; only a first fight resets it to
		// full.
		if(!bullKing.isRevived)
		{
			ptrSubLevelManager.ptrBullKingProgress.Init(1);
			ptrSubLevelManager.ptrBullKingProgress.UpdateProgress(1);
		}
	}
	
	private void StartFight_SeaLionQueen()
	{
		Transform monster = (Transform)monsters[0];
		SeaLionQueen seaLionQueen = (SeaLionQueen)monster.gameObject.GetComponent(typeof(SeaLionQueen));
		seaLionQueen.Fight();
	}
	
	private void StartFight_IceDragon()
	{
		Transform monster = (Transform)monsters[0];
		IceDragon iceDragon = (IceDragon)monster.gameObject.GetComponent(typeof(IceDragon));
		iceDragon.Fight();
	}
	
	private void StartFight_SwordMaster()
	{
		Transform monster = (Transform)monsters[0];
		SwordMaster swordMaster = (SwordMaster)monster.gameObject.GetComponent(typeof(SwordMaster));
		swordMaster.Fight();
	}
	
	private void StartFight_Corsair()
	{
		Transform monster = (Transform)monsters[0];
		Corsair corsair = (Corsair)monster.gameObject.GetComponent(typeof(Corsair));
		corsair.Fight();
	}
	
	
	/// <summary>
	/// Destroys held monsters and resets creation flags. Bull King, Sea Lion Queen and Sword Master
	/// have their model destroyed by the boss itself; any other manager destroys its monster
	/// objects directly and also stops clock spawning until a retry.
	/// </summary>
	public virtual void Clear()
	{
		if(isBullKing) ClearBullKing();
		else if(isSeaLionQueen) ClearSeaLionQueen();
		else if(isSwordMaster) ClearSwordMaster();
		else 
		{
			for(int i = 0; i < monsters.Count; i ++)
			{
				Transform monster = (Transform)monsters[i];
				if(monster != null)
					Destroy(monster.gameObject);
			}
			monsters.Clear();
			
			hasCreate = false;
			createOver = false;
			stopClockCreateMonster = true;
		}
		
	}
	
	public virtual void ClearBullKing()
	{
		// Nothing held means nothing to destroy, so a repeated Clear does nothing.
		if(monsters.Count == 0) return;
		ptrBullKing.DestroyModel();
		
		monsters.Clear();
		hasCreate = false;
		createOver = false;
	}
	
	public virtual void ClearSeaLionQueen()
	{
		if(monsters.Count == 0) return;
		ptrSeaLionQueen.DestroyModel();
		
		monsters.Clear();
		hasCreate = false;
		createOver = false;
	}
	
	public virtual void ClearSwordMaster()
	{
		if(monsters.Count == 0) return;
		ptrSwordMaster.DestroyModel();
		
		monsters.Clear();
		hasCreate = false;
		createOver = false;
	}
	


	/// <summary>
	/// For any boss flag this returns without effect; otherwise TimeStop_Normal freezes or resumes
	/// each living monster.
	/// </summary>
	public virtual void TimeStop(bool _bool)
	{
		if(isBullKing || isSeaLionQueen || isIceDragon || isSwordMaster || isCorsair) return;
		
		if(isBullKing) TimeStop_BullKing(_bool);
		else if(isSeaLionQueen) TimeStop_SeaLionQueen(_bool);
		else if(isIceDragon) TimeStop_IceDragon(_bool);
		else if(isSwordMaster) TimeStop_SwordMaster(_bool);
		else if(isCorsair) TimeStop_Corsair(_bool);
		else TimeStop_Normal(_bool);
	}
	
	
	public virtual void TimeStop_BullKing(bool _bool)
	{
		Transform monster = (Transform)monsters[0];
		BullKing bullKing = (BullKing)monster.gameObject.GetComponent(typeof(BullKing));
		if(_bool) bullKing.TimeStop();
		else bullKing.TimeResume();
	}
	
	public virtual void TimeStop_SeaLionQueen(bool _bool)
	{
		Transform monster = (Transform)monsters[0];
		SeaLionQueen seaLionQueen = (SeaLionQueen)monster.gameObject.GetComponent(typeof(SeaLionQueen));
		if(_bool) seaLionQueen.TimeStop();
		else seaLionQueen.TimeResume();
	}
	
	public virtual void TimeStop_IceDragon(bool _bool)
	{
		Transform monster = (Transform)monsters[0];
		IceDragon iceDragon = (IceDragon)monster.gameObject.GetComponent(typeof(IceDragon));
		if(_bool) iceDragon.TimeStop();
		else iceDragon.TimeResume();
	}
	
	public virtual void TimeStop_SwordMaster(bool _bool)
	{
		Transform monster = (Transform)monsters[0];
		SwordMaster swordMaster = (SwordMaster)monster.gameObject.GetComponent(typeof(SwordMaster));
		if(_bool) swordMaster.TimeStop();
		else swordMaster.TimeResume();
	}
	
	public virtual void TimeStop_Corsair(bool _bool)
	{
		Transform monster = (Transform)monsters[0];
		Corsair corsair = (Corsair)monster.gameObject.GetComponent(typeof(Corsair));
		if(_bool) corsair.TimeStop();
		else corsair.TimeResume();
	}
	
	public virtual void TimeStop_Normal(bool _bool)
	{
		for(int i = 0; i < monsters.Count; i ++)
		{
			if((Transform)monsters[i] == null) continue;
			
			Transform monsterTrans = (Transform)monsters[i];
			Monsters monster = (Monsters)monsterTrans.gameObject.GetComponent(typeof(Monsters));
			
			if(_bool) monster.TimeStop();
			else monster.TimeResume();
		}
	}

	
	/// <summary>
	/// Pause and unpause go to the held boss or to every living normal monster; boss variants read
	/// monsters[0] and need a spawned boss.
	/// </summary>
	public virtual void Pause(bool _bool)
	{
		if(isBullKing) Pause_BullKing(_bool);
		else if(isSeaLionQueen) Pause_SeaLionQueen(_bool);
		else if(isIceDragon) Pause_IceDragon(_bool);
		else if(isSwordMaster) Pause_SwordMaster(_bool);
		else if(isCorsair) Pause_Corsair(_bool);
		else Pause_Normal(_bool);
	}
	
	public virtual void Pause_BullKing(bool _bool)
	{
		Transform monster = (Transform)monsters[0];
		BullKing bullKing = (BullKing)monster.gameObject.GetComponent(typeof(BullKing));
		bullKing.Pause(_bool);
	}
	
	public virtual void Pause_SeaLionQueen(bool _bool)
	{
		Transform monster = (Transform)monsters[0];
		SeaLionQueen seaLionQueen = (SeaLionQueen)monster.gameObject.GetComponent(typeof(SeaLionQueen));
		seaLionQueen.Pause(_bool);
	}
	
	public virtual void Pause_IceDragon(bool _bool)
	{
		Transform monster = (Transform)monsters[0];
		IceDragon iceDragon = (IceDragon)monster.gameObject.GetComponent(typeof(IceDragon));
		iceDragon.Pause(_bool);
	}
	
	public virtual void Pause_SwordMaster(bool _bool)
	{
		Transform monster = (Transform)monsters[0];
		SwordMaster swordMaster = (SwordMaster)monster.gameObject.GetComponent(typeof(SwordMaster));
		swordMaster.Pause(_bool);
	}
	
	public virtual void Pause_Corsair(bool _bool)
	{
		Transform monster = (Transform)monsters[0];
		Corsair corsair = (Corsair)monster.gameObject.GetComponent(typeof(Corsair));
		corsair.Pause(_bool);
	}
	
	public virtual void Pause_Normal(bool _bool)
	{
		for(int i = 0; i < monsters.Count; i ++)
		{
			if((Transform)monsters[i] == null) continue;
			
			Transform monsterTrans = (Transform)monsters[i];
			Monsters monster = (Monsters)monsterTrans.gameObject.GetComponent(typeof(Monsters));
			
			monster.Pause(_bool);
		}
	}
	
	
	
	/// <summary>
	/// Frees a wave slot for a monster that left without being killed; it does not check for round
	/// end.
	/// </summary>
	public virtual void RunAway()
	{
		curNum --;
	}
	
	
	/// <summary>
	/// The tutorial handlers use fixed list positions: index 0 for shooting, 1 to 3 for injection
	/// and 4 for the shield, so the list needs at least five spawned entries in that order.
	/// </summary>
	public virtual void Teach_Shoot()
	{
		Transform monster = (Transform)monsters[0];
		Monsters m = (Monsters)monster.GetComponent(typeof(Monsters));
		m.Teach_Shoot();
	}
	
	public virtual void Teach_Injection()
	{
		for(int i = 1; i < 4; i ++)
		{
			if((Transform)monsters[i] == null) continue;
			
			Transform monster = (Transform)monsters[i];
			Monsters m = (Monsters)monster.GetComponent(typeof(Monsters));
			m.Teach_Injection();
		}
	}
	
	public virtual void Teach_Shield()
	{
		Transform monster = (Transform)monsters[4];
		Monsters m = (Monsters)monster.GetComponent(typeof(Monsters));
		m.Teach_Shield();
	}
	
}
