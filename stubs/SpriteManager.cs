// Stands in for SpriteManager, a community sprite-batching script (not this project's) that draws many
// sprites as quads of one mesh. Nothing is drawn here, so a sprite is only a handle.
using UnityEngine;

public class Sprite
{
}

public class SpriteManager : MonoBehaviour
{
	public Sprite AddSprite(GameObject client, float width, float height, int leftPixelX, int bottomPixelY, int pixelWidth, int pixelHeight, bool billboarded)
	{
		return new Sprite();
	}

	public void RemoveSprite(Sprite s) { }

	public void UpdateBounds() { }
}
