/*
 * Wakes this object's Rigidbody in any frame it is found sleeping, so it keeps reacting to
 * physics; the object must have a Rigidbody.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;
using UnityScript.Lang;

[Serializable]
public class WakeUp : MonoBehaviour
{
	public virtual void Awake()
	{
	}

	public virtual void Start()
	{
	}

	public virtual void Update()
	{
		if (((Rigidbody)GetComponent(typeof(Rigidbody))).IsSleeping())
		{
			((Rigidbody)GetComponent(typeof(Rigidbody))).WakeUp();
		}
	}

	public virtual void OnTriggerEnter2D(Collider2D other)
	{
	}

	public virtual void OnCollisionEnter2D(Collision2D coll)
	{
	}

	public virtual void Main()
	{
	}
}
