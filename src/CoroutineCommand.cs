using System.Collections;
using UnityEngine;

/// <summary>
/// A command whose work runs as a coroutine, so it can wait between its steps.
/// </summary>
public abstract class CoroutineCommand : MonoBehaviour
{
    public void StartExecute()
    {
        StartCoroutine(Execute());
    }

    protected abstract IEnumerator Execute();
}
