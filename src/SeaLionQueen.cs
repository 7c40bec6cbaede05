/*
 * Runs a flying boss through a scripted track, then a combat phase, while tracking its health and
 * its link to a BullKing ally. SetTrack must assign the track before Start, because Start reads
 * the waypoints to pick its first destination. In the non-Attack states, Update follows the
 * waypoints at speed and plays "revive" once at the end. After Fight switches to Attack, it flies
 * between WanderManager positions at moveSpeed and stands for a random time at each one. Attacked
 * lowers curHP, enters attack mode at half health and calls Dead at zero, while
 * TimeStop/TimeResume save and restore the state and Fall/Falling drop the model until a raycast
 * hits "mountain".
 */
using System;
using UnityEngine; 

[Serializable]
public class SeaLionQueen : MonoBehaviour
{
  
  /// <summary>
  /// Maximum health: curHP starts from it, and Attacked reports curHP/HP as a ratio.
  /// </summary>
  public float HP = 100; 
  /// <summary>
  /// Per-second step used while following the track; moveSpeed replaces it in the Attack state.
  /// </summary>
  public float speed = 1; 
  public float moveSpeed = 10; 
  public float attackRange = 10.0f;
  public float attack = 3.0f;
  public Transform bulletPrefab;
  public Material attackModeMat;
  public Transform iceExplo;
  public AudioClip attackedSound;
  public AudioClip deadSound;
  public AudioClip groundSound;
  public AudioClip changeStateSound;
  private float curHP;
  /// <summary>
  /// Starts in Drama, so Update follows the track until Fight or SkipMovie sets Attack.
  /// </summary>
  private BossState  state = BossState.Drama;
  private int  trackIndex = 0;
  private Transform  destination;
  private Transform  attackTarget;
  private Track  trackScript;
  private GameObject track;
  private Vector3  moveDirection;
  private CharacterController  controller;
  /// <summary>
  /// Selects the arrival animation: 0 plays "treat", 1 plays "queenAtk". Only ChangeToAttackMode
  /// sets it to 1, and SkipMovie resets it to 0.
  /// </summary>
  private int  attackType = 0;
  private Transform  bulletPoint;
  public Transform reviveCirclePrefab;
  public Transform revivedPrefab;
  public Transform healPrefab;
  private bool  hasReviveBullKing = false; 
  private GameObject  bullKing;
  private BullKing  ptrBullKing;
  private Transform  reviveCircleEffect; 
  private WanderManager  ptrWanderManager;
  /// <summary>
  /// While true, Update does no movement. Only in the Attack state does it clear itself after
  /// standTime; otherwise SkipMovie clears it.
  /// </summary>
  private bool  bStand = false; 
  public float standTimeMax;
  public float standTimeMin;
  private float  standCounter = 0;
  private float  standTime; 
  private GameObject  wanderDest; 
  private HPTextControl  ptrHPText; 
  private BossState  lastState;
  /// <summary>
  /// Dead or already-stopped bosses return early, so lastState is never overwritten with TimeStop.
  /// </summary>
  public virtual void TimeStop(){
    if (state == BossState.Dead || state == BossState.TimeStop)
      return;
    lastState = state; 
    state = BossState.TimeStop; 
    foreach (AnimationState item in animation)
    {
        item.speed = 0;
    }

   } 
  public virtual void TimeResume(){
    if (state != BossState.TimeStop)
      return;
    state = lastState; 
    foreach ( AnimationState item in animation){
      item.speed = 1;
    }
   } 

  /// <summary>
  /// Ignored during TimeStop so it cannot restart animations that TimeStop froze; true sets speed
  /// 0, false sets 1.
  /// </summary>
  public virtual void Pause(bool _bool){
    if (state == BossState.TimeStop)
      return;
    float value;
    if (_bool == true)
      value = 0;
    else
      value = 1;
    foreach ( AnimationState item in animation){
      item.speed = value;
    }
  } 

