/*
 * Exposes a boss's current MP and whether it equals maximum MP.
 */
using UnityEngine;

public class BossMP : UnitMP {

	public bool MaxMP(){
		return CurrentMP == MaximumMP;
	}
	public int GetCurrentMP(){
		return CurrentMP;
	}

}
