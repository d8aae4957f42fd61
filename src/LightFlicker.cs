using UnityEngine;

public class LightFlicker : MonoBehaviour {

	public float minV =0.98f;
	public float maxV = 1.1f;
	public Light _light;
	public float flickerRate;
	float timer = 0;
	float nextTime;
	// Use this for initialization
	void Start () {
		nextTime = Time.time;
	}
	
	// Update is called once per frame
	void Update () {
		// timer counts elapsed time since Start while nextTime is absolute game time, so intervals
		// drift from flickerRate if the component starts late.
		timer += Time.deltaTime;
		if(timer > nextTime){
			nextTime = Time.time + flickerRate;
			_light.intensity = Random.Range(minV,maxV);
		}
		
	}
}
