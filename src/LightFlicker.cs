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
		timer += Time.deltaTime;
		if(Time.time > nextTime){
			nextTime = Time.time + flickerRate;
			_light.intensity = Random.Range(minV,maxV);
		}
		
	}
}
