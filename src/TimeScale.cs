/*
 * Pauses or resumes the game by setting Time.timeScale to 0 or 1 and passing the state to the
 * Player-tagged object's PlayerControl; with no player, only the time scale changes.
 */
using UnityEngine;

public class TimeScale : Singleton<TimeScale>
{
    GameObject player;

    public void SetTimeScale0()
    {
        Time.timeScale = 0f;
        player = GameObject.FindGameObjectWithTag("Player");
        if(player != null) player.GetComponent<PlayerControl>().TimeScale1(false);
    }

    public void SetTimeScale1()
    {
        Time.timeScale = 1f;
        player = GameObject.FindGameObjectWithTag("Player");
        if (player != null) player.GetComponent<PlayerControl>().TimeScale1(true);
    }
}
