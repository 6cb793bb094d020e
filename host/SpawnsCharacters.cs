// Host: a console stand-in for Unity's player, which builds the scenes and runs the game (not game code).
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A clip's length and hit frames (the clips are not here): entering the state turns on the named
/// hit areas (Damager children of the animator's object, none for a clip without hits) for the
/// clip's length, then turns them off and goes back to Idle, as the clip's curve and its return to
/// Idle would. Events of the clip stay the host's `send` commands. Attached by Prefabs to the
/// stands' and characters' attack states and to the web's disappear state, and by BossesC.Hits to
/// the bosses' attack states.
/// </summary>
public class HitFrames : StateMachineBehaviour
{
    readonly string state;
    readonly float length;
    readonly string[] damagers;
    // the prefab's behaviour is shared by its copies: one entry count per animator
    readonly Dictionary<Animator, int> entries = new Dictionary<Animator, int>();
    /// <summary>False for a boss: its way back to Idle (the next decision) is the typed `state &lt;AI&gt; Idle`.</summary>
    public bool backToIdle = true;

    public HitFrames(string state, float length, params string[] damagers)
    {
        this.state = state;
        this.length = length;
        this.damagers = damagers;
    }

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        entries.TryGetValue(animator, out int n);
        entries[animator] = ++n;
        foreach (Damager d in Find(animator))
        {
            d.ClearIgnoreList();
            d.enabled = true;
        }
        animator.GetComponent<MonoBehaviour>().StartCoroutine(End(animator, n));
    }

    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        foreach (Damager d in Find(animator)) d.enabled = false;
    }

    IEnumerator End(Animator animator, int n)
    {
        yield return new WaitForSeconds(length);
        if (animator == null || entries[animator] != n || animator.CurrentState != state) yield break;
        foreach (Damager d in Find(animator)) d.enabled = false;
        if (backToIdle) animator.Play("Idle");
    }

    IEnumerable<Damager> Find(Animator animator)
    {
        foreach (Transform child in animator.transform)
            if (System.Array.IndexOf(damagers, child.name) >= 0)
            {
                Damager d = child.GetComponent<Damager>();
                if (d != null) yield return d;
            }
    }
}

/// <summary>
/// The animator controller's default state: entered on the first frame after the object is turned
/// on (as the animator's first update does), so its behaviours (AIAutoDecision on a summon's Idle)
/// run once the caller has set the summon up.
/// </summary>
public class DefaultState : MonoBehaviour
{
    public string state = "Idle";
    private bool pending;

    private void OnEnable()
    {
        pending = true;
    }

    private void Update()
    {
        if (!pending) return;
        pending = false;
        GetComponent<Animator>().Play(state);
    }
}
