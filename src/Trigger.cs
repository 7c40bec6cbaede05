/*
 * Holds two boolean flags and an event name as inspector data; OnEvent and Main do nothing.
 */
using System;
using UnityEngine;

[Serializable]
public class Trigger : MonoBehaviour
{
    public bool IceDragon;
    public bool Corsair;
    public string @event;

    public virtual void OnEvent()
    {
    }

    public virtual void Main()
    {
    }
}
