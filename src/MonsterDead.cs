/*
 * Throws a killed monster along a spinning parabolic arc, then removes it once it hits something.
 * Init must be called first. It awards talent points, plays a sound, drops a blood decal for
 * ground monsters, and fixes the arc's start, direction and curve coefficients. Update reads those
 * values every frame, moves the monster by elapsed time and raycasts the segment just travelled; a
 * hit ends the flight and schedules removal. Talent points go into PlayerData, and survival scenes
 * add one-off score-tier bonuses through SurvivePoint.
 */
using UnityEngine;

[System.Serializable]
public class MonsterDead : MonoBehaviour 
{

	public AudioClip[] knockSound;	//击飞声音
	public AudioClip groundSound;	//撞击地面声音
	
	public Transform bloodPrefab;	//击飞时的血迹

	//击中标志
	private bool isKnocking = false;
	
	/// <summary>
	/// Position at the start of the current frame's step; CollisionDetect casts from here to the
	/// new position.
	/// </summary>
	private Vector3 lastPosition = Vector3.zero;
	
	//击飞速度
	private float flySpeed = 45.0f;
	
	//击飞方向
	private Vector3 dir = Vector3.zero;
	
	//起始位置和结束位置，用于确定抛物线
	private Vector3 startPos = Vector3.zero;
	//被击飞的怪物根据飞行的方向来确定落地的位置
	private Vector3 endPos = Vector3.zero;
	
	//抛物曲线系数
	private float m_a = -0.04f;
	/// <summary>
	/// Linear coefficient of the height curve, solved in Init from m_a and the start and end
	/// points.
	/// </summary>
	private float m_b;
	
	//飞了一段时间
	private float timer = 0;
	
	//旋转角度
	private float rotationZ = 0.0f;
	/// <summary>
	/// Rotation at launch; each frame's spin is applied on top of it instead of being accumulated.
	/// </summary>
	private Quaternion orginalRotation;

	//开始击飞怪物
	public virtual void Init(MonsterType monsterType, Vector3 attackTarget)
	{
		//增加天赋点
		_FreshPoint();
		
		//击飞标志
		isKnocking = true;	
		
		//随机选择一种击飞音效
		int random;
		if(knockSound.Length > 0 && PlayerData.Audio == 1)
		{	
			random = Random.Range(0, knockSound.Length);
			if(PlayerData.Audio == 1)
				{audio.PlayOneShot(knockSound[random]);}
		}
		//创建血迹
		if(monsterType == MonsterType.Ground)
		{
			//选择一个面
			float angle_r = Random.Range(0, 360);
			//获得一个绕面的随机Quaternion
			Quaternion randRotation = Quaternion.AngleAxis(angle_r, Vector3.up);
			Vector3 bloodPos = transform.position;
			bloodPos.y += 0.1f;
			//创建血迹
			Instantiate(bloodPrefab, bloodPos, randRotation);			
		}
		//空中怪物，a值改为-0.005f;
		else
			{m_a = -0.005f;}
		
		//记住当前的旋转
		orginalRotation = transform.localRotation;
		//方向向量应该是增量
		dir = transform.position - attackTarget;
		//归一化
		dir = dir.normalized;
		//创建起始位置和结束位置数据,对于飞行之路程，人为取值距离80
		startPos = transform.position;
		//求出怪物被击飞后的落地点
		endPos = transform.position - dir * 80;

		
		// Update moves the monster along +dir, away from attackTarget, while endPos lies 80 units
		// the other way; only the horizontal distance and height difference between the two points
		// enter the curve.
		float x0 = startPos.x;	float y0 = startPos.y;	float z0 = startPos.z;
		float x1 = endPos.x;		float y1 = endPos.y;		float z1 = endPos.z;
		
		// Height is a function of horizontal distance n flown: height(n) = m_a*n*n + m_b*n, which
		// is 0 at n=0 and y1-y0 at n=n1. For a flat knock on the ground, n1=80 and m_b = 0 -
		// (-0.04)*80 = 3.2, so the peak at n=40 is 64 units up; with the air value of m_a, m_b is
		// 0.4 and the peak is 8.
		float n0 = 0;
		//求水平距离
		float n1 = Mathf.Sqrt((x1-x0)*(x1-x0) + (z1-z0)*(z1-z0));
		//求系数b
		m_b = (y0-y1) / (n0-n1) - m_a * (n0+n1);	
		
		// Removal after 5 seconds happens even if no hit is detected; DestroyModel's 1-second
		// timer can end it sooner.
		Destroy(this.gameObject, 5);
	}
	
