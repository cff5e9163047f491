/*
 * Plain data record for one particle: object, lifetimes, hold time, motion vectors, type.
 */
using UnityEngine;

public class Particle
{

	public GameObject gameObject;

	public float lifeTime;
	public float invLifeTime;

	public float holdTime;

	public Vector3 pos;
	public Vector3 accelleration;

	public Vector3 velocity;
	public Vector3 angularSpeed;

	public int type;
}
