/*
 * Spawns a weapon prefab on the character's child transform named Bone02 and lets callers hide or
 * show it. AttachWeapon must run first: until it succeeds, Hide and Show do nothing,
 * GetAttachPoint returns null and GetScale returns zero.
 */
using System;
using UnityEngine;

[Serializable]
public class Weapon : MonoBehaviour
{
    public Transform weaponPrefab;
    private Transform weapon;
    private Transform attachPoint;
    private Vector3 weaponScale;
    public Weapon()
    {
        weaponScale = Vector3.zero;
    }

    public virtual void AttachWeapon()
    {
        attachPoint = FindAttachPoint();
        if (attachPoint == null) return;
        weapon = (Transform)Instantiate(weaponPrefab, attachPoint.position, attachPoint.rotation);
        weapon.position = attachPoint.position;
        weapon.rotation = attachPoint.rotation;
        // The uniform scale is the prefab's x scale times this object's x scale, so a prefab at
        // 0.5 on a character at 2 gives 1 on all axes.
        float weaponSizeScale = weapon.localScale.x * transform.localScale.x;
        weaponScale = new Vector3(weaponSizeScale, weaponSizeScale, weaponSizeScale);
        weapon.localScale = weaponScale;
        // Parenting after scaling keeps the world pose and scale just set. Each call spawns a new
        // copy, and the field keeps only the latest one.
        weapon.parent = attachPoint;
    }

    public virtual void Update()
    {
    }

    public virtual void Hide()
    {
        Component[] renderers;
        if (weapon != null)
        {
            renderers = weapon.gameObject.GetComponentsInChildren(typeof(MeshRenderer));
            for (int i = 0; i < renderers.Length; i++)
            {
                MeshRenderer mr = (MeshRenderer)renderers[i];
                mr.enabled = false;
            }
        }
    }

    public virtual void Show()
    {
        Component[] renderers;
        if (weapon != null)
        {
            renderers = weapon.gameObject.GetComponentsInChildren(typeof(MeshRenderer));
            for (int i = 0; i < renderers.Length; i++)
            {
                MeshRenderer mr = (MeshRenderer)renderers[i];
                mr.enabled = true;
            }
        }
    }

    public virtual Transform FindAttachPoint()
    {
        // Searches this object and its active children and returns the first transform with
        // exactly this name, or null.
        Component[] transforms = gameObject.GetComponentsInChildren(typeof(Transform));
        Transform tran;
        for (int i = 0; i < transforms.Length; i++)
        {
            tran = (Transform)transforms[i];
            if (tran.name == "Bone02")
                return tran;
        }
        return null;
    }

    public virtual Transform GetAttachPoint()
    {
        return this.attachPoint;
    }

    public virtual Vector3 GetScale()
    {
        return weaponScale;
    }

    public virtual void Main()
    {
    }
}
