/*
 * Drives the skater's animation clips, wheel heights and sounds each frame from the sibling
 * Person's state. LateUpdate handles death first, then raises each wheel while it sits over the
 * current block, then chooses armed, stop/dance or kick animations from speed and timers. Play
 * starts a clip, toggles the gun and flare renderers, and plays the matching sound. A request
 * equal to the current mode returns early. A coroutine started in Start samples rotation every 0.4
 * seconds to detect spins.
 */
using System;
using UnityEngine;
using System.Collections;

[Serializable]
public class SkateboarderAnimator : MonoBehaviour {
	
	public Transform backWheel;
	public Transform frontWheel;
	public bool backWheelUp;
	public bool frontWheelUp;
	
	public Animation animations;

	public SkaterAnimation mode = SkaterAnimation.Idle;
	
	/// <summary>
	/// Counts consecutive rotation samples that changed sharply; reaching 2 plays Jump360 and
	/// resets the count.
	/// </summary>
	private int phase360 = 0;
	
	private float floorLevel = 0.0f;
	private float upLevel = 0.5f;

	private bool formerBackWheelUp = false;
	private bool formerFrontWheelUp = false;
	
	private float formerRotation;
	/// <summary>
	/// Last frame the skater moved; Stop waits for 1 second past this.
	/// </summary>
	private float driveTime;
	private float lastStop;
	/// <summary>
	/// Timestamps indexed by SkaterAnimation value; only the FloorKick slot is used.
	/// </summary>
	private float[] lastPlayed;
	
	private float lastJump;
	
	/// <summary>
	/// One sound per SkaterAnimation value, looked up by its integer.
	/// </summary>
	public AudioClip[] sfx;
	public AudioClip clickSfx;
	
	public Person person;
	
	public AnimationState[] animationStates;
	
