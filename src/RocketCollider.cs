/*
 * Holds a reference to a building and has no behaviour of its own.
 */
using UnityEngine;

public class RocketCollider : MonoBehaviour {
	public Building building;

}
