/*
 * Turns touch input from the shared TouchControl into a drag offset. The touch point where a drag
 * starts becomes an anchor, and the object is placed at the current point minus that anchor. Other
 * code must call DoUpdate each frame. DoUpdate also fires pause or mute when a new touch begins
 * inside their screen rects. DoMouseMove is a second drag path that flattens points onto y zero.
 */
using UnityEngine;

[System.Serializable]
public class TouchIn : MonoBehaviour {
	public Transform plane;
	
	public Vector3 point;
	public Vector3 relativePoint;
	public TouchControl touchControl;
	public Transform myTransform;
	
	public Vector3 offset;
	public bool touching=false;
	public Transform finger;
	
	private Ray ray;
	private RaycastHit hit;
	private  float dist;
	
	private  int layerMask;
	
	public Camera cam;
	public bool cameraBased;
	public float nonCameraBasedFactor=0.3f;
	
	public Level level;
	
	public Rect pauseButtonRect;
	
	public string[] logg;
	
	public bool screenPointBased;
	
	bool maybePause;
	bool maybeMute;
	public Rect muteButtonRect;
	
	bool notTouching;
	
	Vector3 lastTouchingPoint;
	
	public Transform padBox;
	public void Start () {
		
		touchControl = TouchControl.GetInstance();
		
		myTransform = transform;
		touching = false;
		
		if (!cam) cam = Camera.main;
		
		// Raycasts hit only physics layer 8.
		layerMask = 1 << 8;
		
		level = Level.GetInstance();
		
		offset = myTransform.position;
		
		// The pause rect is given for a 480-pixel-wide screen, so on a 960-wide screen it doubles.
		float modifier = Screen.width / 480f;
		
		pauseButtonRect.x = pauseButtonRect.x * modifier;
		pauseButtonRect.y = pauseButtonRect.y * modifier;
		pauseButtonRect.width = pauseButtonRect.width * modifier;
		pauseButtonRect.height = pauseButtonRect.height * modifier;
	}
	public void Restart () {
		touchControl.Restart();
	}
	public void DoMouseMove () {
		print (Time.time + " " + level.person.item.speed);
		// After more than 0.1 seconds without movement, the anchor jumps to the last point, so a
		// new drag starts from zero.
		if (Time.time - touchControl.lastMoveTime > .1f)
			offset = point;
		
		ray = cam.ScreenPointToRay (touchControl.touches[0]);
		if (Physics.Raycast(ray.origin, ray.direction, out hit, 155, layerMask)) 
		{
			dist = hit.distance;
			point = ray.GetPoint(dist);
			point.y = 0;
		}
		
		relativePoint = point-offset;
		
		myTransform.position = relativePoint;
	}
	
	public void DoUpdate () {
		touchControl.DoUpdate();
		
		// notTouching stays true between touches, so the button checks below run only on the first
		// frame of a new touch.
		if (!touchControl.finger0isTouching) {
			touching = false;
			myTransform.position = Vector3.zero;
			notTouching = true;
		}
		
		
		else {
			
			if (notTouching && pauseButtonRect.Contains( touchControl.touches[0] ) )
				level.Pause();
			else if (notTouching && muteButtonRect.Contains( touchControl.touches[0] ) )
				level.MuteClick();
			
			notTouching = false;
			
			// Without cameraBased, point keeps its last value here.
			if (cameraBased) {
				ray = cam.ScreenPointToRay (touchControl.touches[0]);
				if (Physics.Raycast(ray.origin, ray.direction, out hit, 155, layerMask)) 
				{
					dist = hit.distance;
					point = ray.GetPoint(dist);
				}
			}
			
			// Until touchControl reports movement, the anchor follows the point, so the offset
			// stays zero; after that, touching stays latched until release.
			if (!touching) {
				offset = point;
				
				if (touchControl.moved)
					touching = true;
			}
			
			relativePoint = point-offset;
			
			myTransform.position = relativePoint;
		}
	}
	
	public void Main () {}
}