  public virtual void Start(){
    wanderDest = new GameObject ();
    curHP = HP;         
    animation.Play("fly");
    attackType = 0;
    attackTarget = GobalGameObjects.GetAt(5).transform; 
        // SetTrack has already advanced trackIndex to 1, so with two or more waypoints the boss
        // heads for the second one; otherwise it flies straight at the target.
        if(trackScript.monsterTrack.Length>1)
            destination = trackScript.monsterTrack[trackIndex].transform;
        else 
            destination = attackTarget;
    bullKing = GameObject.FindWithTag("BullKing"); 
    ptrBullKing = (BullKing)bullKing.GetComponent (typeof(BullKing));

    Component[] children = gameObject.GetComponentsInChildren(typeof(CharacterController));
    // Keeps the last CharacterController found among the children.
    foreach(CharacterController child in children)
    {
      controller = child;
    }

    children = gameObject.GetComponentsInChildren(typeof(Transform));
    foreach(Transform child in children)
    {
          if(child.name == "BulletPoint")
          {
                  bulletPoint = child;
                  break;
          }
    }


    ptrWanderManager = (WanderManager)GetComponent (typeof(WanderManager)); 
    ptrHPText = (HPTextControl)GobalGameObjects.GetAt(9).GetComponent(typeof (HPTextControl));
  } 

  public virtual void Render(bool _bool){
      Component[] children = gameObject.GetComponentsInChildren(typeof(SkinnedMeshRenderer));
      foreach(SkinnedMeshRenderer child in children)
      {
             child.enabled = _bool;
      }
   } 

  private  void  Move(){
    animation.Play("fly");
    moveDirection = destination.position - transform.position;  
    // Returns before normalizing when already at the destination, leaving position and rotation
    // unchanged.
    if(moveDirection == Vector3.zero)
      return;
    moveDirection =  moveDirection.normalized;   
         Vector3 finalDirection = Vector3.zero;
        // Only in Attack does the boss turn to face its motion. Example: moveSpeed 10 at deltaTime
        // 0.02 gives 0.2 units per frame.
        if(state == BossState.Attack)
        {
              transform.rotation = Quaternion.LookRotation(moveDirection, Vector3.up);  
              finalDirection = moveDirection * moveSpeed * Time.deltaTime;
        }
        else
          finalDirection = moveDirection * speed * Time.deltaTime;
    transform.position = transform.position + finalDirection;
  } 
  public virtual void Update(){
    if(state == BossState.TimeStop)
      return;
    // Checked before the Dead test, so a boss that dies mid-fall still finishes falling.
    if(isFall)
    {
      Falling();
      return;
    }
    if(state == BossState.Dead)
      return;
    if(bStand)
    {
      if(state == BossState.Attack)
      {
        standCounter += Time.deltaTime; 
        if(standCounter > standTime)
        {
          bStand = false;  
          standCounter = 0;
        }
      }
      return;
    }
    if(state == BossState.Attack)
    {
      // When element 0 is true, element 1 is a position copied into wanderDest and used as the
      // next destination. When it is false, the boss keeps flying toward the current destination.
      var dest = ptrWanderManager.GetDestination();
      if((bool)dest[0] == false)
      {
        Move();
        // Arrival means the distance is less than one frame's step, e.g. under 0.2 units at 10
        // units/s and 0.02 s.
        if((moveSpeed * Time.deltaTime) > Vector3.Distance(destination.position, transform.position))
        {
          Vector3 lookDir = attackTarget.position - transform.position;
          // Zeroing y keeps the turn around the vertical axis only.
          lookDir.y = 0; 
          transform.rotation = Quaternion.LookRotation(lookDir, Vector3.up);
          ptrWanderManager.Arrive(); 

                        if(attackType == 0)
                    animation.Play("treat");
                        else if(attackType == 1)
                             animation.Play("queenAtk");
          bStand = true;  
          standTime = UnityEngine.Random.Range (standTimeMin, standTimeMax); 
        }
      }
      else
      {
        Transform tmpTrans = wanderDest.transform; 
        tmpTrans.position = (Vector3)dest[1];
        destination = tmpTrans;  
      }
    }
    else
    {
      Move();
      // On arrival it snaps to the waypoint's exact position and rotation, then advances. Past the
      // last waypoint it stands, and plays "revive" only if BullKing has not yet been revived.
      if((speed * Time.deltaTime) > Vector3.Distance(destination.position, transform.position))
      {
        transform.position = destination.position;
        transform.rotation = destination.rotation;
        trackIndex++;
        if(trackIndex >= trackScript.monsterTrack.Length)
        {
          bStand = true;
          if(hasReviveBullKing == false)
            animation.Play("revive");
        }
        else
           destination = trackScript.monsterTrack[trackIndex].transform;
      } 
    }
  } 


