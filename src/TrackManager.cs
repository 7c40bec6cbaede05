/*
 * Hands out tracks from configured groups at random, never repeating one within a group until
 * all are taken or Clear is called. Start builds one list of used indices per group. GetTrack picks
 * a random index (freeing the group's tracks if all are taken), walks forward to the first index not
 * yet used, records it and returns that track. Clear empties
 * every list, so all tracks become available again. Start must run before GetTrack or Clear.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class TrackManager : MonoBehaviour
{
    public GameObject[] trackGroups;
    private bool isUsed;
    private List<object> usedTracksGroup;
    public virtual void Start()
    {
        usedTracksGroup = new List<object>();
        for (int i = 0; i < trackGroups.Length; i++)
        {
            List<object> List = new List<object>();
            usedTracksGroup.Add(List);
        }
    }

    public virtual object GetTrack(int index)
    {
        GameObject go = trackGroups[index];
        TrackGroup script = (TrackGroup)go.GetComponent(typeof(TrackGroup));
        GameObject[] tracks = script.tracks;
        List<object> currentUsedTracks = (List<object>)usedTracksGroup[index];
        // Example: four tracks with 2 and 3 already used and a roll of 2 steps to 3, wraps to 0,
        // then returns tracks[0] and records 0.
        int single = UnityEngine.Random.Range(0, tracks.Length);
        // Once every track of the group is taken, they are all free again.
        if (currentUsedTracks.Count >= tracks.Length) currentUsedTracks.Clear();
        while (true)
        {
            for (int i = 0; i < currentUsedTracks.Count; i++)
            {
                int used = (int)(currentUsedTracks[i]);
                if (used == single)
                {
                    isUsed = true;
                    break;
                }
            }
            if (isUsed)
            {
                single = single + 1;
                if (single >= tracks.Length) single = 0;
                isUsed = false;
            }
            else
            {
                currentUsedTracks.Add(single);
                usedTracksGroup[index] = currentUsedTracks;
                return tracks[single];
            }
        }
    }

    public virtual void Clear()
    {
        for (int i = 0; i < usedTracksGroup.Count; i++)
        {
            List<object> currentUsedTracks = (List<object>)usedTracksGroup[i];
            currentUsedTracks.Clear();
        }
    }

    public virtual void Main()
    {
    }
}
