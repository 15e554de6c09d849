using UnityEngine;
using System.Collections;

public class Bom : MonoBehaviour
{
	void Slash()
	{
		// Disabling the collider first stops repeated hits from starting a second fade coroutine.
		GetComponent<Collider2D>().enabled = false;
		StartCoroutine(AnimatedDestroy());
		GetComponent<AudioSource>().Play();
	}

	void TriggerCutCollider()
	{
		//This is so we can use animations on the bom object.  Called by an animation event.
		SendMessage("Slash");
	}

	IEnumerator AnimatedDestroy()
	{
		GetComponent<RandomRotate>().enabled = false;
		transform.rotation = Quaternion.identity;

		for (int i=0; i<10; i++)
		{
			Color color = renderer.material.color;
			// Alpha steps 1.0, 0.9 … 0.1 over ten frames; the loop ends before reaching 0, so the
			// final fade is left to Destroy.
			color.a = (10-i)/10f;
			renderer.material.color = color;
			yield return null;
		}

		for (int i=0; i<20; i++)
		{
			//Delay until start of effect animation
			yield return null;
		}
		
		Object.Destroy(gameObject);		
	}
}
