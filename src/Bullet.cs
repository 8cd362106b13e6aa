/*
 * Moves a pooled projectile forward each physics step and retires it once its lifetime runs out or
 * it hits a house or a car. Start hides the bullet and stops its updates. Fire or BackFire then
 * shows it, restarts its clock and lets FixedUpdate run. Die hides it again and hands its adapter
 * back to the prefab manager.
 */
using System.Collections;
using UnityEngine;

public class Bullet : MonoBehaviour
{
	public float timeToLive = 2;
	public float damage = 1;
	public Transform myTransform;
	public Item item = null;
	private Level level;

	private float startTime;
	public Renderer bulletRenderer;
	public Renderer auraRenderer;
	
	private Item otherItem;
	public void Start() {
		myTransform = transform;
		item = (Item) GetComponent(typeof(Item));
		item.itemType = ItemType.Bullet;
		item.bullet = this;
		// FixedUpdate does not run while the component is disabled, so an unfired bullet neither
		// moves nor ages.
		enabled = false;
	    bulletRenderer.enabled = false;
		auraRenderer.enabled = false;
		level = Level.GetInstance();
	}
	
	public void Fire(Vector3 point, Quaternion dir) {
		myTransform.position = point;
		myTransform.rotation = dir;		
		Fire();
	}
	
	public void Fire() {
		enabled = true;
		startTime = Time.time;
	    bulletRenderer.enabled = true;
		auraRenderer.enabled = true;
	}
	
	public void BackFire() {
		enabled = true;
		bulletRenderer.enabled = true;
		auraRenderer.enabled = true;
		startTime = Time.time;
		// Each BackFire flips the sign, so a speed of 3 becomes -3 and then 3 again.
		item.speed = item.speed*-1;
	}
	
	public void FixedUpdate() {
		if (myTransform) {
		    // speed is applied per physics step, not per second, because it is not scaled by a
		    // time delta.
		    myTransform.Translate(Vector3.forward*item.speed);
		}
		// With timeToLive 2 and a shot fired at 10.0, the bullet dies in the first step after
		// 12.0.
		if (Time.time - startTime > timeToLive) {
			Die();
		}
	}
	
	public IEnumerator DieIn(float t) {
		yield return new WaitForSeconds(t);
		Die();
		
	}
	
	public void Die() {
		enabled = false;
	    level.prefabManager.Destroy(item.adapter);
		bulletRenderer.enabled = false;
		auraRenderer.enabled = false;
	}
	
	public void OnTriggerEnter(Collider other) {
		otherItem = (Item) other.gameObject.GetComponent(typeof(Item));
		if (!otherItem) {
			// An object without an Item stops colliding with this bullet from now on.
			Physics.IgnoreCollision(other, item.myCollider);
			return;
		}

		switch(otherItem.itemType) {
			case ItemType.House: {
				Die();
				break;
			}
			case ItemType.Car: {
				level.CollectItem(otherItem);
				Die();
				otherItem.car.Explode();
				break;
			}
		}
	}
}
