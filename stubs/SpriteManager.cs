// Stands in for SpriteManager, a community sprite-batching script (not this project's) that draws many
// sprites as quads of one mesh. This plain replacement only keeps the sprites and their bounds.
using System.Collections.Generic;
using UnityEngine;

public class Sprite
{
	public GameObject client;
	public Vector2 size;
	public Rect pixelRect;
	public bool billboarded;
}

public class SpriteManager : MonoBehaviour
{
	List<Sprite> sprites = new List<Sprite>();
	public Bounds bounds;

	public Sprite AddSprite(GameObject client, float width, float height, int leftPixelX, int bottomPixelY, int pixelWidth, int pixelHeight, bool billboarded)
	{
		Sprite s = new Sprite();
		s.client = client;
		s.size = new Vector2(width, height);
		s.pixelRect = new Rect(leftPixelX, bottomPixelY, pixelWidth, pixelHeight);
		s.billboarded = billboarded;
		sprites.Add(s);
		return s;
	}

	public void RemoveSprite(Sprite s)
	{
		sprites.Remove(s);
	}

	public void UpdateBounds()
	{
		Vector3 min = transform.position, max = min;
		foreach (Sprite s in sprites)
		{
			if (!s.client) continue;
			Vector3 p = s.client.transform.position;
			float r = Mathf.Max(s.size.x, s.size.y) / 2;
			min = new Vector3(Mathf.Min(min.x, p.x - r), Mathf.Min(min.y, p.y - r), Mathf.Min(min.z, p.z - r));
			max = new Vector3(Mathf.Max(max.x, p.x + r), Mathf.Max(max.y, p.y + r), Mathf.Max(max.z, p.z + r));
		}
		bounds = new Bounds((min + max) / 2, max - min);
	}
}
