/*
 * While the editor is not playing, rounds the object's x and y to whole units on every update so
 * pieces line up; z is left alone.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;
using UnityScript.Lang;

[Serializable]
[ExecuteInEditMode]
public class SnapToGrid : MonoBehaviour
{
	public virtual void Awake()
	{
	}

	public virtual void Start()
	{
	}

	public virtual void Update()
	{
		if (!Application.isPlaying)
		{
			Vector3 position = transform.position;
			// Mathf.RoundToInt sends halves to the even integer: 2.6 becomes 3, 2.5 becomes 2, and
			// -1.4 becomes -1.
			position.x = Mathf.RoundToInt(transform.position.x);
			transform.position = position;
			position = transform.position;
			position.y = Mathf.RoundToInt(transform.position.y);
			transform.position = position;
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
