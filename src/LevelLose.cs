/*
 * Passes a reset request to Controller.Fail, which flags the loss and reloads the current level
 * without the block intro; controller must be assigned.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;
using UnityScript.Lang;

[Serializable]
public class LevelLose : MonoBehaviour
{
	public GameObject controller;

	public virtual void Awake()
	{
	}

	public virtual void Start()
	{
	}

	public virtual void Update()
	{
		if (Input.GetMouseButtonDown(0))
		{
		}
	}

	public virtual void OnTriggerEnter2D(Collider2D other)
	{
	}

	public virtual void OnCollisionEnter2D(Collision2D coll)
	{
	}

	public virtual void Reset()
	{
		((Controller)controller.GetComponent(typeof(Controller))).Fail();
	}

	public virtual void Main()
	{
	}
}
