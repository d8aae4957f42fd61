/*
 * Cycles the active weapon on Fire2. With both guns unlocked, the order is knife, pistol, rifle,
 * knife. With only one gun unlocked, it toggles between the knife and that gun. ChangeState
 * activates one weapon GameObject, deactivates the others and passes the shared ammo pool to the
 * chosen gun.
 */
using UnityEngine;

public class WeaponController : MonoBehaviour {
	public enum WeaponState{
		KNIFE,
		PISTOL,
		RIFLE

	}
	private float nextChangeTime = 1;
	private float timer;
	public WeaponState weaponState;
	public GameObject pistol;
	public GameObject rifle;
	public GameObject knife;
	public int ammo = 50;
	public bool change;
	public bool pistolOn;
	public bool rifleOn;
	// Use this for initialization

	void Start () {
		weaponState = WeaponState.KNIFE;
	}
	
	// Update is called once per frame
	void Update () {
		// timer is never reset, so Fire2 is ignored only during the first second after Start.
		timer += Time.deltaTime;
		if(timer > nextChangeTime && Input.GetButtonDown("Fire2")){
			
			
			change = true;
			// If no gun is unlocked, or the current state has no matching case, the state stays
			// unchanged, but ChangeState still re-applies it.
			if(pistolOn && rifleOn){
				switch(weaponState){
					case WeaponState.KNIFE:
				
						weaponState = WeaponState.PISTOL;
						
				
						break;
					case WeaponState.PISTOL:
					
					
						weaponState = WeaponState.RIFLE;
						
						break;
					case WeaponState.RIFLE:
				
						weaponState = WeaponState.KNIFE;
						
						break;
				}

				
			}else if(pistolOn){
				switch(weaponState){
					case WeaponState.KNIFE:
			
						weaponState = WeaponState.PISTOL;
						
				
						break;

					case WeaponState.PISTOL:
					
			
						weaponState = WeaponState.KNIFE;
						break;
				}
			}else if(rifleOn){
				switch(weaponState){
					case WeaponState.KNIFE:
			
						weaponState = WeaponState.RIFLE;
						break;
					case WeaponState.RIFLE:
						weaponState = WeaponState.KNIFE;
						break;
				}
			}
			// change was just set to true, so ChangeState runs on every accepted Fire2 press.
			if(change){
				ChangeState();
			}
			
		}
	}
	public void AddAmmo(int amount){
		// The pooled total is sent, and the gun's AddAmmo replaces its reserve with it.
		ammo += amount;
		if(weaponState == WeaponState.PISTOL){
			pistol.GetComponent<M1911Gun>().AddAmmo(ammo);
		}else if(rifle){
			rifle.GetComponent<M1911Gun>().AddAmmo(ammo);
		}
	}
	public void ChangeState(){
		change = false;
		switch(weaponState){
			case WeaponState.KNIFE:
				rifle.SetActive(false);
				
				knife.SetActive(true);
				
				pistol.SetActive(false);
				break;

			case WeaponState.PISTOL:
				//switch to pistol
			
				knife.SetActive(false);

				pistol.SetActive(true);
				// The pistol is activated before AddAmmo so its OnEnable runs first, and then the
				// reserve is set to the pooled total.
				pistol.GetComponent<M1911Gun>().AddAmmo(ammo);
				rifle.SetActive(false);
				break;

			case WeaponState.RIFLE:
				//rifle logic
				pistol.SetActive(false);
				
				knife.SetActive(false);
		
				rifle.SetActive(true);
				rifle.GetComponent<M1911Gun>().AddAmmo(ammo);
				break;
		}
	}

	public void DisableWeapon(){
		// All three weapon objects are hidden at once.
		rifle.SetActive(false);
		pistol.SetActive(false);
		knife.SetActive(false);

	}
}
