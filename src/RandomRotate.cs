/*
 * Spins its object about z at a speed drawn once in Start, between -MaxSpeed and MaxSpeed degrees
 * a second.
 */
using UnityEngine;

public class RandomRotate : MonoBehaviour
{
	[SerializeField]
	private float MaxSpeed = 180;
	private float speed;

	void Start()
	{
		speed = Random.Range(-MaxSpeed, MaxSpeed);
	}

	void Update()
	{
		transform.rotation = transform.rotation * Quaternion.Euler(0, 0, speed * Time.deltaTime);
	}
}
