/*
 * Serializable pair of a position and a delay, editable in Unity's inspector.
 */
using UnityEngine;

[System.Serializable]
public class PathMovementElement
{
    public Vector3 PathElementPosition;
    public float Delay;
}
