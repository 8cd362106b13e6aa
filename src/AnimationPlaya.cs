using System;
using UnityEngine;

/// <summary>
/// Steps animation time in fixed 1/fps increments instead of letting the Animation play freely.
/// </summary>
[Serializable]
public class AnimationPlaya : MonoBehaviour
{
	public 	   	Animation anim;
	public 		AnimationState state;
	
	public 		float fps = 24;
	private 	float secondsPerFrame;
	private 	float lastFrame;
	private		int	frame = 0;
	
	public		bool    autoplay;
	
	private 	int	clipIndex;
	
	private   	AnimationState[] states;

	
	public void Start()
	{
		// Seconds per frame: 24 fps gives about 0.0417.
		secondsPerFrame = 1.0f / fps;
		enabled = false;
		if (!anim) anim = (Animation)GetComponent(typeof(Animation));
		
		states= new AnimationState[anim.GetClipCount()];
		int i = 0;
		// Assumes enumeration yields exactly GetClipCount states, or the array index overruns.
		foreach (AnimationState state in anim)
			states[i++] = state;		
		
		if (autoplay)
			Play (0);
		
	}
	
	public void LateUpdate() 
	{
		if ((Time.time - lastFrame) < secondsPerFrame)
			return;
		
		// Update the Animation Time: one frame per tick, whatever the number of clips.
		frame += 1;
		lastFrame = Time.time;
		foreach (AnimationState state in anim)
		{
			state.time = frame * secondsPerFrame;
			
			print (states[clipIndex].name + " " + frame + " " + secondsPerFrame);
		}
	}
	
	public void Play(int i) 
	{
		// Activate This Component
		enabled = true;
		clipIndex = i;
		
		// Force Animation Time = 0
		frame = -1;
		// Enable the Animation
		states[clipIndex].enabled = true;
		states[clipIndex].speed = 0.2f;
		
	}
	
	public void Stop()
	{
		enabled = false;
		states[clipIndex].enabled = false;
	}
	
}
