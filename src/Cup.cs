/*
 * Counts the balls inside the cup through 3D trigger enter and exit events and reports each count
 * to the Controller found by tag. Entering a Win trigger starts Controller.Win once, and entering
 * a Finish trigger before that calls Controller.Fall. While Win's countdown runs, Update marks the
 * win as soon as the count reaches the target.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;
using UnityScript.Lang;

[Serializable]
public class Cup : MonoBehaviour
{
	public int total;

	public UnityEngine.UI.Text totalUI;

	public bool win;

	public GameObject controller;

	public virtual void Awake()
	{
		// Objects tagged BallUI and Controller must exist when the cup is instantiated.
		totalUI = (UnityEngine.UI.Text)GameObject.FindGameObjectWithTag("BallUI").GetComponent(typeof(UnityEngine.UI.Text));
		controller = GameObject.FindGameObjectWithTag("Controller");
	}

	public virtual void Update()
	{
		if (win)
		{
			if (!((Controller)controller.GetComponent(typeof(Controller))).hasWon && total >= ((Controller)controller.GetComponent(typeof(Controller))).targetBalls)
				((Controller)controller.GetComponent(typeof(Controller))).hasWon = true;
		}
	}

	public virtual void OnTriggerEnter(Collider other)
	{
		if (other.tag == "Ball")
		{
			total++;
			// The displayed count freezes once the level is won, but totalBalls keeps being
			// updated.
			if (!((Controller)controller.GetComponent(typeof(Controller))).hasWon)
				totalUI.text = total.ToString();
			((Controller)controller.GetComponent(typeof(Controller))).totalBalls = total;
		}
		else if (other.tag == "Win" && !win)
		{
			// win prevents a second Win coroutine and stops Finish triggers from calling Fall
			// afterwards.
			win = true;
			StartCoroutine(((Controller)controller.GetComponent(typeof(Controller))).Win());
		}
		else if (other.tag == "Finish" && !win)
			((Controller)controller.GetComponent(typeof(Controller))).Fall();
	}

	public virtual void OnTriggerExit(Collider other)
	{
		if (other.tag == "Ball")
		{
			total--;
			if (!((Controller)controller.GetComponent(typeof(Controller))).hasWon)
				totalUI.text = total.ToString();
			((Controller)controller.GetComponent(typeof(Controller))).totalBalls = total;
		}
	}

	public virtual void Main()
	{
	}
}
