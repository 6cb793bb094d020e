// Host: a console stand-in for Unity's player, which builds the scenes and runs the game (not game code).
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A clip's length and hit frames (the clips are not here): entering the state turns on the named
/// hit areas (children of the animator's object, none for a clip without hits: a Damager, or a
/// trigger hit area, a DamagerTrigger, with its object, whose OnEnable clears its list) for the
/// clip's length, then turns them off and goes on to the next state (Idle), as the clip's curve and
/// its transition would. Events of the clip stay the host's `send` commands. Attached by Prefabs to
/// the stands' and characters' attack states and to the web's disappear state, and by BossesC to
/// the bosses' attack states and Sans's warning spears.
/// </summary>
public class HitFrames : StateMachineBehaviour
{
    readonly string state;
    readonly float length;
    readonly string[] damagers;
    // the prefab's behaviour is shared by its copies: one entry count per animator
    readonly Dictionary<Animator, int> entries = new Dictionary<Animator, int>();
    /// <summary>
    /// The state the clip goes on to; null for a boss: its way back to Idle (the next decision) is
    /// the typed `state &lt;AI&gt; Idle`.
    /// </summary>
    public string next = "Idle";
    /// <summary>
    /// For a state drawn once per form (the animator's float State, which the AI sets with its
    /// phase): the form now, whose clip has the hit area damagers[form] alone.
    /// </summary>
    public System.Func<int> form;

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
        Switch(animator, true);
        animator.GetComponent<MonoBehaviour>().StartCoroutine(End(animator, n));
    }

    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        Switch(animator, false);
    }

    IEnumerator End(Animator animator, int n)
    {
        yield return new WaitForSeconds(length);
        if (animator == null || entries[animator] != n || animator.CurrentState != state) yield break;
        Switch(animator, false);
        if (next != null) animator.Play(next);
    }

    void Switch(Animator animator, bool on)
    {
        foreach (Transform child in animator.transform)
        {
            int i = System.Array.IndexOf(damagers, child.name);
            if (i < 0 || form != null && i != form()) continue;
            Damager d = child.GetComponent<Damager>();
            if (d != null)
            {
                if (on) d.ClearIgnoreList();
                d.enabled = on;
            }
            else if (child.GetComponent<DamagerTrigger>() != null) child.gameObject.SetActive(on);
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
