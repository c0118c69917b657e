/*
 * Plays particle prefabs looked up by their GameObject name, from a map that Awake fills from
 * effectPrefabs. PlayEffectInstance keeps and reuses one spawned copy per name, while both
 * PlayEffect overloads spawn a new copy on each call.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class EffectManager : MonoBehaviour
{
    public GameObject[] effectPrefabs;

    private Dictionary<string, GameObject> effects = new Dictionary<string, GameObject>();
    private Dictionary<string, GameObject> instances = new Dictionary<string, GameObject>();

    private void Awake()
    {
        foreach (var effect in effectPrefabs)
        {
            // Prefabs that share a name overwrite one another, so the last one in the array wins.
            effects[effect.name] = effect;
        }
    }

    public void PlayEffectInstance(string effectName, Vector3 position)
    {
        if (!instances.ContainsKey(effectName))
        {
            instances[effectName] = Instantiate(effects[effectName]);
            // Stop action None is set only when the copy is first created; it keeps the pooled
            // copy around after it finishes, so later calls can move and replay it.
            instances[effectName].GetComponent<ParticleSystem>().SetStopAction(ParticleSystemStopAction.None);
        }

        instances[effectName].transform.position = position;
        instances[effectName].GetComponent<ParticleSystem>().Play();
    }

    public void PlayEffect(string effectName, Vector3 position)
    {
        try
        {
            var prefab = effects[effectName];
            var instance = Instantiate(prefab);
            instance.transform.position = position;
        }
        catch
        {
            throw new Exception("[EffectManager] There is no effect named '" + effectName + "' in EffectManager.");
        }
    }

    public void PlayEffect(string effectName, Vector3 position, Color color)
    {
        try
        {
            var prefab = effects[effectName];
            var instance = Instantiate(prefab);
            instance.transform.position = position;
            // MainModule is a struct, but its setters write through to the particle system, so
            // changing this local copy tints the spawned effect.
            var main = instance.GetComponent<ParticleSystem>().main;
            main.startColor = color;
        }
        catch
        {
            throw new Exception("[EffectManager] There is no effect named '" + effectName + "' in EffectManager.");
        }
    }
}