	//控制击飞轨迹
	public virtual void Update () 
	{
		// Does nothing until Init sets the flag, and stops after the first detected hit.
		if(isKnocking)
		{
			// Recorded before moving so the ray covers exactly this frame's movement.
			lastPosition = transform.position;
			timer += Time.deltaTime;

			//求位移与xz平面的角度
			float jiao = Mathf.Atan(dir.z/dir.x);
			//求增量二维坐标
			Vector2 xz = new Vector2(dir.x, dir.z);
			//求累计增量L
			Vector2 L = xz * flySpeed * timer;
			//求增量距离
			float O = L.magnitude;
			// O is the horizontal distance flown: flySpeed times timer times the length of dir's
			// xz part, so for a flat dir O is 45 after 1 second. Atan only returns angles between
			// -90 and 90 degrees, so the absolute cos and sin give the size of each axis step and
			// the signs of dir.x and dir.z choose its direction.
			Vector3 newPos = transform.position;
			//横坐标
			if(dir.x > 0)
			{
				newPos.x = startPos.x + Mathf.Abs(Mathf.Cos(jiao)) * O;
			}
			else
			{
				newPos.x = startPos.x - Mathf.Abs(Mathf.Cos(jiao)) * O;
			}
			//纵坐标
			if(dir.z > 0)
			{
				newPos.z = startPos.z + Mathf.Abs(Mathf.Sin(jiao)) * O;
			}
			else
			{
				newPos.z = startPos.z - Mathf.Abs(Mathf.Sin(jiao)) * O;
			}

			//竖坐标
			newPos.y = startPos.y + (m_a * O * O + m_b * O);
			transform.position = newPos;

			//根据已飞行时间来旋转怪物
			rotationZ += 500 * Time.deltaTime;	//计算本次旋转角度
			// Spins 500 degrees per second about the local forward axis; past 360 the angle
			// restarts at 0.
			if(rotationZ > 360)
			{rotationZ = 0;}
			Quaternion rotationNew = Quaternion.AngleAxis(rotationZ, Vector3.forward);
			transform.localRotation = orginalRotation * rotationNew;	//需求和记录的旋转
			
			//撞击检测，如果撞击地面，则怪物生成熔化的粒子特效，然后销毁
			if(CollisionDetect())
			{
				if(groundSound != null && PlayerData.Audio == 1)			//播放撞击音效
				{ audio.PlayOneShot(groundSound);}
				// Clearing the flag stops the flight at once; DestroyModel only schedules removal.
				isKnocking = false;
				DestroyModel();
			}
	
		}
	}
	
	//检测是否撞到地面
	public virtual bool CollisionDetect()
	{
		RaycastHit hit;
		bool collides;
		
		//创建碰撞检测线
		Vector3 finishRay = transform.position - lastPosition;
		
		//finishRay归一化
		finishRay = finishRay.normalized;
		
		//怪物经过一段时间的位移
		float distanceNow = Vector3.Distance(transform.position, lastPosition);
		// Whatever collider the ray meets first along this frame's step counts as the ground.
		collides = Physics.Raycast(lastPosition, finishRay, out hit, distanceNow);
		
		//返回是否碰撞
		return(collides);
	}
	
	//怪物过一会会被销毁（得到特效）
	public virtual void DestroyModel()
	{
		Destroy(this.gameObject, 1);
	}
	/// <summary>
	/// Story scenes add 1 point per knocked monster, survival scenes add SurvivePoint's bonus, and
	/// other scenes add nothing. The counter on the object named FreshPoint is then refreshed if
	/// both it and its TalentPointsLeft exist.
	/// </summary>
	public virtual void _FreshPoint()
	{
		//当前场景的信息
		string levelName = Application.loadedLevelName;
		if(levelName == "1. burning village")
		{PlayerData.Talnet_PointsLeft += 1;}
		else if(levelName == "1. burning village_Survival")
		{PlayerData.Talnet_PointsLeft += SurvivePoint(1);}
		else if(levelName == "2. save the village")
		{PlayerData.Talnet_PointsLeft += 1;}
		else if(levelName == "2. save the village_Survival")
		{PlayerData.Talnet_PointsLeft += SurvivePoint(2);}
		else if(levelName == "3. ocean")
		{PlayerData.Talnet_PointsLeft += 1;}
		else if(levelName == "3. ocean_Survival")
		{PlayerData.Talnet_PointsLeft += SurvivePoint(3);}
		
		//寻找FreshPoint对象
		GameObject FreshPointObject = null;
		FreshPointObject = GameObject.Find("FreshPoint");
		if(FreshPointObject != null)
		{
			TalentPointsLeft scriptFreshPoint = (TalentPointsLeft)FreshPointObject.GetComponent(typeof(TalentPointsLeft));
			if(scriptFreshPoint != null)
				{scriptFreshPoint.FreshPoint();}
		}
	}
	
