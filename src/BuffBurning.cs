/*
 * Burn effect with two roles. The instance that applies it adds a BuffBurning to the target or
 * refreshes the one already there. The added component registers with the Unit, attaches the art,
 * tints the sprite, deals damage[lv] every second unless the target is invulnerable, and removes
 * itself after 5.5 s.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BuffBurning : Buff {

	[SerializeField]int type;

	readonly WaitForSeconds wfs = new WaitForSeconds(1f);
	readonly float dur = 5.5f;
	int lv=0;
	int[] damage = new int[]{5,10,15,20};

	[SerializeField]GameObject art;
	GameObject _art;

	protected override void AddBuff(){
		if (targetUnit.gameObject.GetComponent<BuffBurning> () == null) {
			// A type of 2 never starts a new burn; it can only refresh an existing one.
			if (type != 2) {
				targetUnit.gameObject.AddComponent<BuffBurning> ().Launch (art);
			}
		} else {
			targetUnit.gameObject.GetComponent<BuffBurning> ().OverLaunch (type);
		}
	}
	void Launch(GameObject buffer){
		buffTarget = GetComponent<Unit>();
		buffTarget.AddBuff (this);

		_art = Instantiate (buffer, buffTarget.transform.position, Quaternion.identity);
		_art.transform.parent = buffTarget.transform;

		buffTarget.SetSpriteColor (2);

		StartCoroutine (Dmg ());
		SetCoroutine (dur);
	}
	void OverLaunch(int type){
		//type = 0:疊層
		if (type == 0) {
			// Each type-0 hit raises the level by one, capped at 3, which is the last index of
			// damage, so the damage tops out at 20.
			lv = Mathf.Clamp (lv += 1, 0, 3);
		}
		ReCoroutine (dur);
	}

	IEnumerator Dmg(){
		while (true) {
			yield return wfs;
			if (!buffTarget.ReturnInvulnerable ()) {
				if (buffTarget.Damageable (transform.position, damage [lv])) {
					buffTarget.GetDamage (Vector2.zero, damage [lv], false, 4, -1, false);
				}
			}
		}
	}

	public override void RemoveBuff(){
		buffTarget.RemoveBuff (this);
		Destroy (_art);
		buffTarget.ReColor ();
		Destroy (this);
	}
}
