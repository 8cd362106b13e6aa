using UnityEngine;

/// <summary>
/// An AbstractInput fed by the TouchControl; subclasses override Start and DoUpdate.
/// </summary>
[System.Serializable]
public class TouchInput : AbstractInput
{
	public TouchControl touchControl;
	
	public void TouchInputStart() {
		AbstractInputStart();
		touchControl = TouchControl.GetInstance();
	}
	
	public new virtual void Start() {
		TouchInputStart();
	}
	
	public void TouchInputDoUpdate() {
		AbstractInputDoUpdate();
		touchControl.DoUpdate();
	}
	
	public override void DoUpdate() {
		TouchInputDoUpdate();
	}
	
	public void Update() {
		DoUpdate();
	}
	
	public virtual void Main() {
	}
}
