/*
 * Its Start and Update are empty, so it adds no behaviour.
 */
using UnityEngine;

public class SliderState : MonoBehaviour
{
    void Start()
    {
        
    }

    void Update()
    {
        
    }
}
