/*
 * Turns the mesh inside out once at start-up by negating every normal and reversing the winding of
 * every triangle in each submesh, so its faces point and render inward.
 */
using UnityEngine;
[RequireComponent(typeof(MeshFilter))]
public class ReverseNormals : MonoBehaviour {
    void Start () {
        MeshFilter filter = this.GetComponent (typeof(MeshFilter)) as MeshFilter;
        if (filter != null) {
             Mesh mesh = filter.mesh;            
             // Reverse the normals
             Vector3[] normals = mesh.normals;
             for (int i = 0; i < normals.Length; i++)
                  normals [i] = -normals [i];
             // The normals array is a copy, so edits only take effect once assigned back.
             mesh.normals = normals;    
             // Reverse the triangles
             for (int m = 0; m < mesh.subMeshCount; m++) {
                  int[] triangles = mesh.GetTriangles (m);
                  for (int i = 0; i < triangles.Length; i += 3) {
                      // Swapping the first two indices reverses winding, e.g. (0,1,2) becomes
                      // (1,0,2).
                      int temp = triangles[i];
                      triangles[i] = triangles[i + 1];
                      triangles[i + 1] = temp;
                  }
                  mesh.SetTriangles (triangles, m);
             }
        }
    }
}
