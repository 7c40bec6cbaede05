/*
 * Tracks the debuffs active on one monster in four parallel arrays: the buff kind, its duration,
 * the elapsed time and the spawned effect object. Buffed adds a debuff or refreshes an existing
 * one. Update advances the timers each frame and applies fire damage ticks through the
 * MonsterManager passed to Buffed. UnBuffed removes the entries at one index and undoes the colour
 * or freeze state. Start must run before Buffed has any effect, because the arrays are created
 * there.
 */
using System;
using Boo.Lang.Runtime;
using UnityScript.Lang;

[Serializable()]
public class DeBuff : UnityEngine.MonoBehaviour
{
	public UnityEngine.GameObject fireDebuffPrefab;
	
	public UnityEngine.GameObject iceDebuffPrefab;
	
	public UnityEngine.GameObject iceExploPrefab;
	
	public UnityEngine.GameObject flashDebuffPrefab;
	
	private UnityEngine.GameObject monsterManager;
	
	private Monsters ptrMonsters;
	
	/// <summary>
	/// Index i in arrBuff, arrBuffTime, arrBuffCounter and arrBuffGameObject always describes the
	/// same debuff, so every add or remove must touch all four arrays.
	/// </summary>
	private UnityScript.Lang.Array arrBuff;
	
	private UnityScript.Lang.Array arrBuffTime;
	
	private UnityScript.Lang.Array arrBuffCounter;
	
	private UnityScript.Lang.Array arrBuffGameObject;
	
	/// <summary>
	/// The constructor defaults give ice a 2-second duration, fire 20 damage per 1-second tick for
	/// up to 5 ticks, and lightning a 1-second duration.
	/// </summary>
	private float iceBuffTime;
	
	private float fireDamage;
	
	private float fireBuffTime;
	
	/// <summary>
	/// Counts the fire ticks already dealt; fire ends when this reaches fireMax.
	/// </summary>
	private int fireCount;
	
	private int fireMax;
	
	/// <summary>
	/// Holds the material colour captured in Start, which is restored when fire ends.
	/// </summary>
	private UnityEngine.Color orginalColor;
	
	private UnityEngine.SkinnedMeshRenderer monsterRenderer;
	
	private float flashBuffTime;
	
	private UnityEngine.Transform attachPoint_Fire;
	
	public DeBuff()
	{
		this.iceBuffTime = 2;
		this.fireDamage = 20;
		this.fireBuffTime = 1;
		this.fireMax = 5;
		this.flashBuffTime = 1;
	}
	
	public virtual void Start()
	{
		this.arrBuff = new UnityScript.Lang.Array();
		this.arrBuffTime = new UnityScript.Lang.Array();
		this.arrBuffCounter = new UnityScript.Lang.Array();
		this.arrBuffGameObject = new UnityScript.Lang.Array();
		// Searches all descendant transforms for the first one named FirePoint; if none exists,
		// attachPoint_Fire stays null.
		UnityEngine.Component[] transforms = base.gameObject.GetComponentsInChildren(typeof(UnityEngine.Transform));
		UnityEngine.Transform t;
		for (int i = 0; i < transforms.Length; i++)
		{
			t = ((UnityEngine.Transform)transforms[i]);
			if (t.name == "FirePoint")
			{
				this.attachPoint_Fire = t;
				break;
			}
		}
		this.ptrMonsters = ((Monsters)base.gameObject.GetComponent(typeof(Monsters)));
		this.monsterRenderer = ((UnityEngine.SkinnedMeshRenderer)base.gameObject.GetComponentInChildren(typeof(UnityEngine.SkinnedMeshRenderer)));
		this.orginalColor = this.monsterRenderer.material.color;
	}
	
