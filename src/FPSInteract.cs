/*
 * When Fire1 is pressed, casts a ray up to 3 units along the main camera's forward direction. If
 * the hit object has a Dialogue component, it enables that component and starts the dialogue,
 * passing this object's FPS controller.
 */
using UnityEngine;

public class FPSInteract : MonoBehaviour {
	private Camera fpsCam;
	// Use this for initialization
	void Start () {
		fpsCam = Camera.main;
	}
	
	// Update is called once per frame
	void Update () {
		if(Input.GetButtonDown("Fire1")){
			RaycastHit hit;
			// The ray starts at viewport point (0,0,0) with zero depth.
			if(Physics.Raycast(fpsCam.ViewportToWorldPoint(new Vector3(0,0,0)),fpsCam.transform.forward, out hit, 3) && hit.collider.gameObject.GetComponent<Dialogue>()){
				hit.collider.gameObject.GetComponent<Dialogue>().enabled = true;
				hit.collider.gameObject.GetComponent<Dialogue>().StartDialogue(gameObject.GetComponent<FPS>());
			}
		}
	}
}
