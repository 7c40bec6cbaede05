/*
 * Fits part of a wave mesh to a collider once at start. Each moved vertex is pushed from a partner
 * vertex along their difference until the ray meets the collider, then dropped onto the collider
 * from above. The edited array is then written back to the mesh.
 */
using System;
using UnityEngine;

[Serializable]
public class WaveMeshAdjustment : MonoBehaviour
{
    public Collider col;
    public virtual void Start()
    {
        MeshFilter meshFilter = (MeshFilter)GetComponent(typeof(MeshFilter));
        Mesh waveMesh = meshFilter.mesh;
        Transform trans = transform;
        Vector3[] vertices = waveMesh.vertices;
        RaycastHit hit;
        Vector3 dir;
        Vector3 localHit;
        Vector3 newPos;
        // Vertices 0 to 50 are each moved relative to the vertex 51 places later; a vertex whose
        // ray misses within 20 units keeps its position.
        for (int i = 0; i < 51; i++)
        {
            dir = vertices[i] - vertices[51 + i];
            if (trans.TransformDirection(dir) != Vector3.zero)
                if (col.Raycast(new Ray(trans.TransformPoint(vertices[51 + i]), trans.TransformDirection(dir)), out hit, 20))
                {
                    localHit = trans.InverseTransformPoint(hit.point);
                    newPos = localHit + dir / 3;
                    newPos.z += 15;
                    // The downward probe starts a third of the direction past the hit and 15 units
                    // further in local z; if it misses, the first hit point is kept.
                    if (col.Raycast(new Ray(trans.TransformPoint(newPos), -Vector3.up), out hit, 30))
                        localHit = trans.InverseTransformPoint(hit.point);
                    if (localHit.y > 1.5) localHit.z = 0;
                    vertices[i] = localHit;
                }
        }
        // Vertices 102 to 112 use their next neighbour as partner, so the mesh needs at least 114
        // vertices.
        for (int i = 102; i < (102 + 11); i++)
        {
            dir = vertices[i] - vertices[i + 1];
            if (trans.TransformDirection(dir) != Vector3.zero)
                if (col.Raycast(new Ray(trans.TransformPoint(vertices[i + 1]), trans.TransformDirection(dir)), out hit, 20))
                {
                    localHit = trans.InverseTransformPoint(hit.point);
                    newPos = localHit + dir / 3;
                    newPos.z += 15;
                    if (col.Raycast(new Ray(trans.TransformPoint(newPos), -Vector3.up), out hit, 30))
                        localHit = trans.InverseTransformPoint(hit.point);
                    if (localHit.y > 1.5) localHit.z = 0;
                    vertices[i] = localHit;
                }
        }
        // The vertices property hands out a copy, so the edits only take effect once the array is
        // assigned back.
        waveMesh.vertices = vertices;
    }

    public virtual void Main()
    {
    }
}
