// Stand-in for the Unity engine's objects and components (UnityEngine): the scene's game objects, their
// transforms and the built-in components that the game's scripts use, with Unity 4's shortcuts.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		public string name;
		internal bool destroyed;

		public static bool operator ==(Object a, Object b) => Dead(a) ? Dead(b) : !Dead(b) && ReferenceEquals(a, b);
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => !Dead(o);
		static bool Dead(Object o) => o is null || o.destroyed;
		internal Object Copy() => (Object)MemberwiseClone();

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			// Only a GameObject can be copied here, and any other Object fails the cast. Unity's
			// Instantiate also clones a component together with its game object.
			var copy = Host.Copy((GameObject)original);
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			return copy;
		}

		public static void Destroy(Object obj, float t = 0) => Host.Destroy(obj, t);
	}

	public class GameObject : Object
	{
		public string tag = "Untagged";
		public bool activeSelf = true;
		public Transform transform;
		internal List<Component> components = new List<Component>();

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform { gameObject = this };
			components.Add(transform);
			Host.scene.Add(this);
		}

		public bool active { get => activeSelf; set => SetActive(value); }
		public void SetActive(bool value) => activeSelf = value;
		internal bool live => !destroyed && activeSelf && (transform.parentTransform == null || transform.parentTransform.gameObject.live);
		internal IEnumerable<GameObject> Tree() => transform.children.SelectMany(t => t.gameObject.Tree()).Prepend(this);

		public T AddComponent<T>() where T : Component, new()
		{
			var c = new T { gameObject = this };
			components.Add(c);
			if (!Host.building && live)
				Host.Wake(c);
			return c;
		}

		public Component GetComponent(Type type) => components.Find(type.IsInstanceOfType);
		public Component GetComponent(string type) => components.Find(c => c.GetType().Name == type);
		public T GetComponent<T>() where T : Component => (T)GetComponent(typeof(T));
		public AudioSource audio => GetComponent<AudioSource>();
		public Rigidbody rigidbody => GetComponent<Rigidbody>();

		public void SendMessage(string methodName, object value = null)
		{
			bool any = false;
			foreach (var c in components.ToList())
				any |= Host.Call(c, methodName, value);
			if (!any)
				Host.Write($"[error] SendMessage {methodName} has no receiver on {name}");
		}

		public static GameObject Find(string name) => Host.Live().FirstOrDefault(g => g.name == name);
		/// <summary>
		/// A tag that is not defined gives null here, unlike Unity, which throws for an undefined
		/// tag.
		/// </summary>
		public static GameObject FindWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();
		public static GameObject FindGameObjectWithTag(string tag) => FindWithTag(tag);
		public static GameObject[] FindGameObjectsWithTag(string tag) => Host.Live().Where(g => g.tag == tag).ToArray();
	}

	public class Component : Object
	{
		public GameObject gameObject;
		internal bool awoken, started;
		public Transform transform => gameObject.transform;
		public string tag => gameObject.tag;
		public AudioSource audio => gameObject.audio;
		public Rigidbody rigidbody => gameObject.rigidbody;
	}

	public class Behaviour : Component { }

	public class MonoBehaviour : Behaviour
	{
		public static void print(object message) => Debug.Log(message);
		public void StartCoroutine(IEnumerator routine) => Host.StartCoroutine(this, routine);
		public void StartCoroutine_Auto(IEnumerator routine) => StartCoroutine(routine);
		public void InvokeRepeating(string methodName, float time, float repeatRate) => Host.InvokeRepeating(this, methodName, time, repeatRate);
	}

	/// <summary>
	/// A child's world position and angles are its parent's plus its own; angles read 0 to 360.
	/// </summary>
	public class Transform : Component
	{
		public Vector3 localPosition;
		Vector3 angles;
		internal Transform parentTransform;
		internal List<Transform> children = new List<Transform>();

		static float Wrap(float a) => (a % 360 + 360) % 360;
		public Vector3 localEulerAngles { get => angles; set => angles = new Vector3(Wrap(value.x), Wrap(value.y), Wrap(value.z)); }

		public Transform parent
		{
			get => parentTransform;
			set
			{
				var p = position;
				var e = eulerAngles;
				parentTransform?.children.Remove(this);
				parentTransform = value;
				value?.children.Add(this);
				position = p;
				eulerAngles = e;
			}
		}

		public Vector3 position
		{
			// World position is the parent's position plus localPosition, ignoring the parent's
			// rotation and scale. Unity turns and scales the local offset by the parent.
			get => parentTransform == null ? localPosition : parentTransform.position + localPosition;
			set => localPosition = parentTransform == null ? value : value - parentTransform.position;
		}

		public Vector3 eulerAngles
		{
			get => parentTransform == null ? angles : new Vector3(Wrap(parentTransform.eulerAngles.x + angles.x), Wrap(parentTransform.eulerAngles.y + angles.y), Wrap(parentTransform.eulerAngles.z + angles.z));
			set => localEulerAngles = parentTransform == null ? value : value - parentTransform.eulerAngles;
		}

		public Quaternion rotation
		{
			get => new Quaternion { eulerAngles = eulerAngles };
			set => eulerAngles = value.eulerAngles;
		}

		public void Rotate(float xAngle, float yAngle, float zAngle) => localEulerAngles += new Vector3(xAngle, yAngle, zAngle);
		public void LookAt(Transform target) => LookAt(target.position);

		public void LookAt(Vector3 worldPosition)
		{
			var d = worldPosition - position;
			eulerAngles = new Vector3((float)(-Math.Atan2(d.y, Math.Sqrt(d.x * d.x + d.z * d.z)) * 180 / Math.PI), (float)(Math.Atan2(d.x, d.z) * 180 / Math.PI), 0);
		}
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity, angularVelocity;
		public float mass = 1;
	}

	/// <summary>
	/// A box of size around its object's position.
	/// </summary>
	public class Collider : Component
	{
		public bool isTrigger;
		public Vector3 size = new Vector3(1, 1, 1);
	}

	public class Collision
	{
		public GameObject gameObject;
	}

	/// <summary>
	/// Keeps its torques and reports the rpm that the host sets; it takes no part in overlaps or rays.
	/// </summary>
	public class WheelCollider : Component
	{
		public float motorTorque, brakeTorque, rpm;
	}

	public enum AvatarIKGoal { LeftFoot, RightFoot, LeftHand, RightHand }

	public struct AnimatorStateInfo
	{
		internal string state;
		public bool IsName(string name) => name == state;
	}

	/// <summary>
	/// Keeps the IK values that it is given; state is the current state, set by the scene.
	/// </summary>
	public class Animator : Behaviour
	{
		public string state;
		public float lookAtWeight;
		public Vector3 lookAtPosition;
		public float[] positionWeight = new float[4], rotationWeight = new float[4];
		public Vector3[] ikPosition = new Vector3[4];
		public Quaternion[] ikRotation = new Quaternion[4];

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo { state = state };
		public void SetLookAtWeight(float weight) => lookAtWeight = weight;
		public void SetLookAtPosition(Vector3 lookAtPosition) => this.lookAtPosition = lookAtPosition;
		public void SetIKPositionWeight(AvatarIKGoal goal, float value) => positionWeight[(int)goal] = value;
		public void SetIKRotationWeight(AvatarIKGoal goal, float value) => rotationWeight[(int)goal] = value;
		public void SetIKPosition(AvatarIKGoal goal, Vector3 goalPosition) => ikPosition[(int)goal] = goalPosition;
		public void SetIKRotation(AvatarIKGoal goal, Quaternion goalRotation) => ikRotation[(int)goal] = goalRotation;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool isPlaying;

		public void Play()
		{
			// Plays no audio, unlike Unity: it only sets isPlaying and logs the clip name.
			// isPlaying stays true until Stop, however long the clip.
			isPlaying = true;
			Host.Write($"[sound] {gameObject.name} plays {clip?.name}");
		}

		public void Stop() => isPlaying = false;
	}

	public class AudioClip : Object { }

	public class Texture : Object
	{
		public int width, height;
	}

	public class GUIStyle
	{
		public string name;
	}

	public class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds(float seconds) => this.seconds = seconds;
	}

	public class AddComponentMenuAttribute : Attribute
	{
		public AddComponentMenuAttribute(string menuName) { }
	}
}
