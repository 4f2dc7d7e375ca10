/*
 * Moves the camera vertically to follow a cup once Track hands it one; Level calls Track at the
 * end of its setup.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;
using UnityScript.Lang;

[Serializable]
public class Cam : MonoBehaviour
{
	public bool tracking;

	public GameObject cup;

	public float lerpInfluence;

	public virtual void Awake()
	{
	}

	public virtual void Start()
	{
	}

	public virtual void FixedUpdate()
	{
		if (tracking)
		{
			// The target is 0.5 above the cup but never below 1.5: a cup at y 0.4 gives 1.5, a cup
			// at 3 gives 3.5. Each step closes lerpInfluence times the step time of the remaining
			// gap.
			float y = cup.transform.position.y + 0.500f;
			if (!(y >= 1.5f))
				y = 1.5f;
			transform.position = Vector3.Lerp(transform.position, new Vector3(transform.position.x, y, transform.position.z), lerpInfluence * Time.deltaTime);
		}
	}

	public virtual void OnTriggerEnter2D(Collider2D other)
	{
	}

	public virtual void OnCollisionEnter2D(Collision2D coll)
	{
	}

	public virtual void Track(GameObject newcup)
	{
		tracking = true;
		cup = newcup;
	}

	public virtual void Main()
	{
	}
}
