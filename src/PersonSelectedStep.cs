/*
 * Moves the person each physics step. Without a touch, or before the person has first entered the
 * ball park, it coasts on a decaying velocity. While touching, it springs toward its start point
 * plus the relative finger position times speed. Each step is clamped to the ball park's local
 * ±0.5 square, cut on one axis where it would enter the current block's house, turns the person to
 * face its motion and in TimeBend sets the level's speed variant.
 */
using UnityEngine;
using System.Collections;

[System.Serializable] 
public class PersonSelectedStep : MonoBehaviour
{
	public Transform relativeFinger;
	private Quaternion initRotation;
	
	private Vector3 initPosition;
	public Transform myTransform;
	
	
	
	
	
	
	public Vector3 originalPosition;
	public float springiness=15;
	public Level level ;
	public Person person;
	public float speed=2;
	public TouchControl touchControl;
	public bool switcher =false;
	public Vector3 lastPosition;
	public float maxVelocity = 8;
	public float maxDragVelocity = 1;
	public Vector3 velocity;
	
	public float velocityThreshold  = 0.05f;
	public Vector3 lastFinger;
	
	public Vector3 targetPosition;
	public Vector3 LJTargetPosition;
	
	public float hitFactor;
	public TouchIn touchIn;
	
	public float wallDamp = 0.6f ;
	public Transform ballParkTransform;
	
	
	public void Start (){ 
		level = Level.GetInstance();
		person =  (Person)  gameObject.GetComponent(typeof(Person));
		StartCoroutine( LateStart());
		
	
		touchIn = (TouchIn) FindObjectOfType(typeof(TouchIn));
	}
	
	public IEnumerator  LateStart (){
		yield return null;
		myTransform = person.item.myTransform;

		touchControl= TouchControl.GetInstance();
	
		relativeFinger = Level.GetInstance().relativeFinger;
	
	
		initRotation = myTransform.rotation;
	
		initPosition = myTransform.position;
		Restart();
	}
	
	/// <summary>
	/// Shrinks the person to near zero instead of disabling it; Restart sets the scale back to one.
	/// </summary>
	public void Hide () {	myTransform.localScale = new Vector3(.001f,.001f,.001f);}
		
	
	public void Restart () {
		
		myTransform.localScale = Vector3.one;
		velocity =  new Vector3(0.53f,0,0);
		lastFinger = originalPosition  = myTransform.position =   initPosition;
		touchIn.Restart();
	
		// lastPosition is one velocity step behind, so coasting starts with a 0.53 step along x.
		lastPosition = myTransform.position - velocity;
		firstIn =false;
	}
	
	/// <summary>
	/// Tests overlap on x and z only and ignores y; touching edges do not count. Example: centres 1
	/// apart on x with extents 0.5 each give cX = 0, so no intersection.
	/// </summary>
	public  bool Intersects (  Bounds b1, Bounds b2 )  {
  		var ax1 = Mathf.Abs(b1.center.x-b2.center.x);
  		var az1 = Mathf.Abs(b1.center.z-b2.center.z);
 		var b1x = b1.extents.x;
  		var b2x = b2.extents.x;
  		var b1z = b1.extents.z;
  		var b2z = b2.extents.z;
 		var cX = ax1 - b1x - b2x;
  		var cZ = az1 - b1z - b2z;
 		  if(cX<0 && cZ<0) return true;
  		else return false;
	}  
	
	
	private bool firstIn = false;
	
	public void FixedUpdate (){
		
		
		if( level.gameState != GameState.Play ) return;
		if(!relativeFinger) return;
		
		touchIn.DoUpdate();
		
		if(!touchControl.finger0isTouching || !firstIn){
			// The first coasting step after a touch skips this decay and keeps the touch velocity.
			// Later steps keep (1 − 2·dt) of the last displacement, so 96% at dt = 0.02.
			if(switcher) velocity = Vector3.Lerp(myTransform.position - lastPosition, Vector3.zero, Time.deltaTime*2);
			switcher = true;
			if(velocity  != Vector3.zero) targetPosition = velocity;
			lastPosition = myTransform.position;
			
			var groundedPosition = myTransform.position;
			groundedPosition.y = 0.5f;
			myTransform.position = groundedPosition;
			originalPosition = myTransform.position;
		  } else { 
			
			if(switcher)switcher = false;
			lastPosition = myTransform.position;
			// The finger goal is measured from originalPosition, which coasting steps update to
			// the grounded position.
			lastFinger = originalPosition  +   relativeFinger.position* speed;
			
			// Moves springiness·dt of the gap toward the goal each step; with 15 and 0.02, that is
			// 30%.
			velocity = 	targetPosition = Vector3.Lerp(myTransform.position,lastFinger, springiness*Time.deltaTime) - myTransform.position ;
			
			
			
			
		}
				person.item.speed = velocity.sqrMagnitude;
		
		
		var LTargetPosition = ballParkTransform.InverseTransformPoint(myTransform.position + targetPosition);
		
		var clampedTargetPosition = LTargetPosition ;
		
		clampedTargetPosition.x  = Mathf.Max( Mathf.Min(LTargetPosition.x, 0.5f), 0.5f*-1);
		clampedTargetPosition.z = Mathf.Max( Mathf.Min(LTargetPosition.z, 0.5f), 0.5f*-1);
		
		
		
		// Once inside, a step that would leave the square is shortened to land on its edge. Before
		// that, steps stay unclamped until one ends inside, which sets firstIn and plays the start
		// voice once.
		if(clampedTargetPosition != LTargetPosition ){
			if(firstIn)targetPosition = ballParkTransform.TransformPoint(clampedTargetPosition) - myTransform.position;
			
		}else
			if(!firstIn){
				firstIn = true;
				person.FirstIn();
			}
		
		
		
		if( person.block && person.block.house  ){	
			
				// If the full step hits the house, the step is tried with x only: if that still
				// hits, x is dropped, otherwise z is, so the person slides along a wall.
				if(Intersects(person.block.house.myCollider.bounds, new Bounds(myTransform.position + targetPosition, new Vector3(myTransform.localScale.x,1,myTransform.localScale.z)))){
					var cancelZ = new Vector3(targetPosition.x,0,0);
					if( Intersects(person.block.house.myCollider.bounds, new Bounds(myTransform.position + cancelZ, new Vector3(myTransform.localScale.x,1,myTransform.localScale.z)))) targetPosition.x = 0;
					else targetPosition.z = 0;
						
				}
		}
		
		if( targetPosition != Vector3.zero )
		if(person.item.speed > 0.001f) myTransform.rotation = Quaternion.Lerp(   myTransform.rotation, Quaternion.LookRotation(targetPosition), 0.5f);
		
		
		
		myTransform.position += targetPosition ;
		
		
		 if(level.gameType == GameType.TimeBend){
			level.speedVariant = Mathf.Abs(targetPosition.magnitude*3);	
		}
		
		
	}
	
	public void Main (){}
	
}
