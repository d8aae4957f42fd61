using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A character's lines, shown in turn while the player stands still; FPSInteract enables it.
/// </summary>
public class Dialogue : MonoBehaviour {
	public string[] lines;
	public Text dialogueText;
	public float lineTime = 2;
	FPS player;
	int line;
	float timer;

	public void StartDialogue(FPS player){
		this.player = player;
		player.enabled = false;
		line = 0;
		timer = 0;
		dialogueText.text = lines[0];
	}

	// Update is called once per frame
	void Update () {
		timer += Time.deltaTime;
		if(timer >= lineTime){
			timer = 0;
			line++;
			if(line < lines.Length){
				dialogueText.text = lines[line];
			}else{
				dialogueText.text = "";
				player.enabled = true;
				enabled = false;
			}
		}
	}
}
