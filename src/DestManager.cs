/*
 * Assigns each object a destination from a fixed set of points, with at most one object per point
 * in the parallel record array. The record array must be at least as long as destPoints. FindDest
 * claims a point for an object, RecycleDest frees the point that object holds, and Clear frees
 * every point.
 */
using UnityEngine;

[System.Serializable]
public class DestManager : MonoBehaviour
{
    public Transform[] destPoints;
    public Transform[] record;

    public virtual Transform FindDest(Transform @object) 
    {
        int index = 0;
        // Starts at 10000, so points at that distance or farther never win and index stays 0.
        float dis = 10000;
        for (int i = 0; i < destPoints.Length; ++i )
        {
            float curDis = Vector3.Distance(@object.position, destPoints[i].position);
            if (curDis < dis)
            {
                dis = curDis;
                index = i;
            }
        }

        // If the nearest point is taken, search outward one step at a time, trying the later
        // neighbour before the earlier one. With 6 points and index 3 taken, it tries 4, 2, 5, 1,
        // then 5 (clamped) and 0, and stops once both sides fall off the ends. If nothing is free,
        // the nearest point is handed to the new object.
        int temp = 1;
        if ( record[index] != null )
        {
            while (true)
            {
                int frontIndex = index + temp;
                int backIndex = index - temp;
                if (frontIndex > destPoints.Length - 1 && backIndex < 0)
                {
                    break;
                }
                if (frontIndex > destPoints.Length - 1)
                    frontIndex = destPoints.Length - 1;
                if( backIndex < 0)
                    backIndex = 0;
                if (record[frontIndex] == null)
                {
                    index = frontIndex;
                    break;
                }
                if (record[backIndex] == null)
                {
                    index = backIndex;
                    break;
                }
                temp++;
            }
        }

        record[index] = @object;
        return destPoints[index];
    }

    public virtual void RecycleDest(Transform @object)
    {
        for (int i = 0; i < record.Length; ++i )
        {
            if (@object == record[i])
            {
                record[i] = null;
                break;
            }
        }
    }

    public virtual void Clear()
    {
        for (int i = 0; i < record.Length; ++i )
        {
            record[i] = null;
        }
    }
}
