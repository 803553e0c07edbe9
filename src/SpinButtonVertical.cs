/*
 * Spin button that fires onSpin with the chosen speed on each release. It hooks only OnUp, so
 * holding never starts auto-spin and the quick toggle stays unregistered.
 */
using UnityEngine;

public class SpinButtonVertical : SpinButton
{
    protected override void Start()
    {
        base.Start();
    }

    protected override void RegisterButtonEvents()
    {
        UIButton.OnUp += spinPressed;
    }

    protected override void spinPressed()
    {
        this.onSpin(base.getChosenSpinSpeed());
    }

    public override void SetButtonText(string text)
    {
        this.headText.SetText(text);
    }

    public override void ShowAutoSpin()
    {
    }

    public override void StopAutoSpin()
    {
    }
}
