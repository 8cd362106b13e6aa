/*
 * Shared component that ties a game object to its role-specific script, its cached components and
 * the maker that spawned it. Role scripts such as Lane set itemType and their own reference field
 * on it.
 */
using UnityEngine;

[System.Serializable]
public class Item : MonoBehaviour
{
	public Transform myTransform;
	public Rigidbody myRigidbody;
	public ItemType itemType;
	public Maker myMaker;
	public Renderer myRenderer;
	public float speed= 0;
	public float timeStart;
	
	public Car car;
	public Lane lane;
	public Road road;
	public Person person;
	public Block block;
	public House house;
	public Food food;
	public Bullet bullet;
	public Mine mine;
	public MineExplosion mineExplosion;
	public ItemAdapter adapter;
	
	public Reward reward;
	
	public int itemId;
	public SpriteConstructor spriteConstructor;
	
	public int points;
	public Collider myCollider;
	
	public void ItemStart(){
		// Components assigned in the inspector are kept; only missing ones are looked up.
		if (!myTransform) myTransform= transform;
		if (!myRigidbody) myRigidbody= rigidbody;
		if (!myCollider) myCollider= collider;
		if (!myRenderer) myRenderer= renderer;
		adapter= (ItemAdapter)GetComponent(typeof(ItemAdapter));
		timeStart= Time.time;
	}
	
	public void ItemDie(){
		// Lets the spawning maker lower its live count and possibly restart spawning.
		if (myMaker) 
			myMaker.ItemDie(this);
		
		if (spriteConstructor) spriteConstructor.Die();
	}
	
	public void Start(){
		ItemStart();
	}
	
	public void Main(){
	}
}
