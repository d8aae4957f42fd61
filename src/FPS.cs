/*
 * A Rigidbody first-person controller. Each physics step it reads the movement axes and moves the
 * body along its own right and forward directions at a fixed speed. Horizontal mouse input turns
 * the body, and vertical mouse input pitches the assigned camera, with the pitch clamped. When no
 * movement input is held, it zeroes the velocity and puts the body back at lastPos, which other
 * code can set through SetLastPosition. Look sensitivity scales both mouse axes and can be changed
 * at runtime. Start caches the Rigidbody that FixedUpdate uses.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody))]
public class FPS : MonoBehaviour {
	private float speed = 5f;
	private float m_lookSensitivity = 3f;
	private float m_MovX;
	private float m_MovY;
	private bool m_cursorIsLocked = true;
	private Vector3 m_moveHorizontal;
	private Vector3 m_movVertical;
	private Vector3 m_velocity;
	private Rigidbody m_Rigid;
	private float m_yRot; //horizontal rotation
	private float m_xRot; //vertical rotation
	private Vector3 m_rotation;
	private Vector3 m_cameraRotation;
	[Header("The Camera the player looks through")]
	public Camera m_Camera;
	Vector3 lastPos;
	private float viewRange = 60;
	// Use this for initialization
	void Start() {
		m_Rigid = GetComponent<Rigidbody>();
		lastPos = m_Rigid.position;
		// Physics torque can't tip the body over, so only MoveRotation turns it.
		m_Rigid.freezeRotation = true;
	}
	public void SetLastPosition(Vector3 pos){
		lastPos = pos;
	}
	public void AdjustSensitivity(float num){
		m_lookSensitivity = num;
	}
	public float GetLookSensitivity(){
		return m_lookSensitivity;
	}
	public void FixedUpdate () {
		m_MovX = Input.GetAxis("Horizontal");
		m_MovY = Input.GetAxis("Vertical");
		// This is an exact zero test, and GetAxis is smoothed, so after a key is released the move
		// branch keeps running for a few steps.
		if(m_MovX == 0f && m_MovY == 0f){
			gameObject.GetComponent<Rigidbody>().velocity = Vector3.zero;
			// Snapping back to the last recorded position keeps the body from drifting or being
			// pushed while idle.
			m_Rigid.position = lastPos;
		}else{
			m_moveHorizontal = transform.right * m_MovX; 
			m_movVertical = transform.forward * m_MovY;

			// not using local positions here, let's see how using "velocity" works out
			m_velocity = (m_moveHorizontal + m_movVertical).normalized * speed;
			lastPos = m_Rigid.position;
		}

		// The raw axes are used so mouse look is not smoothed.
		m_yRot = Input.GetAxisRaw("Mouse X");
		m_rotation = new Vector3(0f, m_yRot, 0f) * m_lookSensitivity;

		m_xRot = Input.GetAxisRaw("Mouse Y");
		m_cameraRotation = new Vector3(m_xRot, 0f, 0f) * m_lookSensitivity;
		
		if (m_velocity != Vector3.zero) {
			// At the default 0.02 s fixed step and speed 5, this moves the body 0.1 units per
			// step.
			m_Rigid.MovePosition(m_Rigid.position + m_velocity * Time.fixedDeltaTime);
		}

		if (m_rotation != Vector3.zero) {
			m_Rigid.MoveRotation(m_Rigid.rotation * Quaternion.Euler(m_rotation));
		}
		
		if (m_Camera != null) {
			// The rotation is negated so that moving the mouse up tilts the view upward.
			m_Camera.transform.Rotate(-m_cameraRotation);

			// Euler x wraps to 0..360, so looking up reads near 360; 60..70 clamps to 60 and
			// 290..300 to -60 (300), limiting pitch to ±60 for per-step changes under 10 degrees.
			float x = m_Camera.transform.eulerAngles.x;
			if(x > viewRange && x < viewRange + 10){
				x = viewRange;
			}else if(x < 360 - viewRange && x > 350 - viewRange){
				x = -viewRange;
			}
			// Roll is forced to zero after the clamp.
			m_Camera.transform.eulerAngles = new Vector3(x,m_Camera.transform.eulerAngles.y,0.0f);
		}
	}
}
