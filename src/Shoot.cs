/*
 * Player cannon firing. Each frame it rebuilds a parabolic aim track from the transform's forward
 * direction, using the cannon's attackRange as launch speed, draws the track with the
 * LineRenderer, and raycasts along it to place a drop marker. Fire takes attack from the cannon
 * data, doubles it in double mode, may apply a lucky critical, and spawns the prefab chosen by
 * SwitchEnergyStone. Firing sets a flag that Update turns into a recoil: the barrel moves back
 * under constant acceleration, then returns to tubeTransform. Start must run before Update because
 * it allocates the track array and the drop marker.
 */
using UnityEngine;

[System.Serializable]
public class Shoot : MonoBehaviour {
	
	/// <summary>
	/// Static, so the type of the last shot is shared by every Shoot instance and is readable from
	/// other classes.
	/// </summary>
	public static AttackType attackType;
	
	public Transform bulletPrefab;	// 炸弹预制
	public Transform iceBulletPrefab;
	public Transform windBulletPrefab;
	public Transform flashBulletPrefab;
    public Transform fireBulletPrefab;
    public Transform sparkPrefab;
	public Transform @base;	
	public Transform dropPointPrefab;
	public GameObject aim;	
	
	public Teach ptrTeach;
	
	public int trackPointNum = 15;    // 弹道轨迹点的数目
	/// <summary>
	/// Track points are sampled this many seconds apart, so 15 points cover 0 to 7 seconds of
	/// flight.
	/// </summary>
	private float trackInterval = 0.5f;    // 轨迹点间隔时间
	
	private float xzRadians;	// 瞄准炸弹的 在xz平面上的夹角
	private float xyRadians;	// 瞄准炸弹的 在xy平面上的夹角
	private float gravity = 9.8f;
	private bool bActive = true;
	
	private Vector3[] bulletTrack;
	private Cannon_Player ptrCannon;
	
	private float time;
	private bool hitted;
	private Transform dropPoint;
	private LineRenderer lineRenderer;
	
	private bool startDouble;
	
	private bool fired = false;
	public float animDistance;	// 炮塔发射后退的距离
	public float a;					// 加速度
	public float originalSpeed;
	public float recoverySpeed;
	public Transform tubeTransform;	// 炮管位置节点
	
	private float attack;            // 攻击力
	private float bulletSpeed;
	
	/// <summary>
	/// Prefab for the next shot; it stays unassigned until SwitchEnergyStone runs.
	/// </summary>
	private Transform prefab;
	
	// 动画相关
	
	private bool isPlayShootAnim = false;
	private bool backAnim;
	private bool frontAnim = false;
	private float acceleTimer;
	
	public virtual void Start() {
		// trackPointNum is read once here, so later changes reach neither the array nor the vertex
		// count.
		bulletTrack = new Vector3[trackPointNum];
		lineRenderer = GetComponent<LineRenderer>();
		lineRenderer.SetVertexCount(trackPointNum);
		
		backAnim = true;
		frontAnim = false;
		isPlayShootAnim = false;
		dropPoint = (Transform)Instantiate(dropPointPrefab, transform.position, Quaternion.identity);
		
		ptrCannon = GobalGameObjects.GetAt(4).GetComponent<Cannon_Player>();
	}
	
	//实时更新数据
	public virtual void UpdateTrajectory () {
		if (PlayerData.Trajectory == 0) {
			lineRenderer.enabled = false;
		} 
		
		else {
			lineRenderer.enabled = true;
		}
	}
	
	public virtual void Active(bool @bool) {
		bActive = @bool;
	}
	
	public virtual void StartDouble() {
		startDouble = true;
	}
	
	public virtual void EndDouble() {
		startDouble = false;
	}
	
	public virtual void SwitchEnergyStone(int curUse) {
		// Stone index 0 to 4 maps to the normal, fire, wind, ice and flash prefabs; any other
		// value keeps the current prefab.
		switch(curUse) {
			case 0:
				prefab = bulletPrefab;
				break;
			
			case 1 :
				prefab = fireBulletPrefab;
				break;
			
			case 2:
				prefab = windBulletPrefab;
				break;
			
			case 3:
				prefab = iceBulletPrefab;
				break;
			
			case 4:
				prefab = flashBulletPrefab;
				break;
			
			default:
			break;
		}
		
	}
	
