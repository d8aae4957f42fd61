using UnityEngine;
using UnityEngine.SceneManagement;
public class MagicPortal : MonoBehaviour {
	AudioSource portalFX;
	public string sceneName;
	// Use this for initialization
	void Start () {
		portalFX = GetComponent<AudioSource>();
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	void OnTriggerEnter(Collider other){
		// Playback can be cut short because the scene is replaced immediately.
		if(other.tag == "Player"){
			portalFX.Play();
			SceneManager.LoadScene(sceneName);
		}
		
	}
}
