// Stand-in for the engine's UnityEngine.Transform: parent, children and local position, scale and rotation.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();

		public Vector3 localPosition = Vector3.zero;
		public Vector3 localScale = Vector3.one;
		public Quaternion localRotation = Quaternion.identity;

		public Transform parent {
			get { return parentTransform; }
			set {
				if (parentTransform == value) {
					return;
				}
				bool before = gameObject.activeInHierarchy;
				if (!ReferenceEquals(parentTransform, null)) {
					parentTransform.children.Remove(this);
				}
				parentTransform = value;
				if (!ReferenceEquals(value, null)) {
					value.children.Add(this);
				}
				if (before != gameObject.activeInHierarchy) {
					Host.ActiveChanged(gameObject, !before);
				}
			}
		}

		public Transform root {
			get { return parentTransform == null ? this : parentTransform.root; }
		}

		// World position: the parents' local positions added up (no rotation or scale is applied).
		public Vector3 position {
			get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
			set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
		}

		public int childCount {
			get { return children.Count; }
		}

		public Transform GetChild(int index)
		{
			return children[index];
		}

		// Finds a child by name, or by a path such as "Panel/DraggablePanel/Item"; inactive children included.
		public Transform FindChild(string path)
		{
			Transform t = this;
			foreach (string part in path.Split('/')) {
				Transform next = null;
				foreach (Transform child in t.children) {
					if (child.name == part && !child.destroyed) {
						next = child;
						break;
					}
				}
				if (next == null) {
					return null;
				}
				t = next;
			}
			return t;
		}

		public IEnumerator GetEnumerator()
		{
			return new List<Transform>(children).GetEnumerator();
		}
	}
}
