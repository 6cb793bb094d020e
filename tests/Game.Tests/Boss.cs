using System;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>
/// The boss tests' shared moves: intro, the Idle decision, animation events, Kakyoin's emerald and the win.
/// </summary>
public static class Boss
{
    /// <summary>An animation event or another member of any visibility.</summary>
    public static object Send(object target, string method, params object[] args)
    {
        for (Type t = target.GetType(); t != null; t = t.BaseType)
        {
            MethodInfo m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                .FirstOrDefault(x => x.Name == method && x.GetParameters().Length == args.Length);
            if (m != null) return m.Invoke(target, args);
        }
        throw new MissingMethodException(target.GetType().Name, method);
    }

    public static void Intro(AI ai, float wait = 3.1f)
    {
        ai.BossIntro();
        Play.Wait(wait);
    }

    /// <summary>The clip back to Idle: the next decision.</summary>
    public static void Idle(AI ai)
    {
        ai.GetComponent<Animator>().Play("Idle");
    }

    /// <summary>Kakyoin's stand shoots one emerald, then the given seconds run.</summary>
    public static void Shoot(GameObject player, float wait)
    {
        player.GetComponentInChildren<StandHGreen>().AnimAttack(0);
        Play.Wait(wait);
    }

    public static bool Won()
    {
        return UnityEngine.Object.FindObjectOfType<VictoryUI>().GetComponent<Animator>().CurrentState == "toOn";
    }
}
