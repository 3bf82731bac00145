/*
 * Rebuilds this object's MeshFilter mesh every frame as a flat quad in the XY plane. It clears the
 * mesh and writes four vertices, two triangles, matching UVs and white vertex colours, then
 * recalculates normals.
 */
using UnityEngine;

public class orTest_ModifyMesh : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

        Mesh m = this.gameObject.GetComponent<MeshFilter>().mesh;
        m.Clear();

        Vector3[] vs = new Vector3[4];
        // Corners at ±0.5 scaled by 4 become ±2, so the quad is 4 units square and centred on the
        // origin.
        vs[0] = new Vector3(-0.5f, -0.5f, 0) * 4;
        vs[1] = new Vector3(0.5f, 0.5f, 0) * 4;
        vs[2] = new Vector3(0.5f, -0.5f, 0) * 4;
        vs[3] = new Vector3(-0.5f, 0.5f, 0) * 4;

        m.vertices = vs;

        // Both triangles share the diagonal from vertex 0 at (-2,-2) to vertex 1 at (2,2).
        m.triangles = new int[]{
           0, 1, 2
           ,1,0,3
        };

        
        // Each UV is its vertex position divided by 4, plus 0.5, so the whole texture maps onto
        // the quad; for example, (-2,-2) becomes (0,0).
        Vector2[] uvs = new Vector2[4];
        uvs[0] = new Vector2(0,0);
        uvs[1] = new Vector2(1, 1);
        uvs[2] = new Vector2(1, 0);
        uvs[3] = new Vector2(0,1);

        m.uv = uvs;

        Color[] colors = new Color[4];
        for (int i = 0; i < colors.Length;i++ )
        { 
            colors[i] = Color.white;
        }
        Color32[] colors32 = new Color32[4];
        for (int i = 0; i < colors32.Length; i++)
        {
            colors32[i].r=255;
            colors32[i].g = 255;
            colors32[i].b = 255;
            colors32[i].a = 255;
        }

        m.colors= colors;
        m.colors32 = colors32;

        m.RecalculateNormals();
        
    }
}
