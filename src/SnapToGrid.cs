using System;
using UnityEngine;
using Boo.Lang.Runtime;
using UnityScript.Lang;

/// <summary>
/// Runs in the editor so placed objects snap to whole units.
/// </summary>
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
		// Only snaps while editing, so moving objects in play are left alone.
		if (!Application.isPlaying)
		{
			// x and y are rounded to the nearest integer and z is left as it is; 2.6 becomes 3.
			int num = Mathf.RoundToInt(transform.position.x);
			Vector3 vector = transform.position;
			int num2;
			Vector3 position;
			float num3;
			vector.x = num3 = num;
			Vector3 position2;
			transform.position = position2 = vector;
			num2 = Mathf.RoundToInt(transform.position.y);
			position = transform.position;
			float num4;
			position.y = num4 = num2;
			Vector3 position3;
			transform.position = position3 = position;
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
