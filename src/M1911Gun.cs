/*
 * A hitscan firearm. Each physics step it sets both cameras' field of view from the Zoom axis. If
 * no reload is running and the fire cooldown has passed, it spends a round and casts a ray from
 * the screen centre that damages an Enemy or HeadShot and pushes rigidbodies. With an empty clip
 * it plays a click instead. A reload moves rounds from the reserve into the clip at once, then
 * blocks firing for one second. The HUD is refreshed after every ammo change.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
public class M1911Gun : MonoBehaviour {
	public Transform gunEnd;
	public AudioClip fireSound;
	public AudioClip reloadSound;
	public AudioClip emptySound;
	public GameObject muzzleFlash;
	public Camera weaponCam;
	public HUD hud;
	public GameObject shell;
	public Transform shellEjectPosition;
	/// <summary>
	/// The WaitForSeconds objects are cached so each shot or reload does not allocate a new one.
	/// </summary>
	WaitForSeconds shotDuration = new WaitForSeconds(0.07f);
	WaitForSeconds reloadDuration = new WaitForSeconds(1);
	WaitForSeconds changeWeaponDuration = new WaitForSeconds(2);
	Animator anim;
	
	public int gunDamage = 1;
	public float fireRate = 0.25f;
	public float weaponRange = 50f;
	public float hitForce = 100f;
	public int clipSize = 7;
	/// <summary>
	/// At the defaults, the reserve of 21 rounds is three full 7-round clips.
	/// </summary>
	int reserveAmmo = 21;
	int clipAmmo = 7;
	Camera fpsCam;
	AudioSource gunAudio;

	LineRenderer laserLine;
	float nextFire;
	bool isReloading;
	public bool rapidFire;

	// Use this for initialization
	void Start () {
		// The clip starts full, matching whatever clipSize is set in the inspector.
		clipAmmo = clipSize;
		muzzleFlash.SetActive(false);
		laserLine = GetComponent<LineRenderer>();
		gunAudio = GetComponent<AudioSource>();
		fpsCam = Camera.main;
		hud.UpdateAmmoText(clipAmmo,reserveAmmo);
		anim = GetComponent<Animator>();
	}
	void OnEnable(){
		// Coroutines stop when the GameObject is deactivated. Clearing isReloading here keeps the
		// gun from staying locked after a weapon switch.
		nextFire = Time.time;
		isReloading = false;
		hud.UpdateAmmoText(clipAmmo,reserveAmmo);
	}
	// Update is called once per frame
	void FixedUpdate () {
		if (Input.GetAxis ("Zoom") > 0) {
			fpsCam.fieldOfView = 25;
			weaponCam.fieldOfView = 25;
		} else {
			fpsCam.fieldOfView = 35;
			weaponCam.fieldOfView = 35;
		}
		if(!(isReloading)){
			// A shot is accepted on a Fire1 press, on a held Fire1 when rapidFire is set, or on
			// any positive Attack axis. With fireRate 0.25 that allows at most four shots per
			// second.
			if((Input.GetButtonDown("Fire1") || (rapidFire && Input.GetButton("Fire1")) || Input.GetAxis("Attack") > 0) && Time.time > nextFire){
				if(clipAmmo > 0){
					clipAmmo -= 1;	
				}
				else{
					gunAudio.clip = emptySound;
					gunAudio.Play();
					// A dry fire also starts the cooldown, so the empty click repeats at most once
					// per fireRate.
					nextFire = Time.time + fireRate;
					return;
				}
				
				
				nextFire = Time.time + fireRate;

				StartCoroutine(ShotEffect());
				//raycast from the center of the screen!
				Vector3 rayPos = fpsCam.ViewportToWorldPoint(new Vector3(0.5f, 0.5f, 1.0f));
				Debug.DrawRay(rayPos,fpsCam.transform.forward *weaponRange,Color.red,1f);
				RaycastHit hit;
				
				
				int rayStopLayer =  1 << 2;
				
				// After inverting, the mask includes every layer except layer 2, Unity's built-in
				// Ignore Raycast layer.
				rayStopLayer = ~rayStopLayer;
				if(Physics.Raycast(rayPos,fpsCam.transform.forward,out hit, weaponRange, rayStopLayer)){
					Enemy e = hit.collider.GetComponent<Enemy>();
					if(e!=null){
						// Returning here means a direct Enemy hit skips the headshot and force
						// handling.
						e.Damage(gunDamage,hit.point);
						return;
					}
					// HeadShot is checked only on colliders that have a parent transform, and it
					// triples the damage.
					if(hit.collider.transform.parent){
						HeadShot headshot =hit.collider.gameObject.GetComponent<HeadShot>();
						if(headshot!=null){
							headshot.ExtraDamage(gunDamage,hit.point);
						}
						if(hit.rigidbody != null){
							// Pushing along the negative surface normal drives the rigidbody into
							// the surface that was hit.
							hit.rigidbody.AddForce(-hit.normal * hitForce);
						}
						
					}
					return;
				}

				laserLine.SetPosition(1, rayPos + fpsCam.transform.forward * weaponRange);
				return;
			}
		}
		// A reload needs a clip that isn't full, a non-empty reserve and no reload already
		// running.
		if(Input.GetButtonDown("Reload") && clipAmmo < clipSize && !isReloading && reserveAmmo > 0){
			isReloading = true;
			StartCoroutine(ReloadEffect());
		}

	}
	public void AddAmmo(int amount){
		// The reserve is replaced, not added to, and WeaponController passes its running total.
		reserveAmmo = amount;
		hud.UpdateAmmoText(clipAmmo,reserveAmmo);
	}
	IEnumerator ShotEffect(){

		GameObject inst = Instantiate(shell, shellEjectPosition);
		inst.transform.eulerAngles = this.transform.eulerAngles;
		hud.UpdateAmmoText(clipAmmo,reserveAmmo);
		muzzleFlash.SetActive(true);
		muzzleFlash.GetComponentInChildren<ParticleSystem>().Play();
		Invoke("DisableMuzzleFlash",.1f);
		gunAudio.clip =  fireSound;
		gunAudio.Play();

		anim.SetTrigger("fire");
		yield return shotDuration;
		laserLine.enabled = false;
	}
	void DisableMuzzleFlash(){
		muzzleFlash.SetActive(false);
	}
	IEnumerator ReloadEffect(){
		// Example: with 3 of 7 rounds in the clip and 10 in reserve, diff is 4, leaving a clip of
		// 7 and a reserve of 6. With only 2 in reserve, the clip becomes 5 and the reserve 0.
		int diff = clipSize - clipAmmo;
		
		if(diff <= reserveAmmo){
			reserveAmmo -= diff;
			clipAmmo = clipSize;
		}else{
			clipAmmo += reserveAmmo;
			reserveAmmo = 0;
		}
		hud.UpdateAmmoText(clipAmmo,reserveAmmo);
		gunAudio.clip = reloadSound;
		gunAudio.Play();
		anim.SetTrigger("reload");
		// The ammo has already moved, and firing stays blocked until this wait ends.
		yield return reloadDuration;
		isReloading = false;
	}
	IEnumerator ChangeWeaponDuration(){
		yield return changeWeaponDuration;
		
	}
}
