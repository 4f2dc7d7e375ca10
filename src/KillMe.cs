/*
 * Destroys its own GameObject once waitTime seconds have passed since Start, through the single
 * coroutine started there.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;
using UnityScript.Lang;

[Serializable]
public class KillMe : MonoBehaviour
{
	public float waitTime;

	public virtual void Start()
	{
		StartCoroutine(TimeToDie());
	}

	public virtual void Update()
	{
	}

	public virtual System.Collections.IEnumerator TimeToDie()
	{
		yield return new WaitForSeconds(waitTime);
		Destroy(gameObject);
	}

	public virtual void Main()
	{
	}
}
