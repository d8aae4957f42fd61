/*
 * A display layer that other scripts call to write health and ammo numbers into UI Text fields and
 * to start the blood screen effect. Its Start and Update methods are empty.
 */
using UnityEngine;
using UnityEngine.UI;

public class HUD : MonoBehaviour {
	public Text currentAmmoTxt;
	public Text totalAmmoTxt;
	public Text currentHealthTxt;
	public Text totalHealthText;
	public BloodyScreen bloodyScreen;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public void StartBloodyScreen(){
		bloodyScreen.DoBloodEffects();
	}

	public void UpdateHealthText(float curHP, float maxHP){
		currentHealthTxt.text = curHP.ToString();
		totalHealthText.text = maxHP.ToString();
	}

	public void UpdateAmmoText(int currentAmmo, int totalAmmo){
		currentAmmoTxt.text = currentAmmo.ToString();
		totalAmmoTxt.text = totalAmmo.ToString();
	}
}
