/*
 * Shared enemy and boss behaviour layered on Unit. While DecAction is set and sleep is off, each
 * frame runs the subclass's UpdateAction and ticks attack cooldowns. A move starts when a subclass
 * calls an ActionMoveTowards helper. The helper fires an animation trigger and stores the goal in
 * actionPoint, actionStep and currentAction, which a subclass's UpdateAction can then drive with
 * StraightTowardsV2, JumpTowardsV2 or DecTowardsV2 until they report arrival. The jump and
 * deceleration helpers keep per-move data in shared fields behind flags, so only one such move can
 * be in progress at a time. CtrlFalse/CtrlTrue, Death and Rebirth switch acting off and on.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

//由AI看成PlayerControl
public class AI : Unit {

	/// <summary>
	/// Values serve two roles: as anim, ActionMoveTowardsV2 maps some of them to an animation
	/// trigger, and as updateAction, it stores any of them in currentAction for the subclass's
	/// per-frame logic.
	/// </summary>
	public enum Action{
		none,
		intro,intro1,intro2,
		idle,
		move,
		jump,
		attack,moveAttack,jumpAttack,
		jumpJump,
        spell,spell1,
		guard,
		dash,
		summon,
		death,
	}

	/// <summary>
	/// Reference chosen for an action point axis or for facing. In SetActionPoint any value other
	/// than self reads AlertTarget. reAlertTarget is handled only when picking facing, where it
	/// turns the unit away from the target.
	/// </summary>
	public enum Target{
		none,
		alertTarget,self,reAlertTarget
	}

	// currentState 的階段值: 0 未放大招, 1 大招階段
	public static class State{
		public const int noSpell = 0;
		public const int spell = 1;
	}

	// 對話編號, 交給 DialogueBox.StartDialogue
	public static class SceneManager{
		public static class Dialogue{
			public const int Boss_PS_HeartBreak = 400;
			public const int Boss_PS_Ling = 401;
			public const int Boss_PS_Mari = 402;
			public const int Boss_PS_Isla = 403;
			public const int Boss_PS_NDoul = 404;
			public const int Boss_PS_NDoulLose = 405;
			public const int Boss_PS_PetShop = 406;
			public const int Boss_COP_Ling = 407;
			public const int Boss_COP_Jotaro = 408;
		}
	}

	[Header("AI")]
	public bool sleep = true;
	/// <summary>
	/// Gates UpdateAction and the cooldown tick. CtrlTrue sets it only while HP is above 0, and
	/// CtrlFalse and Death clear it.
	/// </summary>
	public bool DecAction;

	public float[] attackSpeed;
	/// <summary>
	/// Cooldowns counted down toward 0 by AttackTimer. Only the first AttackTimerNum entries are
	/// touched, and never more than 3.
	/// </summary>
	public float[] attackTimer;

	readonly WaitForSeconds wfsDashDamager = new WaitForSeconds(0.5f);
    

	/// <summary>
	/// Stays 0 until a subclass calls SetAttackTimerNum, so no cooldown ticks before then.
	/// </summary>
	int AttackTimerNum = 0;

	protected int currentState;
	protected Action currentAction;
    protected bool spellEnable = true;

	[SerializeField]protected GameObject AlertTarget;
	protected Vector2 initPosition;
	protected int charID;

	protected Coroutine DashDamagerCoroutine;

	protected WaitForSeconds wfsSpellCD;


	protected int actionSelect = -1;
	/// <summary>
	/// -1 means no step is in progress. ActionMoveTowardsV2 sets the step, and ActionToIdle and
	/// ActionToRoll reset it to -1.
	/// </summary>
	protected int actionStep = -1;
	protected Vector2 actionPoint;

	//jumptowardsV2
	bool isUpward;
	/// <summary>
	/// True means the next JumpTowardsV2D call recomputes the arc from the current position. The
	/// value flips to false after setup and back to true on arrival or through ReJumpTowards.
	/// </summary>
	bool jumpDataIsNotSet = true;
	float jump_time;
	float jump_velocityH;
	float jump_a;
	float jump_v0;
	float jump_velocityV;
	float jump_timer;
	/// <summary>
	/// Same role as jumpDataIsNotSet, but for DecTowardsV2: the data is computed on the first call
	/// and the flag is rearmed when the target is reached.
	/// </summary>
	bool DecelerateDataIsNotSet = true;
	float dec_x;
	float dec_a;
	float dec_v;
	float decX_x;
	float dex2ax;
	float dexVt2;

	readonly int runawayMoveSpeed = 15;
	protected Vector2 deathP;
	protected bool toDoRunAway;
	protected int runAwayStep;


	bool thirdDmg = false;//第三人稱的傷害不會把怪物頭轉向他 他會執行原動作

	public override void Awake(){
		base.Awake ();

		AlertTarget = GameObject.FindGameObjectWithTag ("Player");
		SetInitPosition ();
		ResetDirection ();
	}

	public override void Update ()
	{
		base.Update ();
		if (DecAction && !sleep) {
			UpdateAction ();
			//額外的action
			AttackTimer(AttackTimerNum);
		}
	}

	public virtual void AutoDecision(){}
	public virtual void UpdateAction(){}

	protected void Iam3rdUnit(){thirdDmg = true;}

	protected void SetInitPosition(){
		initPosition = this.transform.position;
	}
	protected void SetAttackTimerNum(int count){
		AttackTimerNum = count;
	}
	protected void GetCharID(){
		charID = TempData.GetCharacterID ();
	}
	public void SetAlertTarget(){
		AlertTarget = GameObject.FindGameObjectWithTag ("Player");
	}

	/// <summary>
	/// Values can dip below zero for one frame before being clamped. For example, 0.01 with a 0.016
	/// s frame becomes -0.006, then 0 on the next frame. The array needs at least min(count, 3)
	/// entries.
	/// </summary>
	void AttackTimer(int count){
		for (int n = 0; n < count && n < 3; n++) {
			if (attackTimer [n] > 0f) {
				attackTimer [n] -= Time.deltaTime;
			} else {
				attackTimer [n] = 0f;
			}
		}
	}

	/// <summary>
	/// Fires the intro trigger now. After 3 seconds it calls BossIntroExit, which by default
	/// revives the unit at full HP through Rebirth and wakes it.
	/// </summary>
	public void BossIntro(){
		BossIntroEnter ();
		StartCoroutine (IntroExit ());
	}
	public virtual void BossIntroEnter(){
		SetTriggerIntro ();
	}
	IEnumerator IntroExit(){
		yield return new WaitForSeconds (3f);
		BossIntroExit ();
	}
	public virtual void BossIntroExit(){
		Rebirth ();
	}

	/// <summary>
	/// offsetX is mirrored when facing left, so a positive offset always means in front. Clamping
	/// applies only when limitL is not -1, and keeps X between initPosition.x - limitL and
	/// initPosition.x + limitR. Example: facing left with the target at x 10 and offsetX 2 gives 8;
	/// with limits 19 and 4 and an initial x of 0, that is clamped to 4. Y offsets are never
	/// mirrored or clamped.
	/// </summary>
	protected void SetActionPoint(Target typeX,float offsetX,Target typeY,float offsetY,int limitL,int limitR){
		float X1;
		float Y1;
		if (typeX == Target.self) {
			if (!isFacingRight) offsetX *= -1;
			X1 = (this.transform.position.x + offsetX);
			if(limitL != -1) X1 = Mathf.Clamp (X1, initPosition.x - limitL, initPosition.x + limitR);
		} else {
			if (!isFacingRight) offsetX *= -1;
			X1 = (AlertTarget.transform.position.x + offsetX);
			if(limitL != -1) X1 = Mathf.Clamp (X1, initPosition.x - limitL, initPosition.x + limitR);
		}
		if (typeY == Target.self) {
			Y1 = (this.transform.position.y + offsetY) ;
		} else {
			Y1 = (AlertTarget.transform.position.y + offsetY);
		}
		actionPoint = new Vector2 (X1, Y1);
	}
	/// <summary>
	/// Passes -1 as both limits, so the point is never clamped to the initial position.
	/// </summary>
	protected void SetActionPointBoss(Target typeX,int offsetX,Target typeY,int offsetY){
		SetActionPoint (typeX, offsetX, typeY, offsetY,-1,-1);
	}

	/// <summary>
	/// Clamps the X goal to 19 units left and 4 units right of the spawn position.
	/// </summary>
	protected void ActionMoveTowardsTargetOffsetBoss(Target lookAt,Action anim,Target typeX,float offsetX,Target typeY,float offsetY,int step,Action updateAction){
		ActionMoveTowardsTargetOffset (lookAt, anim, typeX, offsetX, typeY, offsetY, step, updateAction, 19, 4);
	}
	protected void ActionMoveTowardsTargetOffsetNL(Target lookAt,Action anim,Target typeX,float offsetX,Target typeY,float offsetY,int step,Action updateAction){
		ActionMoveTowardsTargetOffset (lookAt, anim, typeX, offsetX, typeY, offsetY, step, updateAction, -1, -1);
	}
	protected void ActionMoveTowardsTargetOffsetLimit(Target lookAt,Action anim,Target typeX,float offsetX,Target typeY,float offsetY,int step,Action updateAction,int limitL,int limitR){
		ActionMoveTowardsTargetOffset (lookAt, anim, typeX, offsetX, typeY, offsetY, step, updateAction,limitL,limitR);
	}
	/// <summary>
	/// Facing must be set before SetActionPoint, because that method mirrors offsetX using
	/// isFacingRight; in the other order the offset would follow the old facing. reAlertTarget
	/// picks a point one unit on the side away from AlertTarget, so the unit faces away from it.
	/// Looking at its own position leaves the facing unchanged.
	/// </summary>
	void ActionMoveTowardsTargetOffset(Target lookAt,Action anim,Target typeX,float offsetX,Target typeY,float offsetY,int step,Action updateAction,int limitL,int limitR){
		Vector2 lookV2;
		switch (lookAt) {
		case Target.none:
			lookV2 = this.transform.position;
			break;
		case Target.alertTarget:
			lookV2 = AlertTarget.transform.position;
			break;
		case Target.reAlertTarget:
			if ((this.transform.position.x - AlertTarget.transform.position.x) > 0) {
				lookV2 = this.transform.position + Vector3.right;
			} else {
				lookV2 = this.transform.position + Vector3.left;
			}
			break;
		case Target.self :
			lookV2 = this.transform.position;
			break;
		default:
			lookV2 = this.transform.position;
			break;
		}
		LookAtVector2 (lookV2);
		SetActionPoint (typeX, offsetX, typeY, offsetY,limitL,limitR);
		ActionMoveTowardsV2 (lookV2,anim, actionPoint, step, updateAction);
	}
	/// <summary>
	/// The trigger fired (anim) and the stored behaviour (updateAction) are independent. Values
	/// with no trigger case, such as idle or the intro values, fire nothing but still store the
	/// point, step and action.
	/// </summary>
	protected void ActionMoveTowardsV2(Vector2 lookAt,Action anim,Vector2 point,int step,Action updateAction){
		LookAtVector2 (lookAt);
		switch (anim) {
		case Action.move:		SetTriggerMove();		break;
		case Action.jump:		SetTriggerJump();		break;
		case Action.dash:		SetTriggerDash();		break;
		case Action.attack:		SetTriggerAttack();		break;
		case Action.moveAttack:	SetTriggerMoveAttack();	break;
		case Action.jumpAttack:	SetTriggerJumpAttack();	break;
		case Action.jumpJump:	SetTriggerJumpJump();	break;
		case Action.spell:		SetTriggerSpell();		break;
		case Action.spell1:		SetTriggerSpell1();		break;
		case Action.none:								break;
		case Action.intro:								break;
		case Action.intro1:								break;
		case Action.intro2:								break;
		case Action.idle:								break;
		default:										break;
		}
		actionPoint = point;
		actionStep = step;
		currentAction = updateAction;
	}
	/// <summary>
	/// Clearing actionStep and currentAction stops the subclass's per-frame logic from continuing
	/// the old move after the idle trigger.
	/// </summary>
	protected void ActionToIdle(){
		actionStep = -1;
		currentAction = Action.none;
		SetTriggerIdle ();
	}
	protected void ActionToRoll(){
		actionStep = -1;
		currentAction = Action.none;
		SetTriggerRoll ();
	}

	protected void LinearTowardsV2(Vector2 target,float mult = 1){
		this.transform.position = Vector2.MoveTowards (this.transform.position, target, Time.deltaTime * moveSpeed * mult);
	}
	/// <summary>
	/// Returns true once within dis of the target. With the default 0, that happens only when
	/// MoveTowards lands exactly on the target, which it does on the final step.
	/// </summary>
	protected bool StraightTowardsV2(Vector2 target,float mult = 1,float dis = 0){

		this.transform.position = Vector2.MoveTowards (this.transform.position, target, Time.deltaTime * moveSpeed * mult);
		if (DistanceXY(target) <= dis) {
			return true;
		}
		return false;
	}
	/// <summary>
	/// While the player is in front, the unit moves toward a point targetX units in front of the
	/// player, at its own height. It finishes within 0.5 of that point, or at once if the player is
	/// behind it. Both finishing paths reset all triggers.
	/// </summary>
	protected bool DashTowardsPlayer(int targetX,float mult){
		if (IsFacingV2(AlertTarget.transform.position)) {
			SetActionPointBoss (Target.alertTarget, targetX, Target.self, 0);
			LinearTowardsV2 (actionPoint, mult);
			if (DistanceXY (actionPoint) <= 0.5f) {
				ResetAllTriggers ();
				return true;
			} else {
				return false;
			}
		} else {
			ResetAllTriggers ();
			return true;
		}
	}
		

	protected bool JumpTowardsV2(Vector2 target,float mult = 1){
		return JumpTowardsV2D (target,mult, moveSpeed);
	}
	bool JumpTowardsV2Knockback(Vector2 target,float mult){
		return JumpTowardsV2D (target, mult, 10);
	}
	void ReJumpTowards(){
		jumpDataIsNotSet = true;
	}
	/// <summary>
	/// The arc takes a fixed time: straight-line distance / (speed*mult). Horizontal speed is
	/// constant. When the target is higher, the vertical speed starts at a*t and decelerates to 0
	/// at the top; when it is lower, the speed starts at 0 and accelerates. Example: (0,0) to (3,4)
	/// at speed 5 gives time 1, horizontal speed 3, and vertical speed falling from 8 to 0, which
	/// covers 4. Later calls use target only for the final snap.
	/// </summary>
	bool JumpTowardsV2D(Vector2 target,float mult, float speed){
		if (jumpDataIsNotSet) {
			//數據初始化
			isUpward = target.y > this.transform.position.y;
			jump_time = Vector2.Distance (target, this.transform.position) / (speed * mult);
			jump_velocityH = (target.x - this.transform.position.x) / jump_time;
			jump_a = (target.y - this.transform.position.y) * 2f / (jump_time*jump_time);
			if (isUpward) {
				jump_v0 = jump_a * jump_time;
				jump_a *= -1f;//往上會減速
			} else {
				jump_v0 = 0;
			}
			jump_timer = 0f;
			jumpDataIsNotSet = !jumpDataIsNotSet;
		}



		// Stepwise integration drifts slightly from the exact curve, so the else branch snaps to
		// the target and rearms the flag for the next jump.
		if (jump_timer < jump_time) {
			jump_timer += Time.deltaTime;
			jump_velocityV = jump_v0 + jump_a * jump_timer;
			//單幀位移
			this.transform.position = new Vector2 (this.transform.position.x + Time.deltaTime * jump_velocityH, this.transform.position.y + Time.deltaTime * jump_velocityV);
			return false;
		} else {
			this.transform.position = target;
			jumpDataIsNotSet = !jumpDataIsNotSet;
			return true;
		}
	}

	/// <summary>
	/// Constant deceleration from v0 to vt over the starting distance d, with a = (vt²-v0²)/(2d).
	/// At each remaining distance x, the speed is sqrt(vt² - 2ax). Example: v0 10, vt 0, d 5 gives
	/// a = -10; the speed is 10 at the start and 5 at x = 1.25. v0 and vt are read only on the
	/// setup call.
	/// </summary>
	protected bool DecTowardsV2(Vector2 target,float v0,float vt = 0){

		if (DecelerateDataIsNotSet) {
			dec_x = Vector2.Distance (target, this.transform.position);
			dec_a = (vt * vt - v0 * v0) / (2 * dec_x);
			DecelerateDataIsNotSet = !DecelerateDataIsNotSet;
			dexVt2 = vt * vt;
		}
		if (Vector2.Distance (target, this.transform.position) < 0.2f) {
			this.transform.position = target;
			DecelerateDataIsNotSet = !DecelerateDataIsNotSet;
			return true;
		}

		decX_x = Vector2.Distance (target, this.transform.position);
		dex2ax = 2f * dec_a * decX_x;
		dec_v = Mathf.Sqrt (dexVt2 - dex2ax);

		// Converts the computed speed into a multiplier on moveSpeed relative to initMoveSpeed, so
		// any current change to moveSpeed scales the curve too.
		float decmult = dec_v / initMoveSpeed;

		this.transform.position = Vector2.MoveTowards (this.transform.position, target, Time.deltaTime * moveSpeed * decmult);
		return false;
	}

	/// <summary>
	/// Equal x keeps the current facing; the rotation is reapplied either way.
	/// </summary>
	protected void LookAtVector2(Vector2 v2){
		if (v2.x > this.transform.position.x) {
			isFacingRight = true;
		} else if (v2.x < this.transform.position.x) {
			isFacingRight = false;
		}
		ResetDirection ();
	}
	protected void LookAtTarget(GameObject target){
		LookAtVector2 (target.transform.position);

	}
	protected void TurnAround(){
		isFacingRight = !isFacingRight;
		ResetDirection ();
	}


	/// <summary>
	/// Facing left is a 180° Y rotation, which mirrors the whole transform and its children.
	/// </summary>
	protected void ResetDirection(){
		if (isFacingRight) {
			this.transform.rotation = Quaternion.Euler (new Vector3 (0, 0, 0));
		} else {
			this.transform.rotation = Quaternion.Euler (new Vector3 (0, 180, 0));
		}

	}
		

	/// <summary>
	/// Moves at a fixed speed of 15, not moveSpeed, toward deathP, then destroys the whole game
	/// object once within 0.5.
	/// </summary>
	protected IEnumerator RunAway(){
		while (Vector2.Distance (deathP, this.transform.position) > 0.5f) {
			this.transform.position = Vector2.MoveTowards (this.transform.position, deathP, Time.deltaTime * runawayMoveSpeed);
			yield return null;
		}
		Destroy (this.gameObject);
	}

	protected void PlayDamageRandom(){
		// The integer Range excludes the maximum, so 0, 1 and 2 are equally likely and the default
		// branch is never taken.
		switch (UnityEngine.Random.Range (0, 3)) {
		case 0:		PlayDamage ();		break;
		case 1:		PlayDamage_1 ();	break;
		case 2:		PlayDamage_2 ();	break;
		default:						break;
		}
	}


	/// <summary>
	/// If wfsSpellCD was never assigned, yielding null resumes after one frame.
	/// </summary>
	protected IEnumerator SpellCD(){
        spellEnable = false;
		yield return wfsSpellCD;
        spellEnable = true;
	}

	protected void PlayerBeTheWorld(float dur){
		AlertTarget.GetComponent<PlayerControl> ().BeTheWorld (dur);
	}
	protected void PlayerPull(int type,Vector2 v2,float ms){
		AlertTarget.GetComponent<PlayerControl> ().Pull (type, v2, ms);
	}
	/// <summary>
	/// Swaps the tagged scenery to the inverted material and restores the default after a fixed 5
	/// seconds.
	/// </summary>
	protected void MapTheWorld(float dur){
		TheWorldColorS.Instance.TheWorld ();
		StartCoroutine (MapTheWorldExit ());
	}
	IEnumerator MapTheWorldExit(){
		yield return new WaitForSeconds (5f);
		TheWorldColorS.Instance.TheWorldExit ();

	}

	/// <summary>
	/// Stopping the earlier coroutine cancels its pending re-enable, so the damager stays off for
	/// 0.5 s from the latest call.
	/// </summary>
	protected void DashDamage(Damager dashDamager){
		if(DashDamagerCoroutine != null) StopCoroutine (DashDamagerCoroutine);
		DashDamagerCoroutine = StartCoroutine (SetDashDamage (dashDamager));
	}
	protected IEnumerator SetDashDamage(Damager damager){
		damager.enabled = false;
		yield return wfsDashDamager;
		// The damager is re-enabled only if the unit survived the wait.
		if (CurrentHP > 0) damager.enabled = true;
	}

	/// <summary>
	/// Disabling the collider and DecAction ends hits and per-frame actions. base.Update keeps
	/// running.
	/// </summary>
	public override void Death(){
		base.Death ();

		if (animator != null) {
			ResetAllTriggers ();
			SetTriggerDeath ();
		}

		if (boxCollider2D != null) boxCollider2D.enabled = false;
		DecAction = false;
		currentAction = Action.none;
	}
	public void Rebirth(){
		RebirthC (1);
	}
	public void Rebirth(float hp){
		RebirthC (hp);
	}
	/// <summary>
	/// hp is a fraction of MaximumHP, truncated by the int cast: 0.5 of 300 gives 150. If the
	/// result is 0, for example 0.001 of 300, CtrlTrue leaves DecAction off. Rearming the jump data
	/// makes the next jump start fresh.
	/// </summary>
	void RebirthC(float hp){
		if (boxCollider2D != null) boxCollider2D.enabled = true;
		CurrentHP = (int)(MaximumHP*hp);
		if(hpSlider != null)hpSlider.UpdateValue (CurrentHP);
		sleep = false;
		SetAlertTarget ();
		ReJumpTowards ();
		CtrlTrue ();
	}

	protected bool HpLessThan(float f){
		return CurrentHP < MaximumHP * f;
	}

	public override void CtrlTrue(){
		if (CurrentHP > 0) DecAction = true;
		if(animator != null)animator.speed = 1f;
	}
	/// <summary>
	/// A dur of -1 is stored as given. Otherwise the timer only grows: with 2 s left, a call with 1
	/// keeps 2. The animator is frozen at speed 0.
	/// </summary>
	public override void CtrlFalse(float dur){
		if(dur == -1)
			controlFalseTimer = dur;
		else if(dur > controlFalseTimer)
			controlFalseTimer = dur;	
		DecAction = false;
		if(animator != null)animator.speed = 0f;
	}

	//用於"其他vampirewave得第三人impact"專用
	public void CtrlFalseActionNone(float dur){
		CtrlFalse (dur);
		if(thirdDmg)currentAction = Action.none;
	}

	/// <summary>
	/// Applies only to units marked by Iam3rdUnit. KnockbackIng stops a second knockback from
	/// starting while one is running.
	/// </summary>
	public void KnockbackLookAtMe(){
		if (!thirdDmg)
			return;

		if (!KnockbackIng) {
			KnockbackIng = true;
			LookAtTarget (AlertTarget);
			StartCoroutine (IEKnockback (isFacingRight));
		}
	}
	bool KnockbackIng = false;
	Vector2 knockbackV2;
	/// <summary>
	/// fr is the facing after LookAtTarget(AlertTarget), so the unit is thrown away from the
	/// target. There are four arcs at speed 10: rise 1.5 up and back, fall to initPosition.y while
	/// travelling as far horizontally as the height, bounce 1 back and 0.5 up, then land.
	/// ReJumpTowards drops any jump already in flight.
	/// </summary>
	protected IEnumerator IEKnockback(bool fr){
		ReJumpTowards ();
		PlayDamage1 ();
		knockbackV2 = new Vector2 (this.transform.position.x + (fr ? -1.5f : 1.5f), this.transform.position.y + 1.5f);
		while (!JumpTowardsV2Knockback (knockbackV2, 1)) {
			yield return null;
		}
		PlayDamage1_1 ();
		float fallHeight = this.transform.position.y - initPosition.y;
		knockbackV2 = new Vector2 (this.transform.position.x + (fr ? fallHeight*-1 : fallHeight), initPosition.y);
		// A higher fall gives a faster arc: a height of 3.5 gives 1 + (3.5-1.5)*0.1 = 1.2.
		float fallMult = 1 + (fallHeight-1.5f) * 0.1f;
		while (!JumpTowardsV2Knockback (knockbackV2, fallMult)) {
			yield return null;
		}
		PlayDamage1_2 ();
		knockbackV2 = new Vector2 (this.transform.position.x + (fr ? -1f:1f), initPosition.y+0.5f);
		while (!JumpTowardsV2Knockback (knockbackV2, 1)) {
			yield return null;
		}
		knockbackV2 = new Vector2 (this.transform.position.x + (fr ? -1f:1f), initPosition.y);
		while (!JumpTowardsV2Knockback (knockbackV2, 1)) {
			yield return null;
		}

		// At 0 HP, a unit set to run away rises and sets runAwayStep to 1 for the subclass;
		// otherwise it plays PlayDamage1_3. A surviving unit rises.
		if (CurrentHP == 0) {
			if (toDoRunAway) {
				PlayRise ();
				runAwayStep = 1;
			} else {
				PlayDamage1_3 ();
			}
		} else {
			PlayRise ();
		}
		KnockbackIng = false;
	}

}
