using UnityEngine;

/// <summary>
/// A target that loses health to hits; at zero or less it is taken out of play.
/// </summary>
public class Enemy : MonoBehaviour {
	public float health = 3;

	public void Damage(float damage, Vector3 hitPoint){
		health -= damage;
		if(health <= 0){
			gameObject.SetActive(false);
		}
	}
}
