/*
 * Turns touches into a four-way direction and a fire flag. Each DoUpdate resets both, then casts a
 * ray from the main camera through every touch point. It tests that ray against the bounds of the
 * four button renderers, then tests the touch point against the fireButton rectangle.
 */
using UnityEngine;



[System.Serializable]
public class TouchInputIsometric4Buttons : TouchInput
{
	public Rect fireButton;
	public Rect safeZone;
	public Rect zone;
	public bool keyboard= true;
	public Transform plane;
	public Renderer backButton;
	public Renderer frontButton;
	public Renderer leftButton;
	public Renderer rightButton;
	private float buttonDistacne;
	private Ray ray;
	private Vector3 pointToCheck;
	private RaycastHit hit;
	private float dist;
	private int layerMask;
	
	public override void  Start ()
	{
		TouchInputStart();
		float distance = Vector3.Distance(Camera.main.transform.position, backButton.transform.position);
	}
	
	public override void  DoUpdate ()
	{
		TouchInputDoUpdate();
		fire = false;
		analogInput = Vector3.zero;
		for (var i= 0; i<touchControl.fingersDown; i++)
		{
			ray = Camera.main.ScreenPointToRay(touchControl.touches[i]);
			// Only the first match counts for each finger, in the order back, right, left, front,
			// fire; fingers add up, so two fingers on the right button give x = 2.
			if (backButton.bounds.IntersectRay(ray)) 
				analogInput.y= analogInput.y - 1;
			else if (rightButton.bounds.IntersectRay(ray)) 
					analogInput.x= analogInput.x + 1;
			else if (leftButton.bounds.IntersectRay(ray)) 
					analogInput.x= analogInput.x - 1;
			else if (frontButton.bounds.IntersectRay(ray)) 
					analogInput.y= analogInput.y + 1;
			else if (fireButton.Contains(touchControl.touches[i])) 
					fire = true;
		}		
		
	}
	
	public void  OnGUI ()
	{
		GUI.Button(new Rect(0, 430, 50, 50), "here");
	}
	
	public override void Main ()
	{
	}
}
