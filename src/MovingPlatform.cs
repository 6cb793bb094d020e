using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Platform that goes round its waypoints in order at speed, waiting each point's Delay there.
/// Waypoint positions are offsets from where the platform starts. Time stop sets the speed to 0,
/// which also holds the wait.
/// </summary>
public class MovingPlatform : MonoBehaviour
{
    [SerializeField] private List<PathMovementElement> pathElements = new List<PathMovementElement>();
    [SerializeField] private float speed = 3;
    private float initSpeed;
    private Vector3 initPosition;
    private int current;        // 正前往的路径点
    private float waitTime;

    private void Awake()
    {
        initSpeed = speed;
        initPosition = transform.position;
    }

    private void Update()
    {
        if (speed == 0 || pathElements.Count == 0)
            return;

        if (waitTime > 0)
        {
            waitTime -= Time.deltaTime;
            return;
        }

        Vector2 target = initPosition + pathElements[current].PathElementPosition;
        transform.position = Vector2.MoveTowards(transform.position, target, Time.deltaTime * speed);

        // MoveTowards lands exactly on the target.
        if (Vector2.Distance(transform.position, target) == 0)
        {
            waitTime = pathElements[current].Delay;
            current = (current + 1) % pathElements.Count;
        }
    }

    public void SetSpeedTo0()
    {
        speed = 0;
    }

    public void SetSpeedToInit()
    {
        speed = initSpeed;
    }
}
