/*
 * An integer printed as name=Num in the host's view listing.
 */
using UnityEngine;

public class NumLabel : MonoBehaviour
{
	public int Num;
}
