/*
 * Base for timed status effects. StartBuff records the target and calls the subclass's AddBuff.
 * SetCoroutine schedules RemoveBuff after a duration, and ReCoroutine cancels that pending call
 * and restarts the countdown.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Buff : MonoBehaviour {

	protected Unit targetUnit;
	protected Unit buffTarget;

	Coroutine coroutine;

	public void StartBuff(Unit unit){
		targetUnit = unit;
		AddBuff ();
	}

	protected virtual void AddBuff(){}

	protected void SetCoroutine(float dur){
		coroutine = StartCoroutine (BuffExit (dur));
	}
	protected void ReCoroutine(float dur){
		if(coroutine != null) StopCoroutine (coroutine);
		coroutine = StartCoroutine (BuffExit (dur));
	}
	IEnumerator BuffExit(float dur){
		yield return new WaitForSeconds (dur);
		RemoveBuff ();
	}

	public virtual void RemoveBuff(){}

}
