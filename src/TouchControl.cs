using UnityEngine;

/// <summary>
/// The pointer as touches: mouse button 0 and the mouse position (screen pixels) are finger 0.
/// </summary>
[System.Serializable]
public class TouchControl : MonoBehaviour
{
	public static TouchControl instance;
	public int fingersDown;
	public Vector3[] touches = new Vector3[1];
	public bool finger0isTouching;
	public bool moved;
	public float lastMoveTime;
	private Vector3 downPosition;
	
	public static TouchControl GetInstance() {
		return instance;
	}
	
	public void Awake() {
		instance = this;
	}
	
	/// <summary>
	/// Safe to call more than once a frame: it only compares the pointer with what it last read.
	/// </summary>
	public void DoUpdate() {
		if (!Input.GetMouseButton(0)) {
			ResetControls();
			return;
		}
		if (!finger0isTouching) {
			finger0isTouching = true;
			fingersDown = 1;
			downPosition = touches[0] = Input.mousePosition;
		}
		if (touches[0] != Input.mousePosition) {
			touches[0] = Input.mousePosition;
			lastMoveTime = Time.time;
		}
		if (touches[0] != downPosition) moved = true;
	}
	
	public void Restart() {
		ResetControls();
	}
	
	public void ResetControls() {
		fingersDown = 0;
		finger0isTouching = false;
		moved = false;
	}
}