  public virtual void Dead(){ 
    // Resuming first restores animation speed to 1 so "die" actually plays. The Dead state then
    // stops Update, unless falling, and makes Attacked report no kill.
    TimeResume();
    trackIndex = 0;
    state = BossState.Dead; 
    Destroy(controller); 
    animation.Play("die"); 
  } 

  /// <summary>
  /// Places the boss on waypoint 0 and leaves trackIndex at 1. Returns early if the group has no
  /// Track component.
  /// </summary>
  public virtual void  SetTrack(GameObject trackGroup){
    track = trackGroup;
    trackScript = (Track)track.GetComponent(typeof (Track));
    if(trackScript == null)
        return; 
    if(trackScript.monsterTrack.Length > 0)
    {
      trackIndex = 0;
      transform.position = trackScript.monsterTrack[trackIndex].transform.position; 
            transform.rotation = trackScript.monsterTrack[trackIndex].transform.rotation; 
            trackIndex++;
    }
  } 

  public virtual Transform  GetBirthTransform(){
    return transform; 
  } 

  public virtual void Attack(){
    var bullet = (Transform)Instantiate (bulletPrefab, bulletPoint.position, bulletPoint.rotation);
    var bulletScript = (MonsterBullet)(bullet.GetComponent(typeof(MonsterBullet))); 
    // Passes the target's position at the moment of firing together with the attack value.
    bulletScript.Init(bulletPoint.position, attackTarget.position, attack); 
  } 
  public virtual void ChangeToAttackMode(){ 
    // Switches away from "treat" so it does not keep playing. The material swap and ice burst
    // happen only the first time, but the sound plays on every call while PlayerData.Audio is 1.
    if(animation.IsPlaying("treat") == true)
      animation.Play("idle"); 

    if(attackType != 1)
    {
      attackType = 1; 
          SkinnedMeshRenderer skinnedRenderer = (SkinnedMeshRenderer)gameObject.GetComponentInChildren(typeof (SkinnedMeshRenderer)); 
          skinnedRenderer.material = attackModeMat; 
      Instantiate (iceExplo, transform.position, Quaternion.identity);
    }
    if(changeStateSound != null && PlayerData.Audio == 1)
        audio.PlayOneShot(changeStateSound);
  } 

  /// <summary>
  /// Returns [health ratio, killed by this hit]. Example: HP 100, curHP 60, damage 15 leaves curHP
  /// 45, giving [0.45, false], and attack mode starts because 45 ≤ 50. A Dead boss returns its
  /// unchanged ratio and false.
  /// </summary>
  public virtual UnityScript.Lang.Array Attacked(float damValue){ 
    UnityScript.Lang.Array aUV = new UnityScript.Lang.Array();
    float result = curHP/HP;
    aUV[0] = result;
    if(state == BossState.Dead)
    { 
      aUV[1] = false;
      return aUV;
    }
    curHP -= damValue; 
    result = curHP/HP;
    aUV[0] = result;
    ptrHPText.ReduceHPOnUI(transform, (int)(damValue));
    if(curHP <= 0.5f * HP)
    { 
      if(attackType != 1)
        ChangeToAttackMode(); 
    }
    if(curHP <= 0)
    { 
     Dead(); 
     aUV[1] = true;
     return aUV;
    }
    else
    { 
     aUV[1] = false;
     return aUV;
    }
  } 

  public virtual void  Fight(){ 
    state = BossState.Attack;  
    animation.Play("fly");
        // Starts WanderManager, which Update then polls through GetDestination every Attack frame.
        ptrWanderManager.StartWnader(1);
  } 

