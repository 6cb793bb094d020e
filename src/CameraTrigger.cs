/*
 * Zone marker read by CameraController; up, down, left and right are scaled into clamp bounds.
 */
using UnityEngine;

public class CameraTrigger : MonoBehaviour
{
    public float up;
    public float down;
    public float left;
    public float right;
    public int id;
}
