// Stand-in for the Unity engine: vectors, rotations, the transform hierarchy, rigidbodies, sphere
// colliders, raycasts and cameras, only as far as the game's scripts and the example call them.
using System;

namespace UnityEngine {
#pragma warning disable 660, 661 // == compares within 1e-5, as Unity's does; Equals stays exact
	public struct Vector3 {
		public float x, y, z;

		public Vector3(float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public float magnitude { get { return (float)Math.Sqrt(Dot(this, this)); } }
		public Vector3 normalized { get { float m = magnitude; return m > 1e-5f ? this * (1 / m) : zero; } }

		public static float Dot(Vector3 a, Vector3 b) {
			return a.x * b.x + a.y * b.y + a.z * b.z;
		}

		public static Vector3 operator +(Vector3 a, Vector3 b) {
			return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		}

		public static Vector3 operator -(Vector3 a, Vector3 b) {
			return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		}

		public static Vector3 operator -(Vector3 a) {
			return a * -1;
		}

		public static Vector3 operator *(Vector3 a, float d) {
			return new Vector3(a.x * d, a.y * d, a.z * d);
		}

		public static bool operator ==(Vector3 a, Vector3 b) {
			return (a - b).magnitude < 1e-5f;
		}

		public static bool operator !=(Vector3 a, Vector3 b) {
			return !(a == b);
		}

		public override string ToString() {
			return "(" + x.ToString("0.##") + ", " + y.ToString("0.##") + ", " + z.ToString("0.##") + ")";
		}
	}

	// Stores Euler angles and adds them on `*`: exact for this game's rotations, yaw on bodies and
	// pitch on cameras, not for rotations in general.
	public struct Quaternion {
		internal Vector3 euler;

		public static Quaternion Euler(Vector3 euler) {
			return new Quaternion { euler = euler };
		}

		public static Quaternion operator *(Quaternion a, Quaternion b) {
			return Euler(a.euler + b.euler);
		}

		// Turns v by pitch, then yaw (sign 1), or undoes that (sign -1).
		internal Vector3 Turn(Vector3 v, float sign) {
			float pitch = euler.x * sign * (float)Math.PI / 180, yaw = euler.y * sign * (float)Math.PI / 180;
			if (sign < 0) v = Yaw(v, yaw);
			v = new Vector3(v.x, v.y * (float)Math.Cos(pitch) - v.z * (float)Math.Sin(pitch), v.y * (float)Math.Sin(pitch) + v.z * (float)Math.Cos(pitch));
			return sign > 0 ? Yaw(v, yaw) : v;
		}

		static Vector3 Yaw(Vector3 v, float yaw) {
			return new Vector3(v.x * (float)Math.Cos(yaw) + v.z * (float)Math.Sin(yaw), v.y, v.z * (float)Math.Cos(yaw) - v.x * (float)Math.Sin(yaw));
		}
	}

	public struct Color {
		public float r, g, b, a;

		public Color(float r, float g, float b, float a) {
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public static Color red { get { return new Color(1, 0, 0, 1); } }
	}

	public class Transform : Component {
		public Vector3 localPosition;
		public Quaternion localRotation;
		internal System.Collections.Generic.List<Transform> children = new System.Collections.Generic.List<Transform>();
		Transform parentTransform;

		public Transform parent {
			get { return parentTransform; }
			set { SetParent(value, true); }
		}

		public Vector3 position {
			get { return parentTransform ? parentTransform.position + parentTransform.rotation.Turn(localPosition, 1) : localPosition; }
			set { localPosition = parentTransform ? parentTransform.rotation.Turn(value - parentTransform.position, -1) : value; }
		}

		public Quaternion rotation {
			get { return parentTransform ? parentTransform.rotation * localRotation : localRotation; }
			set { localRotation = parentTransform ? Quaternion.Euler(value.euler - parentTransform.rotation.euler) : value; }
		}

