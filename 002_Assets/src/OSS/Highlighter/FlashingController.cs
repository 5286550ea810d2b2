/*
 * Switches flashing on once a delay has passed after the component starts, and lets callers cancel
 * it before or after that point.
 */
using UnityEngine;
using System.Collections;

public class FlashingController : HighlighterController
{

    public Color flashingStartColor = Color.yellow;
    public Color flashingEndColor = Color.yellow;
    public float flashingDelay = 2.5f;
    public float flashingFrequency = 0.4f;

    void Start()
    {
        base.Start();

        StartCoroutine(this.DelayFlashing());
    }
    protected IEnumerator DelayFlashing()
    {
        yield return new WaitForSeconds(flashingDelay);
        h.FlashingOn(flashingStartColor, flashingEndColor, flashingFrequency);
    }

    public void FlashingOff()
    {
        // Stopping coroutines first cancels a pending DelayFlashing, so flashing cannot switch on
        // after this call.
        StopAllCoroutines();
        h.FlashingOff();
    }
}
