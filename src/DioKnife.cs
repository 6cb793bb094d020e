/*
 * Empty marker component that Dio searches for to find thrown knives.
 */
using UnityEngine;

public class DioKnife : MonoBehaviour
{
}
