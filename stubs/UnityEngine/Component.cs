// Stand-in for the Unity engine (UnityEngine): Component (a part of a GameObject) and Behaviour (enabled).
namespace UnityEngine
{
	public class Component : Object
	{
		GameObject owner;
		internal bool awoken;          // Awake ran (MonoBehaviour) / woke in the scene

		internal virtual void Attach(GameObject go) { owner = go; }

		public GameObject gameObject => owner;
		public Transform transform => owner?.transform;
		public override string name
		{
			get { return owner?.name; }
			set { if (owner != null) owner.name = value; }
		}

		public T GetComponent<T>() => owner.GetComponent<T>();
		public T[] GetComponents<T>() => owner.GetComponents<T>();
		public T[] GetComponentsInChildren<T>() => owner.GetComponentsInChildren<T>();
		public T[] GetComponentsInChildren<T>(bool includeInactive) => owner.GetComponentsInChildren<T>(includeInactive);
		public bool CompareTag(string tag) => owner.tag == tag;
	}

	public class Behaviour : Component
	{
		internal bool enabledFlag = true;
		internal bool enableNotified;   // OnEnable ran without a matching OnDisable

		public bool enabled
		{
			get { return enabledFlag; }
			set
			{
				if (enabledFlag == value) return;
				enabledFlag = value;
				Engine.EnabledChanged(this);
			}
		}
	}
}