		// Read as 0..360, as Unity does.
		public Vector3 eulerAngles {
			get { Vector3 e = rotation.euler; return new Vector3(Wrap(e.x), Wrap(e.y), Wrap(e.z)); }
			set { rotation = Quaternion.Euler(value); }
		}

		public Vector3 forward { get { return rotation.Turn(new Vector3(0, 0, 1), 1); } }
		public Vector3 right { get { return rotation.Turn(new Vector3(1, 0, 0), 1); } }
		public Vector3 up { get { return rotation.Turn(new Vector3(0, 1, 0), 1); } }

		public void SetParent(Transform p, bool worldPositionStays) {
			Vector3 pos = position;
			Quaternion rot = rotation;
			if (parentTransform) parentTransform.children.Remove(this);
			parentTransform = p;
			if (p) p.children.Add(this);
			if (worldPositionStays) {
				position = pos;
				rotation = rot;
			}
		}

		public void Rotate(Vector3 eulers) {
			localRotation = localRotation * Quaternion.Euler(eulers);
		}

		static float Wrap(float angle) {
			angle %= 360;
			return angle < 0 ? angle + 360 : angle;
		}
	}

	// No gravity; velocity is kept but moves nothing.
	public class Rigidbody : Component {
		public Vector3 velocity;
		public bool freezeRotation;
		public Vector3 position { get { return transform.position; } set { transform.position = value; } }
		public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }

		public void MovePosition(Vector3 position) {
			this.position = position;
		}

		public void MoveRotation(Quaternion rotation) {
			this.rotation = rotation;
		}

		/// <summary>
		/// Mass is ignored, as if every body had mass 1, whereas Unity divides the force by the
		/// body's mass.
		/// </summary>
		public void AddForce(Vector3 force) {
			velocity += force * Time.fixedDeltaTime;
		}
	}

	// A sphere of radius around its transform.
	public class Collider : Component {
		public float radius = 0.5f;
		public bool isTrigger;
	}

	public struct RaycastHit {
		public Collider collider;
		public Vector3 point, normal;
		public Rigidbody rigidbody;
	}

	public static class Physics {
		// The nearest collider on an active object within maxDistance, leaving out colliders that
		// hold the origin and layers outside the mask.
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask = -1) {
			hitInfo = new RaycastHit();
			direction = direction.normalized;
			foreach (Collider c in Engine.All<Collider>()) {
				Vector3 to = c.transform.position - origin;
				float along = Vector3.Dot(to, direction), r2 = c.radius * c.radius, d2 = Vector3.Dot(to, to) - along * along;
				if (!c.gameObject.activeInHierarchy || (layerMask & 1 << c.gameObject.layer) == 0 || Vector3.Dot(to, to) <= r2 || along < 0 || d2 > r2) continue;
				float distance = along - (float)Math.Sqrt(r2 - d2);
				if (distance > maxDistance) continue;
				maxDistance = distance;
				hitInfo.collider = c;
				hitInfo.point = origin + direction * distance;
				hitInfo.normal = (hitInfo.point - c.transform.position).normalized;
				Transform holder = c.transform;
				while (holder && !holder.GetComponent<Rigidbody>()) holder = holder.parent;
				hitInfo.rigidbody = holder ? holder.GetComponent<Rigidbody>() : null;
			}
			return hitInfo.collider;
		}
	}

	public class Camera : Behaviour {
		public float fieldOfView = 60;

		// The first active camera tagged MainCamera.
		public static Camera main {
			get {
				foreach (Camera c in Engine.All<Camera>()) {
					if (c.isActiveAndEnabled && c.tag == "MainCamera") return c;
				}
				return null;
			}
		}

		public Vector3 ViewportToWorldPoint(Vector3 position) {
			// The aspect is fixed at 16:9 here, whereas Unity uses the camera's own aspect.
			float h = (float)Math.Tan(fieldOfView * Math.PI / 360), w = h * 16 / 9;
			return transform.position + (transform.forward + transform.right * ((2 * position.x - 1) * w) + transform.up * ((2 * position.y - 1) * h)) * position.z;
		}
	}
}
