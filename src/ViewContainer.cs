using UnityEngine;
using System.Collections.Generic;

namespace OniView
{
	/// <summary>
	/// A view with the views added under it, newest last.
	/// </summary>
	public class ViewContainer : MonoBehaviour
	{
		public List<ViewContainer> children { get; } = new List<ViewContainer>();

		public T AddChild<T>(T prefab) where T : ViewContainer
		{
			T child = Instantiate(prefab);
			child.transform.parent = transform;
			children.Add(child);
			return child;
		}

		public void Remove()
		{
			transform.parent.GetComponent<ViewContainer>().children.Remove(this);
			Destroy(gameObject);
		}

		public virtual void OnBackButtonPress()
		{
		}
	}
}
