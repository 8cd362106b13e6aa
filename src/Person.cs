/*
 * Makes a character on the level a player that can be hit, shielded, armed and killed. On Start it
 * makes sure an Item tagged as a Person exists, files each child Gun by its type and registers
 * with the Level. Trigger contacts track the current Block or pass car hits to ApplyHit, which
 * destroys the car while shielded and otherwise calls Die. ChangeMode is the single state switch:
 * shielding starts a timed Unshield coroutine, and Dead starts the level's GameOver.
 */
using UnityEngine;
using System.Collections;

[System.Serializable] 
public class Person : MonoBehaviour
{
	public Block block;
	private TouchControl touchControl;

	public Collider fingerCollider;
	public Transform fingerTransform;

	public Level level; 
	public Vector3 forceVector;
	
	public Gun[] guns;
	public GunType selectedGun;
	
	public Item item;
	
	public float health;

	public bool armed;

	public ShieldRenderer shieldRenderer;
	
	public PersonMode personMode;
	
	public float lastHitTime;
	public float hitDuration=1;
	
	public SkateboarderAnimator skateboarder;
	
	public AudioClip shieldSfx,shieldAlertSfx,deadSfx;
	public AudioClip[] deathVox, startVox,armedVox;
	
	public void Start ()
	{ 
		level = Level.GetInstance();
		item = (Item) GetComponent(typeof(Item));
		
		if(!item){
			item= (Item) this.gameObject.AddComponent(typeof(Item));
			
		}
		
		item.itemType = ItemType.Person;
		item.person = this;
		personMode = PersonMode.Start;
		touchControl =	TouchControl.GetInstance();	
		level = Level.GetInstance();
		StartCoroutine(LateStart());
		// Each child Gun goes into the slot numbered by its type, so gun type values must stay
		// below 5; two guns of the same type leave only the later one in the slot.
		guns = new Gun[5];
		foreach(Gun gun in GetComponentsInChildren(typeof(Gun))){ 
			guns[(int)gun.type] = gun;
			gun.person=this;	
		}
		level.RegisterPerson(this);
		crash = new Crash();
		skateboarder = (SkateboarderAnimator) gameObject.GetComponent(typeof(SkateboarderAnimator));
		
	}
	
	
	public  IEnumerator  LateStart ()
	{
		// Waits one frame so that item.myTransform is read after this frame's Start calls have
		// run.
		yield return null;
		level.personTransform = item.myTransform;
		
	}
	
	public void Restart (){
		ChangeMode(PersonMode.Start);
		skateboarder.Restart();
		personSelectedStep.Restart();
	}
		
	public void OnTriggerEnter (Collider coll)
	{
		// Contacts are ignored before play starts and after death.
		if(personMode == PersonMode.Start || personMode == PersonMode.Dead) return;
		
		otherItem =  (Item) coll.gameObject.GetComponent(typeof(Item));
		
		if(!otherItem){
			// An object with no Item has collision with this person turned off for good, so it
			// never triggers here again.
			Physics.IgnoreCollision(coll, item.myCollider);
			return;	
		}
		
		var ownerType = otherItem.itemType;
		// The entered Block is kept so that movement can test against that block's house;
		// OnTriggerExit clears it.
		if (ownerType == ItemType.Block )block = otherItem.block;
		else if (ownerType == ItemType.Car)  ApplyHit(otherItem);
		 
		// Pickups stay in contact: they collect themselves, and come back from the pool.
		else if (!otherItem.food && !otherItem.mine) {
			 Physics.IgnoreCollision(coll, item.myCollider);
		}
	}
	public void OnTriggerExit (Collider coll)
	{
		if(personMode == PersonMode.Start || personMode == PersonMode.Dead) return;
		otherItem =  (Item) coll.gameObject.GetComponent(typeof(Item));
		
		if(!otherItem){
			return;	
		}
		
		var ownerType = otherItem.itemType;
		if (ownerType == ItemType.Block )block = null;
		
	}
	
