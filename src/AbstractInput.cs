using System;
using UnityEngine;

/// <summary>
/// Holds input state for subclasses; DoUpdate is the override point.
/// </summary>
[Serializable]
public class AbstractInput : MonoBehaviour
{
	public   Vector3    analogInput;
	public   bool       fire;    
	public   KeyPress[] keyPressed;

	protected int numberOfKeysPressed = 0;
	
	public void AbstractInputStart()
	{
		// Fixed at five slots, each KeyPress.None until a subclass assigns them.
		keyPressed = new KeyPress[5];
	}
	
	public void Start()
	{
		AbstractInputStart ();
	}
	
	public void AbstractInputDoUpdate()
	{
		
	}
	
	public virtual void DoUpdate()
	{
		AbstractInputDoUpdate();
		
	}
}
