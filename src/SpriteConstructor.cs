/*
 * Builds the object's sprite in a shared SpriteManager one frame after Start. The sprite transform
 * is moved to its grandparent, its scale is reset, and it gets a fixed tilted rotation. The item's
 * yaw picks which dimension entry is used for the sprite, and then the manager's bounds are
 * updated. Die removes the sprite and destroys the object; SM and cameraTransform are static and
 * shared by every instance.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class SpriteConstructor : MonoBehaviour
{
	public		static	 SpriteManager	SM;
	public		static	 Transform		cameraTransform;
	

	public 		Item    item;
	public      Vector2	spriteIndex;
	
	public		Sprite				mySprite;
	
	public		float				angleTicks			= 90;
	
	public		Vector2[]			dimentions;
	public		Vector2[]			pixelDimentions;
	public		Vector2[]			bottomLeft;
	

	public		bool				billboarded = true;

	public		Transform 			parentTransform;
	public		Transform			spriteTransform;
	
	private		Vector2				leftPixel;
	
	public bool activate = true;


	public void Start()
	{
		if (activate == false)
		{
			// Destroy is deferred to frame end, so Start stops here.
			Destroy(this);
			return;
		}
		if (!item)
			item = (Item)GetComponent(typeof(Item));
		item.spriteConstructor = this;

		if (!cameraTransform)
			cameraTransform = Camera.main.transform;
		
		StartCoroutine (LateStart());
	}
	
	public IEnumerator LateStart()
	{
		// Yielding null runs the rest on the next frame, after this frame's Start calls.
		yield return null;
		spriteTransform = transform;
		
		parentTransform = spriteTransform.parent;
		
		// Moves the sprite up one level, so a sprite with no parent throws here.
		spriteTransform.parent = parentTransform.parent;

		spriteTransform.localScale	= new Vector3(1,1,1);

		spriteTransform.rotation		= Quaternion.Euler (30, 135+180, 0);
		
		if (!SM)
		{
			SM = (SpriteManager)GameObject.FindObjectOfType(typeof(SpriteManager));
			if (!SM)
			{
				print ("No Sprite Manager in scene!");
				yield break;
			}
		}
		
		// Yaw is rounded to the nearest tick: 180 over 90 gives 2, and 359 gives 4, so the three
		// arrays need an entry at index 4.
		int	anglePos		= (int) Mathf.Round(item.myTransform.rotation.eulerAngles.y/angleTicks);

		mySprite =	SM.AddSprite(gameObject, dimentions[anglePos].x, dimentions[anglePos].y, (int)bottomLeft[anglePos].x, (int)bottomLeft[anglePos].y, (int)pixelDimentions[anglePos].x, (int)pixelDimentions[anglePos].y, billboarded);
		
	    SM.UpdateBounds();
	}
	
	public void UpdatePosition(Vector3 pos)
	{

	}

	public void Die()
	{
		SM.RemoveSprite (mySprite);
		Destroy(gameObject);
	}
}