  public virtual void  ReviveBullKing(){ 
    if(null != reviveCircleEffect)
      Destroy(reviveCircleEffect.gameObject); 
      Instantiate(revivedPrefab, bullKing.transform.position, Quaternion.identity); 
    ptrBullKing.Revived(gameObject);
    hasReviveBullKing = true;
    animation.Play("idle"); 
  } 

  public virtual void  BeginRevive(){ 
     Vector3 pos;
     if(null != bullKing){
      pos = bullKing.transform.position;
      // Spawns the circle 8 units above BullKing.
      pos.y += 8; 
      reviveCircleEffect = (Transform)Instantiate(reviveCirclePrefab, pos, Quaternion.identity);
     }
     GameObject tmpObj = GameObject.Find("Travel Camera");
     // Without the "Travel Camera" object, the aside mask and text are left unchanged.
     if(tmpObj == null) return; 
     CameraTrackControl ctrlScript = (CameraTrackControl)tmpObj.GetComponent(typeof (CameraTrackControl)); 
     ctrlScript.ResetAsideMask();  
     StoryManager.asideFirstLine.guiText.text = "Araise!";
     StoryManager.asideSecLine.guiText.text = "My champion!"; 
  } 

  public virtual void  AddHp(){ 
     ptrBullKing.AddHp(100); 
     Transform heal = (Transform)Instantiate(healPrefab, bullKing.transform.position, Quaternion.identity); 
     // Parenting makes the heal effect follow BullKing.
     heal.parent = bullKing.transform;
  }
  private bool isFall = false;
  private float timer = 0;
  private Vector3 originalPosition;
  public virtual void Fall(){
     isFall = true;
     // The fall is computed from this start point; Update calls Falling every frame until isFall
     // clears.
     originalPosition = transform.position;
  }
  private float fallSpeed = 50;
  public virtual void Falling(){
     // Saving the position before moving lets CollisionDetect check only this frame's segment.
     lastPosition = transform.position;
     timer +=Time.deltaTime;
     Vector3 downVector = Vector3.up * (-1);
     // Drop = 50·t + 0.5·9.8·t², so after t = 1 the boss is 54.9 units below its start.
     transform.position = originalPosition + (downVector * fallSpeed * timer + 0.5f * (downVector) * 9.8f * timer *timer);
     if(CollisionDetect()){
        isFall = false;
        animation.Play("down");
     }
  }
  private Vector3 lastPosition = Vector3.zero;
  public virtual bool CollisionDetect(){
    RaycastHit hit = new RaycastHit();
    Vector3 direction = transform.position - lastPosition;
    direction = direction.normalized;
    float distance = Vector3.Distance(transform.position, lastPosition);
    // Casts along the segment moved this frame; only a hit on an object named "mountain" ends the
    // fall.
    if(Physics.Raycast(lastPosition, direction, out hit, distance)){
      if(hit.transform.name == "mountain"){
        return true;
      }
    }
    return false;
  }
  public virtual BossState GetState(){ 
    return state; 
  } 

  public virtual void DestroyModel(){
    if(null != wanderDest)
      Destroy(wanderDest);  
    Destroy(gameObject);
  }
  public virtual void SkipMovie(){
    if(null != reviveCircleEffect)
      Destroy(reviveCircleEffect.gameObject);  
     // Jumps to the last waypoint and enters combat directly. It marks BullKing as revived, so
     // "revive" is not replayed, and starts BullKing's own fight.
     int lastIndex = trackScript.monsterTrack.Length - 1;
     Transform tmpTransform = trackScript.monsterTrack[lastIndex].transform;
     transform.position = tmpTransform.position;
     transform.rotation = tmpTransform.rotation;
     attackType = 0;
     Fight();
     state = BossState.Attack;
     bStand = false;
     ptrBullKing.Revived(gameObject);
     hasReviveBullKing = true;
     ptrBullKing.SkipMovie();
     ptrBullKing.Fight();
  }
    public virtual void EndAttack()
    {
        animation.Play("idle");
    }
  public virtual void Main(){  
  } 
}