	public virtual void Buffed(Buff buff, UnityEngine.GameObject @object)
	{
		// Buffs that arrive before Start has created the arrays are ignored.
		if (this.arrBuff == null)
		{
			return;
		}
		// The caller's object is kept so that Update can later reach its MonsterManager to apply
		// fire damage.
		this.monsterManager = @object;
		int i;
		Buff b;
		for (i = 0; i < this.arrBuff.length; i++)
		{
			b = ((Buff)this.arrBuff[i]);
			// A repeated debuff is not stacked. Fire resets its tick count and so gets fireMax
			// fresh ticks, while other kinds restart their timer.
			if (b == buff)
			{
				if (buff == Buff.Fired)
				{
					this.fireCount = 0;
				}
				else
				{
					this.arrBuffCounter[i] = ((float)0);
				}
				
				return;
			}
		}
		float time = 0;
		UnityEngine.GameObject prefab = null;
		switch (buff)
		{
		case Buff.Fired:
			time = this.fireBuffTime;
			prefab = this.fireDebuffPrefab;
			break;
		case Buff.Iced:
			time = this.iceBuffTime;
			prefab = this.iceDebuffPrefab;
			// Ice also tells Monsters to freeze right away, before the effect object is spawned.
			this.ptrMonsters.Iced(true);
			break;
		case Buff.Flashed:
			time = this.flashBuffTime;
			prefab = this.flashDebuffPrefab;
			break;
		}
		this.arrBuff.Add(buff);
		this.arrBuffTime.Add(time);
		this.arrBuffCounter.Add(((float)0));
		UnityEngine.GameObject go = ((UnityEngine.GameObject)UnityEngine.Object.Instantiate(prefab, base.transform.position, UnityEngine.Quaternion.identity));
		this.arrBuffGameObject.Add(go);
		if (buff == Buff.Fired)
		{
			go.transform.position = this.attachPoint_Fire.position;
			go.transform.rotation = this.attachPoint_Fire.rotation;
			go.transform.parent = this.attachPoint_Fire;
			UnityEngine.Color color = this.monsterRenderer.material.color;
			// Fire tints the monster red. Red becomes the original red plus 0.1, clamped to 1, so
			// 0.95 becomes 1.0, while green and blue are set to 0.2.
			color.r = UnityEngine.Mathf.Clamp(this.orginalColor.r + 0.1f, 0, 1);
			color.g = 0.2f;
			color.b = 0.2f;
			this.monsterRenderer.material.color = color;
		}
		else if (buff == Buff.Iced)
		{
			go.transform.position = base.transform.position;
			go.transform.rotation = base.transform.rotation;
			// The ice effect copies the monster's transform and is parented to the monster so it
			// follows it.
			go.transform.localScale = base.transform.localScale;
			go.transform.parent = base.transform;
		}
		else if (buff == Buff.Flashed)
		{
			go.transform.position = this.attachPoint_Fire.position;
			go.transform.rotation = this.attachPoint_Fire.rotation;
			go.transform.parent = this.attachPoint_Fire;
		}
	}
	
	/// <summary>
	/// i must be the buff's current index in all four arrays; each entry is removed at that same
	/// index and the effect object is destroyed.
	/// </summary>
	public virtual void UnBuffed(Buff buff, int i)
	{
		this.arrBuff.RemoveAt(i);
		this.arrBuffTime.RemoveAt(i);
		this.arrBuffCounter.RemoveAt(i);
		// UnityScript arrays hold plain objects, so the entry is coerced back to a GameObject if
		// it is not already one.
		object o = this.arrBuffGameObject[i];
		if (!(o is UnityEngine.GameObject))
		{
			o = RuntimeServices.Coerce(o, typeof(UnityEngine.GameObject));
		}
		UnityEngine.GameObject go = ((UnityEngine.GameObject)o);
		UnityEngine.Object.Destroy(go);
		this.arrBuffGameObject.RemoveAt(i);
		if (buff == Buff.Fired)
		{
			this.fireCount = 0;
			this.monsterRenderer.material.color = this.orginalColor;
		}
		else if (buff == Buff.Iced)
		{
			this.ptrMonsters.Iced(false);
			// Thawing spawns an ice burst at the fire attach point.
			UnityEngine.Object.Instantiate(this.iceExploPrefab, this.attachPoint_Fire.position, UnityEngine.Quaternion.identity);
		}
	}
	
	public virtual void Update()
	{
		if (this.arrBuff == null)
		{
			return;
		}
		for (int i = 0; i < this.arrBuff.length; i++)
		{
			Buff buff = ((Buff)this.arrBuff[i]);
			float counter = RuntimeServices.UnboxSingle(this.arrBuffCounter[i]);
			counter += UnityEngine.Time.deltaTime;
			float time = RuntimeServices.UnboxSingle(this.arrBuffTime[i]);
			// When a timer reaches its duration, fire deals one tick and restarts its timer unless
			// that was its last tick; other kinds simply end.
			if (counter >= time)
			{
				if (buff == Buff.Fired)
				{
					this.fireCount++;
					// With fireMax 5 and a 1-second timer, the fifth tick at about five seconds
					// removes the buff, and that tick's damage is still applied afterwards.
					bool expired = this.fireCount >= this.fireMax;
					if (expired)
					{
						this.UnBuffed(buff, i);
						i--;
					}
					MonsterManager manager = ((MonsterManager)this.monsterManager.GetComponent(typeof(MonsterManager)));
					// Damage goes through the manager object given to Buffed, using this monster's
					// transform and fireDamage, which defaults to 20.
					manager.ClacDamageFromDebuff(base.transform, this.fireDamage);
					if (!expired)
					{
						this.arrBuffCounter[i] = ((float)0);
					}
				}
				else
				{
					this.UnBuffed(buff, i);
					i--;
				}
			}
			else
			{
				// The new elapsed time is written back only while it is below the duration;
				// otherwise the branches above reset or remove the entry.
				this.arrBuffCounter[i] = counter;
			}
		}
	}
	
	public virtual void ClearBuff()
	{
		// Walks backwards so that removing entry i does not shift the indices still to be visited.
		for (int i = this.arrBuff.length - 1; i >= 0; i--)
		{
			Buff buff = ((Buff)this.arrBuff[i]);
			this.UnBuffed(buff, i);
		}
	}
	
	public virtual void Main()
	{
	}
}