	public Renderer gun1,gun2,flare1,flare2;
	public void Start () {
		person = (Person) GetComponent(typeof(Person));
		lastPlayed = new float[5*5];
		var i = 0;
		// Clips are copied in the Animation component's enumeration order, so indexes 4 and 10
		// below depend on that order; at most 20 fit.
		animationStates = new AnimationState[20];
		foreach ( AnimationState o in animations) {
			animationStates[i] = o;
			i++;
		}
		
		animationStates[4].wrapMode = WrapMode.Loop;
		animationStates[4].speed = 0.86f;
		animationStates[10].wrapMode = WrapMode.Once;
		StartCoroutine(Check360());
		
		gun1.enabled = false;
		flare1.enabled = false;
		gun2.enabled = false;
		flare2.enabled = false;
	}
	public void Restart() {
		Play(SkaterAnimation.Idle);
	}
	public IEnumerator Check360() {
		while (true) {
			// rotation.y is a quaternion component, not an angle, so a change above 1 (e.g. 0.6 to
			// -0.5) counts as a spin phase.
			if (Mathf.Abs (formerRotation - person.item.myTransform.rotation.y) > 1) {
				phase360++;
				if (phase360 == 2) {
					phase360 = 0;
					Play (SkaterAnimation.Jump360);
				}
			}
			else {
				phase360 = 0;
			}
			formerRotation = person.item.myTransform.rotation.y;
			yield return new WaitForSeconds (0.4f);
		}
	}
	public void Jump () {
		// Limited to one jump per 2 seconds; the integer Range(0,3) picks enum value 0, 1 or 2.
		if (Time.time - lastJump < 2) return;
		Play ((SkaterAnimation) UnityEngine.Random.Range (0,3));
		lastJump = Time.time;
	}
	public void LateUpdate () {
		// Death overrides everything else; after the first call, Play returns early because mode
		// stays Death.
		if (person.personMode == PersonMode.Dead) {
			Play (SkaterAnimation.Death);
			return;
		}
		
		if (person.block) {
			backWheelUp = person.block.myRect.Contains(new Vector2(backWheel.position.x,backWheel.position.z)); 
			frontWheelUp = person.block.myRect.Contains(new Vector2(frontWheel.position.x,frontWheel.position.z)); 
			// Heights are rewritten only when a wheel crosses the block edge, snapping between 0
			// and 0.5; LookAt then tilts the front wheel toward the back wheel.
			if (backWheelUp != formerBackWheelUp || frontWheelUp != formerFrontWheelUp) {
				Vector3 backPosition = backWheel.position;
				backPosition.y = backWheelUp ? upLevel : floorLevel;
				backWheel.position = backPosition;
				Vector3 frontPosition = frontWheel.position;
				frontPosition.y = frontWheelUp ? upLevel : floorLevel;
				frontWheel.position = frontPosition;
				frontWheel.LookAt(backWheel);
				if (clickSfx) SoundSystem.Play(clickSfx, 1);
				// Only a front-wheel change triggers a jump, and not while armed.
				if (!person.armed && frontWheelUp != formerFrontWheelUp) Jump();
			}
			formerBackWheelUp = backWheelUp;
			formerFrontWheelUp = frontWheelUp; 
		}
		else {
			// Leaving a block drops both wheels to the floor once; clearing the flags keeps this
			// from repeating.
			if(formerFrontWheelUp || formerBackWheelUp) {
				Vector3 backPosition = backWheel.position;
				backPosition.y = floorLevel;
				backWheel.position = backPosition;
				Vector3 frontPosition = frontWheel.position;
				frontPosition.y = floorLevel;
				frontWheel.position = frontPosition;
				formerFrontWheelUp = false;
				formerBackWheelUp = false;
				frontWheel.LookAt(backWheel);
			}
		}
		
		if (person.armed) {
			Play (SkaterAnimation.Armed);
			return;
		}
		
		if (person.personMode != PersonMode.Normal) return;
		// Example: movement stops at t=10, Stop plays after t=11, and Dance is requested after
		// t=12.
		if (person.item.speed < 0.001f) {
			if (mode != SkaterAnimation.Stop) {
				if (Time.time - driveTime > 1) {
					Play (SkaterAnimation.Stop);
					lastStop = Time.time;
				}
			}
			else 
			{
				if (Time.time - lastStop > 1) Play (SkaterAnimation.Dance);
			}
			return;
		}
		// Any movement refreshes driveTime; from Stop it plays Start, which sets mode back to
		// Idle.
		driveTime = Time.time;
		switch (mode) {
			case SkaterAnimation.Stop:
				Play (SkaterAnimation.Start);
				break;
			case SkaterAnimation.Idle:
				if (person.item.speed > 0.005f) {
					// FloorKick needs speed above 0.005, 5 seconds since the last kick and no clip
					// playing; it leaves mode unchanged.
					if (Time.time - lastPlayed[(int)SkaterAnimation.FloorKick] > 5 && !animations.isPlaying) {
						Play (SkaterAnimation.FloorKick);
						lastPlayed[(int)SkaterAnimation.FloorKick] = Time.time;
					}
				}
				break;
		}
	}
	public void Play (SkaterAnimation skaterAnimation) {
		// Cases that do not set mode, such as jumps, kicks and fire, can play again on every call.
		if (skaterAnimation == mode) return;
		
		switch (skaterAnimation) {
			
			case SkaterAnimation.Idle:
				animations.Play("idle");	
				mode = SkaterAnimation.Idle;
				gun1.enabled = false;
				flare1.enabled = false;
				gun2.enabled = false;
				flare2.enabled = false;
				break;
			case SkaterAnimation.Jump:
				animations.Play("Jump");
				break;
			case SkaterAnimation.Jump1:
				animations.Play("S360");
				break;
			case SkaterAnimation.FloorKick:
				animations.Play("FloorKick");
				break;
			case SkaterAnimation.Stop:
				animations.Play("Stop");
				gun1.enabled = false;
				flare1.enabled = false;
				gun2.enabled = false;
				flare2.enabled = false;
				mode = SkaterAnimation.Stop;
				break;
			// Dance records mode as Stop, so the stopped branch of LateUpdate keeps handling it.
			case SkaterAnimation.Dance:
				animations.Play("Dance");
				mode = SkaterAnimation.Stop;
				break;
			// Start records Idle, which lets the FloorKick branch run next.
			case SkaterAnimation.Start:
				gun1.enabled = false;
				flare1.enabled = false;
				gun2.enabled = false;
				flare2.enabled = false;
				animations.Play ("Start");
				mode = SkaterAnimation.Idle;
				break;
			case SkaterAnimation.MiniGunStand:
				animations.Play ("MiniGunStand");
				mode = skaterAnimation;
				gun1.enabled = true;
				flare1.enabled = true;
				gun2.enabled = false;
				flare2.enabled = false;
				break;
			case SkaterAnimation.MiniGunFire:
				gun1.enabled = true;
				flare1.enabled = true;
				animations.Play("MiniGunFire",PlayMode.StopAll);
				break;
			case SkaterAnimation.DoubleMiniGunFire:
				gun1.enabled = true;
				flare1.enabled = true;
				gun2.enabled = true;
				flare2.enabled = true;
				animations.Play("DoubleMiniGunFire",PlayMode.StopAll);
				break;
			case SkaterAnimation.Jump360:
				animations.Play("Jump360");
				break;
			case SkaterAnimation.Reward:
				animations.Play("Jump360");
				break;
			case SkaterAnimation.Reward1:
				animations.Play("HandStand");
				break;
			case SkaterAnimation.Death:
				animations.Play("Death");
				mode = SkaterAnimation.Death;
				break;
			}
		// The sound is skipped when sfx has no entry at this enum's index.
		if (sfx.Length > (int) skaterAnimation) SoundSystem.Play(sfx[(int)skaterAnimation],1,false,1);
		
	}
}
