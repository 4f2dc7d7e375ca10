/*
 * Sets up one level scene once it loads. It hands the ball target to Controller, then, unless the
 * last attempt was lost, lifts the blocks under blockParent and drops them back into place. After
 * that it spawns the cup and balls, lets the blocks fall under physics, raises the camera to the
 * cup and hands tracking to Cam. The restart button stays hidden until this whole sequence
 * finishes.
 */
using System;
using System.Collections;
using UnityEngine;
using Boo.Lang.Runtime;
using UnityScript.Lang;

[Serializable]
public class Level : MonoBehaviour
{
	public GameObject cup;

	public GameObject balls;

	public GameObject cupPlacement;

	public GameObject blockParent;

	public int target;

	public GameObject controller;

	public GameObject restartButton;

	public virtual void Awake()
	{
		controller = GameObject.FindGameObjectWithTag("Controller");
		((Controller)controller.GetComponent(typeof(Controller))).targetBalls = target;
		// GameObject.Find only finds active objects, so the Reset button must be active at this
		// point; Start hides it afterwards.
		restartButton = GameObject.Find("Reset");
	}

	public virtual void Start()
	{
		restartButton.active = false;
		StartCoroutine(PrepareLevel());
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

	public virtual System.Collections.IEnumerator PrepareLevel()
	{
		UnityEngine.UI.Text targetUI = (UnityEngine.UI.Text)GameObject.FindGameObjectWithTag("TargetUI").GetComponent(typeof(UnityEngine.UI.Text));
		targetUI.text = target.ToString();
		// After a loss the intro is skipped and setup goes straight to placing the cup.
		if (!((Controller)controller.GetComponent(typeof(Controller))).iLost)
		{
			// Every direct child of blockParent needs a Rigidbody. Each is made kinematic so
			// physics does not move it while it is shifted up 20 units.
			IEnumerator blocksToRaise = UnityRuntimeServices.GetEnumerator(blockParent.transform);
			while (blocksToRaise.MoveNext())
			{
				object obj = blocksToRaise.Current;
				if (!(obj is Transform))
					obj = RuntimeServices.Coerce(obj, typeof(Transform));
				Transform block = (Transform)obj;
				((Rigidbody)block.GetComponent(typeof(Rigidbody))).isKinematic = true;
				UnityRuntimeServices.Update(blocksToRaise, block);
				Vector3 position = block.position;
				position.y = block.position.y + 20;
				block.position = position;
				UnityRuntimeServices.Update(blocksToRaise, block);
			}
			IEnumerator blocksToDrop = UnityRuntimeServices.GetEnumerator(blockParent.transform);
			while (blocksToDrop.MoveNext())
			{
				object obj = blocksToDrop.Current;
				if (!(obj is Transform))
					obj = RuntimeServices.Coerce(obj, typeof(Transform));
				Transform block = (Transform)obj;
				if (block.gameObject.active)
				{
					// Each active block tweens back down over 0.75 s, and a new one starts every
					// 0.05 s. With 10 blocks the last starts at 0.45 s, and the 0.75 s wait after
					// the loop lets it land.
					iTween.MoveTo(block.gameObject, iTween.Hash("y", block.position.y - 20, "time", 0.750f, "easetype", iTween.EaseType.easeInOutSine));
					UnityRuntimeServices.Update(blocksToDrop, block);
					yield return new WaitForSeconds(0.050f);
				}
			}
			yield return new WaitForSeconds(0.750f);
		}
		GameObject newCup = (GameObject)Instantiate(cup);
		GameObject newBalls = (GameObject)Instantiate(balls);
		newCup.transform.position = cupPlacement.transform.position;
		newBalls.transform.position = cupPlacement.transform.position;
		// Every child needs a Block component here, inactive ones included. Blocks with stationary
		// unset become dynamic, and stationary ones stay kinematic.
		IEnumerator blocksToRelease = UnityRuntimeServices.GetEnumerator(blockParent.transform);
		while (blocksToRelease.MoveNext())
		{
			object obj = blocksToRelease.Current;
			if (!(obj is Transform))
				obj = RuntimeServices.Coerce(obj, typeof(Transform));
			Transform block = (Transform)obj;
			if (!((Block)block.GetComponent(typeof(Block))).stationary)
			{
				((Rigidbody)block.GetComponent(typeof(Rigidbody))).isKinematic = false;
				UnityRuntimeServices.Update(blocksToRelease, block);
			}
		}
		// The camera is only ever raised: with the cup at y 4 it tweens to 4.5 over 1.5 s, and if
		// it is already higher, tracking starts at once.
		if (!(Camera.main.transform.position.y >= newCup.transform.position.y + 0.500f))
		{
			iTween.MoveTo(Camera.main.gameObject, iTween.Hash("y", newCup.transform.position.y + 0.500f, "time", 1.5f, "easetype", iTween.EaseType.easeInOutSine));
			yield return new WaitForSeconds(1.5f);
		}
		((Cam)Camera.main.gameObject.GetComponent(typeof(Cam))).Track(newCup);
		restartButton.active = true;
	}

	public virtual void Main()
	{
	}
}
