/*
 * Tracks the player's hit points. Each hit plays a sound, lowers HP, refreshes the HUD and starts
 * the blood effect. When HP reaches zero or below, the player is marked dead and MainMenu.GameOver
 * is called, and later damage is ignored. AddHealth caps HP at maxHP.
 */
using UnityEngine;

public class Health : MonoBehaviour {
	//player health
	public float curHP;
	public float maxHP;
	public HUD hud;
	public AudioClip grunt;
	public AudioSource healthAudio;
	public MainMenu mainMenu;
	private bool dead;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public void AddHealth(float amount){
		curHP += amount;
		if(curHP > maxHP){
			curHP = maxHP;
		}
		hud.UpdateHealthText(curHP,maxHP);
	}
	public void TakeDamage(float dmg){
		if(!dead){
			healthAudio.Play();
			curHP -=dmg;
			if(curHP <= 0){
				Death();
			}
			hud.UpdateHealthText(curHP,maxHP);
			hud.StartBloodyScreen();
	
		}
	}

	void Death(){
		dead = true;
		mainMenu.GameOver();
	}
}
