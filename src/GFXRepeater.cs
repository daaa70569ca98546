/*
 * Every TimeToRepeat seconds, fires the Attack trigger on each animator in CharAnimator and plays
 * ParticleHolder, starting one second after Awake. With StartAndStop set, the cycles alternate
 * instead. A play step is followed by a stop step that stops the particles, fires Interrupted and
 * stops the trails, and playLoop records which step comes next. InterruptParticle forces a stop
 * and restarts the cycle.
 */
using UnityEngine;

public class GFXRepeater : MonoBehaviour
{
    public Animator[] CharAnimator;
    public GFXHandler ParticleHolder;
    public bool StartAndStop;
    public float TimeToRepeat = 1f;
    [Range(0f, 1f)] public float TimeScale = 1f;

    private bool playLoop = true;

    void Awake()
    {
        TimeToRepeat = GFXUtil.ConvertAnimationToRegularTime(TimeToRepeat);
        // WaitForSeconds counts scaled time. With TimeScale 0.5, this first one-second wait lasts
        // two real seconds.
        StartCoroutine(Repeat(1));
    }

    public void InterruptParticle()
    {
        // A null ParticleHolder skips the whole interrupt, so the animators get no Interrupted
        // trigger either.
        if (ParticleHolder == null) return;

        ParticleHolder.Stop(false);

        for (byte i = 0; i < CharAnimator.Length; i++)
        {
            CharAnimator[i].SetTrigger("Interrupted");
        }

        // Restarting resets the cycle, so the next play comes a full TimeToRepeat after the
        // interrupt.
        playLoop = true;
        // Cancels the running Repeat so its pending wait cannot fire a step alongside the new
        // loop.
        StopAllCoroutines();
        StartCoroutine(Repeat(TimeToRepeat));
    }

    System.Collections.IEnumerator Repeat(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        while (true)
        {
            if (StartAndStop)
            {
                if (playLoop)
                {
                    if (ParticleHolder != null)
                    {
                        ParticleHolder.Play();
                    }
                    for (byte i = 0; i < CharAnimator.Length; i++)
                    {
                        CharAnimator[i].SetTrigger("Attack");
                    }
                    playLoop = false;

                    // Expects a TrailAnimGFXTrigger on the same GameObject whenever StartAndStop
                    // is set.
                    GetComponent<TrailAnimGFXTrigger>().PlayAll();
                }
                else
                {
                    if (ParticleHolder != null)
                    {
                        ParticleHolder.Stop(false);
                    }
                    for (byte i = 0; i < CharAnimator.Length; i++)
                    {
                        CharAnimator[i].SetTrigger("Interrupted");
                    }
                    playLoop = true;

                    GetComponent<TrailAnimGFXTrigger>().StopAll();
                }
            }
            else
            {
                if (ParticleHolder != null)
                {
                    ParticleHolder.Play();
                }
                for (byte i = 0; i < CharAnimator.Length; i++)
                {
                    CharAnimator[i].SetTrigger("Attack");
                }
            }

            yield return new WaitForSeconds(TimeToRepeat);
        }
    }

    public void Update()
    {
        // Sets the global game speed every frame, which affects all scaled time, including the
        // waits above. A TimeScale of 0 stalls the loop.
        Time.timeScale = TimeScale;
    }
}
