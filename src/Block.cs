/*
 * A block that can be clicked away. The first mouse click turns off its 3D colliders, shrinks it
 * to nothing over 0.1 s with iTween, spawns the vfx prefab where it stood and destroys it. Every
 * frame it also wakes its Rigidbody if it is sleeping, so the block keeps responding to physics.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;
using UnityScript.Lang;

[Serializable]
public class Block : MonoBehaviour
{
	public bool alive;

	public GameObject vfx;

	public bool stationary;

	public virtual void Awake()
	{
	}

	public virtual void Start()
	{
	}

	public Block()
	{
		alive = true;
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

	public virtual void OnMouseDown()
	{
		// alive stops a second click from starting another KillMe.
		if (alive)
		{
			alive = false;
			StartCoroutine(KillMe());
		}
	}

	public virtual System.Collections.IEnumerator KillMe()
	{
		int i = 0;
		var components = GetComponents(typeof(Collider));
		int count = components.Length;
		// Colliders are turned off first so nothing bumps into the shrinking block.
		while (i < count)
		{
			((Collider)components[i]).enabled = false;
			i++;
		}
		iTween.ScaleTo(gameObject, iTween.Hash("scale", new Vector3(0, 0, 0), "time", 0.100f, "easetype", iTween.EaseType.easeInOutSine));
		yield return new WaitForSeconds(0.100f);
		// The effect takes the block's x and a y 0.5 above it, and keeps the prefab's own z.
		GameObject newVFX = (GameObject)Instantiate(vfx);
		Vector3 vfxPosition = newVFX.transform.position;
		vfxPosition.x = transform.position.x;
		newVFX.transform.position = vfxPosition;
		vfxPosition = newVFX.transform.position;
		vfxPosition.y = transform.position.y + 0.5f;
		newVFX.transform.position = vfxPosition;
		Destroy(gameObject);
	}

	public virtual void Main()
	{
	}
}
