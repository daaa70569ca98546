/*
 * Base component for effects: holds the start delay and world-simulation flag, offers virtual
 * Awake, Bake and FadeOut hooks, and raises onBeingDisabled when Unity disables it.
 */
using UnityEngine;

[System.Serializable]
public class FhEffect : MonoBehaviour
{
    public delegate void OnBeingDisabled();
    public event OnBeingDisabled onBeingDisabled;

    public float StartDelay;
    public bool WorldSimulation;

    public int GfxIndex { get; set; }


    public virtual void Awake()
    {

    }

    public virtual void Bake()
    {

    }

    protected virtual void OnDisable()
    {
        if (onBeingDisabled != null)
        {
            onBeingDisabled();
        }
    }

    public virtual void FadeOut()
    {

    }
}
