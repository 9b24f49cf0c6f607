/*
 * On Start, changes this object's mesh UVs once to uv * scale + offset; for example u 0.5 with
 * scale 2 and offset 0.1 becomes 1.1.
 */
using UnityEngine;

public class MeshUVScaler : MonoBehaviour {

	public Vector2 offset = new Vector2 (0.0f, 0.0f);
	public Vector2 scale = new Vector2(1.0f, 1.0f);

	void Start ()
	{
		// スタート時点でUV値を取得して加工する
		Vector2[] texCoords = this.GetComponent<MeshFilter>().mesh.uv;
		for (int i=0; i < texCoords.Length; i++)
		{
			texCoords[i].x = texCoords[i].x * scale.x + offset.x;
			texCoords[i].y = texCoords[i].y * scale.y + offset.y;
		}
		this.GetComponent<MeshFilter>().mesh.uv = texCoords;
	}

}
