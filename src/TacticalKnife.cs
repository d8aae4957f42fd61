/*
 * A melee weapon. It sets the camera zoom the same way the gun does. On Fire1 or a positive Attack
 * axis, it spawns a knifeAttack object in front of the player, plays the grunt sound and fire
 * animation, and blocks further attacks for one second. While the knife is active, the HUD ammo
 * readout shows 1/1.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TacticalKnife : MonoBehaviour {
	WaitForSeconds attackTime = new WaitForSeconds(1);
	Animator anim;
	public AudioClip grunt;
	public AudioClip knifeFX;
	private float weaponRange = 7;
	
	public float hitForce = 100f;
	private float gunDamage = 1;
	private bool canAttack = true;
	public Transform attackPosition;
	private AudioSource _audio;
	private Camera fpsCam;
	public Camera weaponCam;//for zoom toggle
	public HUD hud;
	public GameObject knifeAttack;
	// Use this for initialization
	void Start () {
		fpsCam = Camera.main;
		anim = GetComponent<Animator>();
		_audio = GetComponent<AudioSource>();
	}
	void OnEnable(){
		// Coroutines stop when the GameObject is deactivated, so canAttack is reset here to keep
		// the knife from staying locked after a switch.
		canAttack = true;
		hud.UpdateAmmoText(1,1);
	}
	// Update is called once per frame
	void Update () {
		if (Input.GetAxis ("Zoom") > 0) {
			fpsCam.fieldOfView = 25;
			weaponCam.fieldOfView = 25;
		} else {
			fpsCam.fieldOfView = 35;
			weaponCam.fieldOfView = 35;
		}
		if(canAttack){
			if(Input.GetButtonDown("Fire1") || Input.GetAxis("Attack") > 0){
				StartCoroutine(KnifeAttack());
				// canAttack is cleared in the same frame, so a held Attack axis can't spawn a
				// second attack before the coroutine re-enables it.
				canAttack = false;
				
				
				print("knife attack");
				
				//generate a knife attack in front of player
				GameObject attacker = Instantiate(knifeAttack);
				// The spawn point is measured from the parent, two units along the holder's
				// forward direction.
				attacker.transform.position = transform.parent.position +transform.parent.forward*2;
				// Parenting to the knife makes the spawned object follow the player's movement.
				attacker.transform.parent = transform;
			}
		}
	}
	
	IEnumerator KnifeAttack(){
		//anim
		anim.SetTrigger("fire");
		_audio.clip = grunt;
		_audio.Play();
		yield return attackTime;
		
		canAttack = true;
	}
}
