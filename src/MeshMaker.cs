/*
 * Draws a scrolling strip graph of floatArray as a mesh. Each value becomes a vertical pair of
 * vertices, with the bottom at zero and the top at value times heightFactor, and the pairs are
 * spaced widthFactor apart. Start builds the fixed topology. A coroutine then waits for the level
 * properties, and each second it shifts in the current difficulty and moves the vertices.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class MeshMaker : MonoBehaviour {
	private Mesh mesh;
	public Vector3 [] newVertices;
	public Vector2 [] newUV;
	public int [] newTriangles;
	public MeshFilter meshFilter;
	
	public float[] floatArray;
	
	public Vector3 [] newNormals;
	public Level level;
	public float heightFactor = 100;
	public float widthFactor = 0.2f;
	public void Start () {
		level = Level.GetInstance();
		
		mesh = new Mesh();
		meshFilter = (MeshFilter)GetComponent(typeof(MeshFilter));
		
		DrawFloatArray();
		StartCoroutine(DoUpdate());
	}
	
	public IEnumerator DoUpdate () {
		while (!level.properties)
			yield return null;
		while (true) {
			Scroll();
			
			for(int i = 0; i < floatArray.Length; i++) {
				// Only the positions change on each tick; the triangles and UVs from
				// DrawFloatArray are reused, so the length of floatArray must not change.
				newVertices[i*2] = new Vector3(i*widthFactor, 0, 0);
				newVertices[i*2+1] = new Vector3(i*widthFactor, floatArray[i]*heightFactor, 0);
			}
			mesh.vertices = newVertices;
			yield return new WaitForSeconds(1);
		}
	}
	
	public void DrawFloatArray () {
		newVertices = new Vector3[floatArray.Length * 2];
		newTriangles = new int[newVertices.Length * 3];
		newUV = new Vector2[floatArray.Length * 2];
		
		newNormals = new Vector3[floatArray.Length * 2];
		for (int i = 0; i < floatArray.Length; i++) {
			newVertices[i*2] = new Vector3(i, 0, 0);
			newVertices[i*2+1] = new Vector3(i, 0, 0);
		}
		// Each adjacent pair of values forms a quad of two triangles, so n values give n-1 quads;
		// for i=0 these use vertices 0,1,2 and 3,2,1.
		for (int i = 0; i < floatArray.Length-1; i++) {
			newTriangles[i*6] = (i*2);
			newTriangles[i*6+1] = ((i*2)+1);
			newTriangles[i*6+2] = ((i*2)+2);
			
			newTriangles[i*6+3] = ((i*2)+3);
			newTriangles[i*6+4] = ((i*2)+2);
			newTriangles[i*6+5] = ((i*2)+1);
		}
		
		meshFilter.mesh = mesh;
		mesh.vertices = newVertices;
		mesh.uv = newUV;
		mesh.triangles = newTriangles;
		
		mesh.normals = newNormals;
	}
	
	public void Scroll() {
		// Shifts every value one slot to the left and writes the current difficulty into the last
		// slot, so [a, b, c] becomes [b, c, difficulty].
		for (int i = 1; i < floatArray.Length; i++) {
			floatArray[i-1] = floatArray[i];
		}
		floatArray[floatArray.Length-1] = level.properties.difficulty;
	}
	
	public void Main () {}
}