	//生存模式的节点
	public virtual int SurvivePoint(int LevelNumber)
	{
		//查找Score对象
		GameObject ScoreObject = null;
		//从1关中得到的积分
		int scoreNumber = 0; 
		// Without a Score object or component the score stays 0, so no tier is reached.
		ScoreObject = GameObject.Find("Score");
		if(ScoreObject != null)
		{
			Score scriptScore = (Score)ScoreObject.GetComponent(typeof(Score));
			//获取当前的得分
			if(scriptScore != null)
				{scoreNumber = scriptScore.GetScore();}
		}
		
		//计算1关中得到的i点奖励
		int iNumber = 0;	//奖励
		//判断得分节点的奖励
		if(scoreNumber > 100 && !PlayerData.SurvivelReward[0])
		{
			//获得iNumber个节点
			iNumber += 7;
			//修改存档
			PlayerData.SurvivelReward[0] = true;
		}
		// Each tier needs a score strictly above its threshold and an unset
		// PlayerData.SurvivelReward slot, then sets that slot. It therefore pays once across every
		// survival scene, since all of them share the array. With a score of 700 and no slots set:
		// 7+14+21 = 42.
		if(scoreNumber > 300 && !PlayerData.SurvivelReward[9])
		{
			//获得iNumber个节点
			iNumber += 14;
			//修改存档
			PlayerData.SurvivelReward[9] = true;
		}
		if(scoreNumber > 600 && !PlayerData.SurvivelReward[1])
		{
			//获得iNumber个节点
			iNumber += 21;
			//修改存档
			PlayerData.SurvivelReward[1] = true;
		}
		if(scoreNumber > 1200 && !PlayerData.SurvivelReward[2])
		{
			//获得iNumber个节点
			iNumber += 40;
			//修改存档
			PlayerData.SurvivelReward[2] = true;
		}
		if(scoreNumber > 2000 && !PlayerData.SurvivelReward[3])
		{
			//获得iNumber个节点
			iNumber += 80;
			//修改存档
			PlayerData.SurvivelReward[3] = true;
		}
		if(scoreNumber > 3000 && !PlayerData.SurvivelReward[4])
		{
			//获得iNumber个节点
			iNumber += 120;
			//修改存档
			PlayerData.SurvivelReward[4] = true;
		}
		if(scoreNumber > 5000 && !PlayerData.SurvivelReward[5])
		{
			//获得iNumber个节点
			iNumber += 200;
			//修改存档
			PlayerData.SurvivelReward[5] = true;
		}
		if(scoreNumber > 8000 && !PlayerData.SurvivelReward[6])
		{
			//获得iNumber个节点
			iNumber += 400;
			//修改存档
			PlayerData.SurvivelReward[6] = true;
		}
		if(scoreNumber > 12000 && !PlayerData.SurvivelReward[7])
		{
			//获得iNumber个节点
			iNumber += 800;
			//修改存档
			PlayerData.SurvivelReward[7] = true;
		}
		if(scoreNumber > 20000 && !PlayerData.SurvivelReward[8])
		{
			//获得iNumber个节点
			iNumber += 1000;
			//修改存档
			PlayerData.SurvivelReward[8] = true;
		}
		
		// Levels 1 and 2 return the sum unchanged and level 3 doubles it, so 42 becomes 84.
		if(LevelNumber == 2)
			{iNumber *= 1;}
		else if(LevelNumber == 3)
			{iNumber *=2;}
		
		return(iNumber);
	}
}
