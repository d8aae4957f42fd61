using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Red overlay that flashes fully opaque when the player is hurt and fades out over a second.
/// </summary>
public class BloodyScreen : MonoBehaviour {
	public Image bloodImage;

	public void DoBloodEffects(){
		bloodImage.color = new Color(1, 0, 0, 1);
	}

	// Update is called once per frame
	void Update () {
		Color c = bloodImage.color;
		c.a -= Time.deltaTime;
		if(c.a < 0){
			c.a = 0;
		}
		bloodImage.color = c;
	}
}
