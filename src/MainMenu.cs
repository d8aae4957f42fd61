/*
 * Manages pause and game-over state for a level. Start locks and hides the cursor, resumes time
 * and enables the player and pistol. Cancel toggles a pause menu that freezes time, disables
 * control and frees the cursor, and TurnOffMenu reverses it. GameOver freezes time for good, and
 * from then on Update keeps the game-over panel shown. Sliders set the volume and look
 * sensitivity.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
public class MainMenu : MonoBehaviour {
	public GameObject mainMenuObject;
	public GameObject gameOverPanel;
	bool inMenu = false;
	public FPS fpsController;
	public M1911Gun pistol;
	bool gameOver = false;
	
	// Use this for initialization
	void Start () {
		AudioListener.volume = 0.5f;
		mainMenuObject.SetActive(false);
		Cursor.visible = false;
		Cursor.lockState = CursorLockMode.Locked;
		fpsController.enabled = true;
		gameOverPanel.SetActive(false);
		EnableFPS();
		gameOver = false;
		Time.timeScale = 1;
		inMenu = false;
	}
	public void GameOver(){
		gameOver = true;
		Time.timeScale = 0;
		fpsController.enabled = false;
	
		Cursor.visible = true;
		Cursor.lockState = CursorLockMode.None;
	}
	void Update () {

		if(!gameOver){
			if(Input.GetButtonDown("Cancel")){
			inMenu=!inMenu;
			print("pressed esc");
			if(inMenu){
				fpsController.enabled = false;
				
				if(pistol){
					pistol.enabled = false;
				}
				mainMenuObject.SetActive(true);
				// At timeScale 0, Time.time stops advancing and FixedUpdate stops running, which
				// freezes the controller and gun.
				Time.timeScale = 0;
				Cursor.visible = true;
				Cursor.lockState = CursorLockMode.None;
			}else{
				TurnOffMenu();
			}
			}
		}else{
			mainMenuObject.SetActive(false);
			gameOverPanel.SetActive(true);
		}
		
	}
	void EnableFPS(){
		fpsController.enabled = true;
		if(pistol){
			pistol.enabled = true;
		}
	}
	public void TurnOffMenu(){
		// Invoke counts scaled time, so this call fires only because timeScale is set back to 1
		// below.
		Invoke("EnableFPS",0.1f);
		mainMenuObject.SetActive(false);
		Time.timeScale = 1;
		Cursor.visible = false;
		Cursor.lockState = CursorLockMode.Locked;

	}
	public void QuitGame(){
		// Quitting returns to the "Title" scene.
		SceneManager.LoadScene("Title");
	}
	public void AdjustVolume(Slider slider){
		AudioListener.volume = slider.value;
	}
	public void AdjustLookSensitivity(Slider slider){
		fpsController.AdjustSensitivity(slider.value);
	}
}
