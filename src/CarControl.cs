/*
 * Spawns traffic through three endless coroutines started together in Start, one each for cars,
 * motorcycles and segways. Each loop idles while the effective speed carSpeed * speedVariant is
 * zero. It then steps its maker index backward by a random offset with wraparound and waits until
 * the item it last spawned has moved far enough or left use. Next it asks the chosen maker to
 * spawn, repeating until Level reports a new last item. The loops share the Level singleton: its
 * carsCanInstantiate gate, its per-kind counters (slot 0 cars, 1 segways, 2 motorcycles) and its
 * lastCarItem, lastMotorcycleItem and lastSegwayItem slots.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class CarControl : MonoBehaviour
{
	public CarMaker[] carMakers;
	public MotorcycleMaker[] motorcycleMakers;
	public MotorcycleMaker[] segwayMakers;
	private Level level;
	/// <summary>
	/// Index of the car maker for the next spawn; x holds the backward step just chosen, where 0
	/// repeats the same maker.
	/// </summary>
	public int i;
	public int x;	
	/// <summary>
	/// inARaw counts consecutive repeats of the same car maker, and maxSeries caps them at 2.
	/// </summary>
	private int maxSeries= 2;
	private int inARaw;
	/// <summary>
	/// Lane z of the last car at the moment it spawned; the gap waits measure how far its lane has
	/// moved from this value.
	/// </summary>
	private float initialLaneZ;
	
	public void Start(){
		level= Level.GetInstance();
		StartCoroutine(this.MainLoop());
		StartCoroutine(this.MainLoopMotorCycles());
		StartCoroutine(this.MainLoopSegway());
	}
	
	public void Restart(){
		
	}
	
	public IEnumerator MainLoop () {
		// Car spawning starts only after the level leaves the Loading state.
		while (level.gameState == GameState.Loading){
			yield return null;
		}
		bool createCar;
		// Kept across spawns, so the case 1 after a skipped lane waits for the longer gap.
		bool skipWait= false;
		int lastX= -1;
		Item lastCar= null;
		while (true) {
			while (level.properties.carSpeed * level.speedVariant == 0) yield return null;
			createCar= false;
			while (!createCar) {
				yield return null;
				// Case 0 repeats the current maker, at most maxSeries times in a row and rejected
				// 10% of the time; case 1 steps back one maker; case 2 steps back two.
				x= Random.Range(0, 3);
				switch (x){
					case 0:
						skipWait= false;
						if (inARaw == maxSeries) break;
						if (Random.Range(0, 100) < 10) break;
						
						if (lastCar){
							// Waits until the last car's lane has moved 10 units from its spawn z,
							// or until the car is no longer in use.
							while(lastCar.adapter.inUse && Mathf.Abs(initialLaneZ - lastCar.car.lane.myTransform.localPosition.z) < 10){
								yield return null;
							}
						}
						inARaw+=1;
						createCar= true;
					break;
					case 1:
						inARaw= 0;
						if (skipWait){
							if (lastCar){
								// After a skipped wait in case 2 the gap is 30 units instead of
								// 13.
								while(lastCar.adapter.inUse && Mathf.Abs(initialLaneZ - lastCar.car.lane.myTransform.localPosition.z) < 30){
									yield return null;
								}
							}
						}else{
							if (lastCar){
								while(lastCar.adapter.inUse && Mathf.Abs(initialLaneZ - lastCar.car.lane.myTransform.localPosition.z) < 13){
									yield return null;
								}
							}
						}
						createCar= true;
						skipWait= false;
					break;
					case 2:
						// Unless the previous step was also 2 or the roll is 0, the two-maker jump
						// is taken at once with no gap wait, and skipWait makes a following case 1
						// wait longer.
						if (Random.Range(0, 100) > 0 && lastX != 2){
							skipWait= true;
							createCar= true;
							break;
						}
						
						if (lastCar){
							while(lastCar.adapter.inUse && Mathf.Abs(initialLaneZ - lastCar.car.lane.myTransform.localPosition.z) < 13){
								yield return null;
							}
						}
						skipWait= false;
						inARaw= 0;
						createCar= true;
					break;
				}
			}
			
			lastX= x;
			i-=x;
			// One wrap keeps the index in range while x is at most the array length: with 4
			// makers, i = 1 and x = 2 give -1, then 3.
			if (i < 0) i = carMakers.Length + i;
			// When the car count is at its cap, nothing spawns and the loop chooses again on the
			// next pass.
			if (level.properties.numberOfCars[ 0] < level.properties.maxNumberOfCars[0]){
				level.lastCarItem= null;
				// lastCarItem is cleared first, so a non-null value can only come from this
				// request; creation is retried every 0.1 s until it appears.
				while (!level.lastCarItem){
					while (level.carsCanInstantiate == false){
						yield return null;
					}
					
					carMakers[i].StartCoroutine(carMakers[i].CreateCar(lastCar));
					yield return new WaitForSeconds(0.1f);
				}
				
				lastCar= level.lastCarItem;
				initialLaneZ= lastCar.car.lane.myTransform.localPosition.z;
			}
		}
	}
	
	public IEnumerator MainLoopMotorCycles () {
		// Local i and x shadow the fields, so this loop keeps its own maker index.
		int i= 0;
		int x= 0;
		float minRange= 5.0f;
		float maxRange= 10.0f;
		float gap;
		Item lastMotorcycle= null;
		
		yield return new WaitForSeconds(2.0f);
		while (true) {
			while (level.properties.carSpeed * level.speedVariant == 0) yield return null;
			x= Random.Range(0, 4);
			gap = Random.Range(minRange, maxRange);
			if (lastMotorcycle){
				// The gap is redrawn each pass between 5 and 10 and compared with the absolute sum
				// of the last motorcycle's local z and x.
				while(lastMotorcycle.adapter.inUse && Mathf.Abs(lastMotorcycle.myTransform.localPosition.z+lastMotorcycle.myTransform.localPosition.x) < gap){
					yield return null;
				}
			}
		
			i-=x;
			if (i < 0) i = motorcycleMakers.Length + i;
			// Motorcycles use counter slot 2.
			if (level.properties.numberOfCars[ 2] < level.properties.maxNumberOfCars[2]){
				level.lastMotorcycleItem= null;
				while (!level.lastMotorcycleItem){
					while (level.carsCanInstantiate == false){
						yield return null;
					}

					motorcycleMakers[i].CreateCar();
			
					yield return new WaitForSeconds(0.1f);
				}
				lastMotorcycle= level.lastMotorcycleItem;
			}
			yield return null;
		}
	}

	public IEnumerator MainLoopSegway () {
		int i= 0;
		int x= 0;
		float minRange= 5.0f;
		float maxRange= 10.0f;
		float gap;
		Item lastSegway= null;
		
		yield return new WaitForSeconds(2.0f);
		while (true) {
			while (level.properties.carSpeed * level.speedVariant == 0) yield return null;
			x= Random.Range(0, 4);
			gap = Random.Range(minRange, maxRange);
			if (lastSegway){
				while(lastSegway.adapter.inUse && Mathf.Abs(lastSegway.myTransform.localPosition.z+lastSegway.myTransform.localPosition.x) < gap){
					yield return null;
				}
			}
		
			i-=x;
			if (i < 0) i = segwayMakers.Length + i;
			if (level.properties.numberOfCars[ 1] < level.properties.maxNumberOfCars[1]){
				level.lastSegwayItem= null;
				while (!level.lastSegwayItem){
					while (level.carsCanInstantiate == false){
						yield return null;
					}
					
					segwayMakers[i].CreateCar();
			
					yield return new WaitForSeconds(0.1f);
				}
				lastSegway= level.lastSegwayItem;
			}
			yield return null;
		}
	}	

	public void Main(){
	}
}
