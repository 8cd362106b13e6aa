using UnityEngine;

/// <summary>
/// Keeps the offset to the person that the camera had when the person first appeared.
/// </summary>
[System.Serializable]
public class CameraFollow : MonoBehaviour
{
	private Transform myTransform;
	private Transform target;
	private Vector3 startPosition;
	private Vector3 offset;
	private Level level;
	
	public void Start() {
		myTransform = transform;
		startPosition = myTransform.position;
		level = Level.GetInstance();
	}
	
	public void LateUpdate() {
		if (!target) {
			target = level.personTransform;
			if (target) offset = startPosition - target.position;
			return;
		}
		myTransform.position = target.position + offset;
	}
	
	public void Restart() {
		myTransform.position = startPosition;
	}
}