	public void Die (){
		if(level.gameState != GameState.Play ) return;
		ChangeMode(PersonMode.Dead);
		
		
		 if( deadSfx) SoundSystem.Play(deadSfx, 1); 
		
		// The death voice line only plays in Classic games.
		if(level.gameType == GameType.Classic && deathVox.Length>0) 
				 SoundSystem.PlayVox(deathVox[Random.Range(0,deathVox.Length)]); 
	}
	public void FirstIn (){
		if(startVox.Length>0) SoundSystem.PlayVox(startVox[Random.Range(0,startVox.Length)]); 
	}
	
	public void CarCollected (){
	}
	
	
	
	public void ApplyHit (Item otherItem){
		if(personMode == PersonMode.Shilded) {
			
			level.CollectItem(otherItem);
			
			otherItem.car.Explode();
		}
		else 
		Die();
	}
	
	/// <summary>
	/// Rises with each new shield; Unshield keeps the value it was started with and reverts only if
	/// no newer shield has begun.
	/// </summary>
	private int shieldID = 0;
	
	/// <summary>
	/// Shield length is the wait by game type plus 1.5 s of blinking: 5.5 s in Classic and
	/// TimeBend, 3.5 s in Blitz, 1.5 s otherwise. Example in Classic: shielded at t=0 (id 1), again
	/// at t=3 (id 2); the first coroutine sees 1≠2 at t=4 and stops, and the second reverts at
	/// t=8.5.
	/// </summary>
	public IEnumerator  Unshield (int checkShield){
		shieldAboutToEnd = false;
		
		if(level.gameType == GameType.TimeBend){
			
			yield return new WaitForSeconds(4);
		}else if(level.gameType == GameType.Classic){
			yield return new WaitForSeconds(4);			
		}else if(level.gameType == GameType.Blitz){
			yield return new WaitForSeconds(2);
			
		}
		if(checkShield!=shieldID) yield break;
		shieldRenderer.Blink();
		yield return new WaitForSeconds(1);
		
		shieldAboutToEnd = true;
		yield return new WaitForSeconds(0.5f);	
		// Checked again because a new shield may start during the blink.
		if(checkShield==shieldID) {
			ChangeMode(PersonMode.Normal);
		}
		
	}
	
	
	public void ChangeMode (PersonMode mode){
	
		// The mode is stored before its side effects run, so code reached from here already sees
		// the new mode.
		personMode = mode;
		if(personMode == PersonMode.Start) {
			DisArm();
			return;	
		}
		if(personMode == PersonMode.Normal){
			shieldRenderer.SetShield(false);
			return;	
		} 
		if(personMode == PersonMode.Shilded){
		
			shieldID++;
			
			shieldRenderer.SetShield(true);
			StartCoroutine(Unshield(shieldID));
			
			selectedGun = GunType.None;
			
			
			curseTimer = Time.time + 1;
			
			if(armedVox.Length>0) SoundSystem.PlayVox(armedVox[Random.Range(0,armedVox.Length)]); 
			
			return;
		}
		if(personMode == PersonMode.Dead){
			
			// The coroutine runs on the level, so it keeps going whatever happens to this
			// component.
			level.StartCoroutine(level.GameOver());
		
		}
	}
	
	
	public void Arm (GunType gunType ){
		selectedGun = gunType;
		
		armed = true;
		guns[(int)selectedGun].Arm();	
		if(armedVox.Length>0) SoundSystem.PlayVox(armedVox[Random.Range(0,armedVox.Length)]); 
	}
	
	
	public void DisArm (){
		selectedGun = GunType.None;
		
		armed = false;
	}

	public void Explode(){
		
		// Spawns a mine explosion at the person, credits it to this item and activates it; if no
		// instance comes back, the person does not die.
		itemAdapter = level.prefabManager.Instantiate((int)PrefabType.MineExplosion,item.myTransform.position, Quaternion.identity );
		if(!itemAdapter) return;
		 
		explosionItem = (Item) itemAdapter.item;
		
		explosionItem.mineExplosion.createdItem =item;
		
		
		explosionItem.mineExplosion.Activate();
		Die();
	}
	
	private Item otherItem;
	private Crash crash;
	
	private float curseTimer ;
	private bool shieldAboutToEnd = false;
	
	private ItemAdapter itemAdapter;
	
	
	private MineExplosion explosion;
	private Item explosionItem;
	
	
	public PersonSelectedStep personSelectedStep;
	
	public void Hide() { personSelectedStep.Hide();}
	
	public void Main(){}
	

}
