/*
 * Maps IsVisible to the object's own active flag, whatever state its parents are in.
 */
using UnityEngine;

public class Visible : MonoBehaviour
{
	public bool IsVisible
	{
		get { return gameObject.activeSelf; }
		set { gameObject.SetActive(value); }
	}
}
