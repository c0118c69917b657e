/*
 * A MonoBehaviour whose Start and Update do nothing.
 */
using UnityEngine;

public class Effect : MonoBehaviour
{
    private void Start()
    {
    }

    private void Update()
    {
    }
}
