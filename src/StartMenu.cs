/*
 * Handlers for the title screen. Start frees the cursor for UI clicks, StartGame plays a sound and
 * loads the "Forest" scene, QuitGame exits the application, and the credit methods show or hide
 * the credits panel.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class StartMenu : MonoBehaviour {
	public AudioSource _audio;
	public GameObject creditsPanel;
	// Use this for initialization
	void Start () {
		Cursor.visible = true;
		Cursor.lockState = CursorLockMode.None;
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public void StartGame(){
		_audio.Play();
		SceneManager.LoadScene("Forest");
	}
	public void QuitGame(){
		Application.Quit();
	}

	public void ShowCredit(){
		creditsPanel.SetActive(true);
	}
	public void HideCredit(){
		creditsPanel.SetActive(false);
	}
}