	// 开火
	public virtual void Fire () {
		if (!bActive) return;
	
		
		// During tutorial stage 3, a fire press is reported to Teach so it can time the next step.
		if (Teach.stage == 3 && ptrTeach != null) ptrTeach.TapFireButton();
			
		fired = true;
		
		// A press during the recoil spawns no bullet; fired is still set, and OnFire clears it
		// when recovery ends.
		if (isPlayShootAnim) return;
		// 炮口位置
		Vector3 pos = transform.position + transform.forward*5;
		
		attack =  ptrCannon.GetData().attack;
		attackType  = AttackType.Normal;
		if (startDouble) {
			attackType  = AttackType.Double;
			attack  *= 2;
		}
		
		// A critical happens on 10% of shots (a roll of 1 to 100 that is 10 or less), and only
		// when lucky exceeds 1.1; attack 50, doubled to 100, with lucky 1.5 gives 150.
		if (ptrCannon.GetData().lucky > 1.1f) {
			var ran = Random.Range(1, 101);
			if (ran <= 10) {
				attack *= ptrCannon.GetData().lucky;
				attackType  = AttackType.Critical;
			}
		}
		
		// Wind bullets fly straight along forward through InitMissile; other types follow the
		// parabola, using the angles and speed from the last track update.
		if (prefab == windBulletPrefab) {
			Transform newBulletObj = (Transform)Instantiate(prefab,pos,Quaternion.identity);
			Bullet m_wind = newBulletObj.GetComponent<Bullet>();
			m_wind.InitMissile(attack, 20, transform.forward);
		}
		
		else {
			Transform newAttackObj = (Transform)Instantiate(prefab,pos,Quaternion.identity);
			Bullet m_ne = newAttackObj.GetComponent<Bullet>();
			m_ne.Init(attack,30,xzRadians,xyRadians,bulletSpeed);
		}
		
		pos = transform.position + transform.forward*12;  
		
		if (PlayerData.Audio == 1) GetComponent<AudioSource>().Play();
	}
	
	//实时发射	
	public virtual void Update()
	{
	
		if(!bActive)
		{
			lineRenderer.enabled = false;
			dropPoint.gameObject.SetActiveRecursively(false);
			aim.renderer.enabled = false;
			return;
		}
		
		// In the editor, holding Fire1 calls Fire every frame; the recoil check limits how often
		// bullets spawn.
		if(Application.isEditor)	//测试点击发射
		{
			if (Input.GetButton("Fire1")) {
				Fire();
			}
		}

		// attackRange serves as the launch speed for both the drawn track and the bullet.
		bulletSpeed = ptrCannon.GetData().attackRange;
			
		// While the camera switches mode, the recoil, the aim visuals and the track updates all
		// pause.
		if(MainCamera.switchingMode)return;
		if(fired) OnFire();

		
		//抛物线模式
		if (prefab == windBulletPrefab) {
			lineRenderer.enabled = false;
			dropPoint.gameObject.SetActiveRecursively(false);
			aim.renderer.enabled = true;
		}
		
		else {
			UpdateTrajectory();
			dropPoint.gameObject.SetActiveRecursively(true);
			aim.renderer.enabled = false;
		}
		
		GenerateTrack_Parapola();
		
		
		UpdateDropPoint();
		
	}
	
