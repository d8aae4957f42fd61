using UnityEngine;

public class HeadShot : MonoBehaviour {

	public Enemy enemy;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	/// <summary>
	/// Headshots deal three times the incoming damage to the linked Enemy, e.g. 1 becomes 3.
	/// </summary>
	public void ExtraDamage(float damage, Vector3 hitPoint){
		enemy.Damage(damage *3, hitPoint);
	}
}
