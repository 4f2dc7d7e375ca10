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

	/// <summary>
	/// Runs when the level scene loads and gives the controller this level's target before any ball
	/// is counted.
	/// </summary>
	public virtual void Awake()
	{
		controller = GameObject.FindGameObjectWithTag("Controller");
		((Controller)controller.GetComponent(typeof(Controller))).targetBalls = target;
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
		bool flag = true;
		UnityEngine.UI.Text targetUI = (UnityEngine.UI.Text)GameObject.FindGameObjectWithTag("TargetUI").GetComponent(typeof(UnityEngine.UI.Text));
		targetUI.text = target.ToString();
		// After a loss the blocks stay where they are; otherwise every block is raised 20 units
		// and then dropped back in turn.
		if (!((Controller)controller.GetComponent(typeof(Controller))).iLost)
		{
			IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(blockParent.transform);
			while (enumerator.MoveNext())
			{
				object obj = enumerator.Current;
				if (!(obj is Transform))
					obj = RuntimeServices.Coerce(obj, typeof(Transform));
				Transform transform = (Transform)obj;
				((Rigidbody)transform.GetComponent(typeof(Rigidbody))).isKinematic = true;
				UnityRuntimeServices.Update(enumerator, transform);
				float y;
				float num = y = transform.transform.position.y + 20;
				Vector3 vector = transform.position;
				float z;
				vector.y = z = num;
				Vector3 position;
				transform.transform.position = position = vector;
				UnityRuntimeServices.Update(enumerator, transform);
			}
			IEnumerator enumerator2 = UnityRuntimeServices.GetEnumerator(blockParent.transform);
			while (enumerator2.MoveNext())
			{
				object obj2 = enumerator2.Current;
				if (!(obj2 is Transform))
					obj2 = RuntimeServices.Coerce(obj2, typeof(Transform));
				Transform transform2 = (Transform)obj2;
				if (transform2.gameObject.active == flag)
				{
					// Each active block falls back 20 units over 0.75 s, starting 0.05 s after the
					// block before it; the wait after the loop lets the last one land.
					iTween.MoveTo(transform2.gameObject, iTween.Hash("y", (object)(transform2.transform.position.y - 20), "time", (object)0.750f, "easetype", (object)iTween.EaseType.easeInOutSine));
					UnityRuntimeServices.Update(enumerator2, transform2);
					yield return new WaitForSeconds((float)0.050);
				}
			}
			yield return new WaitForSeconds((float)0.750);
		}
		GameObject newCup = (GameObject)Instantiate(cup);
		GameObject newBalls = (GameObject)Instantiate(balls);
		newCup.transform.position = cupPlacement.transform.position;
		newBalls.transform.position = cupPlacement.transform.position;
		IEnumerator enumerator3 = UnityRuntimeServices.GetEnumerator(blockParent.transform);
		while (enumerator3.MoveNext())
		{
			object obj3 = enumerator3.Current;
			if (!(obj3 is Transform))
				obj3 = RuntimeServices.Coerce(obj3, typeof(Transform));
			Transform transform3 = (Transform)obj3;
			// Physics is switched back on only for blocks that are not stationary; stationary ones
			// stay kinematic.
			if (!((Block)transform3.GetComponent(typeof(Block))).stationary)
			{
				((Rigidbody)transform3.GetComponent(typeof(Rigidbody))).isKinematic = false;
				UnityRuntimeServices.Update(enumerator3, transform3);
			}
		}
		// If the camera sits below the new cup, it pans up over 1.5 s before tracking starts.
		if (!(Camera.main.transform.position.y >= newCup.transform.position.y + 0.500f))
		{
			iTween.MoveTo(Camera.main.gameObject, iTween.Hash("y", (object)(newCup.transform.position.y + 0.500f), "time", (object)1.5f, "easetype", (object)iTween.EaseType.easeInOutSine));
			yield return new WaitForSeconds((float)1.5);
		}
		((Cam)Camera.main.gameObject.GetComponent(typeof(Cam))).Track(newCup);
		// Restart is hidden during the whole intro and shown only once the cup is tracked.
		restartButton.active = true;
	}

	public virtual void Main()
	{
	}
}