	//产生弹道轨迹
	private void GenerateTrack_Parapola() {
	    var tempForward = transform.forward;
	    // xzRadians ends up holding the elevation above the horizontal plane; xyRadians holds the
	    // heading in the xz plane, from atan(z/x).
	    xzRadians = Mathf.Atan(tempForward.y/Mathf.Sqrt(Mathf.Pow(tempForward.x, 2) + Mathf.Pow(tempForward.z,2)));
		xyRadians = Mathf.Atan(tempForward.z/tempForward.x);
		// The track starts 8 units ahead of the cannon along forward.
		var offset = tempForward * 8;
	    
		//该处产生炸弹弹道轨迹
	    for(var i = 0; i < trackPointNum; i ++) {
		    var trackPos = Vector3.zero;
		    var time = trackInterval * i;
		    
		    var x = bulletSpeed * Mathf.Cos(xzRadians) * time;
		    var dx = Mathf.Cos(xyRadians) * x;
		    var dz = Mathf.Sin(xyRadians) * x;
		    // Because atan(z/x) lies between -90° and 90°, dx is never negative for non-negative
		    // speed; the sign of dz picks the x direction, and z always grows by |dz|.
		    if (dz > 0) {
			    trackPos.x = transform.position.x + offset.x + dx;
		    }
		    
		    else {
				trackPos.x = transform.position.x + offset.x - dx;
		    }
		
		    trackPos.z = transform.position.z + offset.z + Mathf.Abs(dz);
		    // Height follows v·sin(elevation)·t − ½·g·t²; with v=20, elevation 30° and t=1, that
		    // is 10 − 4.9 = 5.1 above the start.
		    trackPos.y = transform.position.y + offset.y + bulletSpeed*Mathf.Sin(xzRadians)*time - 0.5f * gravity * Mathf.Pow(time,2);
		    bulletTrack[i] = trackPos;
		    lineRenderer.SetPosition (i, trackPos);
	    }
   }
		
    //更新点射落点
    private void UpdateDropPoint() {
	    // Each pair of consecutive track points is raycast as a straight segment, and the first
	    // hit places the marker.
	    for(var i = 0; i < trackPointNum - 1; i ++) {
			var startPoint = bulletTrack[i];
			var endPoint = bulletTrack[i + 1];
			var dir = endPoint - startPoint;
			dir = Vector3.Normalize(dir);

			var hitRange = Vector3.Distance(endPoint, startPoint);

			RaycastHit hitInfo;
	    
			if(Physics.Raycast(startPoint, dir, out hitInfo, hitRange)) {
			    dropPoint.position = hitInfo.point;
			    return;
	        }
	    }
	    
	    // With no hit on any segment, the marker sits at the last track point.
	    dropPoint.position = bulletTrack[trackPointNum - 1];
    }
	
	public virtual void OnFire() {
		
		isPlayShootAnim = true;
		// Two phases: recoil until LaunchAnim reports the full distance, then recovery until the
		// barrel reaches tubeTransform; only after that can Fire spawn again.
		if (backAnim && LaunchAnim()) {
			backAnim = false;
			frontAnim = true;
			acceleTimer = 0;
		}
		
		if (frontAnim && RecoveryAnim()) {
			fired = false;
			backAnim = true;
			frontAnim = false;
			isPlayShootAnim = false;
		}

	}
	
	//后退效果
	public virtual bool LaunchAnim() {
		
		// The displacement s = v0·t + ½·a·t² is taken before and after this frame's time step, so
		// moving by s2−s1 advances the recoil by one frame.
		var s1 = originalSpeed * acceleTimer + 0.5f * a * Mathf.Pow(acceleTimer , 2);
		acceleTimer += Time.deltaTime;
		var s2 = originalSpeed * acceleTimer + 0.5f * a * Mathf.Pow(acceleTimer , 2);
		
		// On the frame that would overshoot, it moves only the remainder animDistance−s1, so the
		// total recoil is exactly animDistance.
		if (s2 > animDistance) {
			//移动
			transform.position += (animDistance - s1) * -transform.forward;
			return true;
		}
		
		else {
			//移动多出来的位移s2与s1的差
			transform.position += (s2 - s1) * -transform.forward;
			return false;
		}
	}
	
	
	//放下效果
	public virtual bool RecoveryAnim() {
	    var dir = Vector3.Normalize(tubeTransform.position - transform.position);
	    var moveRange = recoverySpeed * Time.deltaTime;
	    transform.position += dir * recoverySpeed * Time.deltaTime;
	    var distance = Vector3.Distance(tubeTransform.position, transform.position);
		// Snaps to tubeTransform once the remaining gap is shorter than one frame's step, which
		// ends recovery.
		if (distance < moveRange) {
			transform.position = tubeTransform.position;
			return true;
		}
		
		return false;
	}
	
}
