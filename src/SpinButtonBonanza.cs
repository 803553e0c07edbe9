/*
 * Spin button that keeps the base tap, hold and quick-toggle handling but drops all label work.
 * Start skips base.Start, so the text references are never resolved, and the overrides below leave
 * the text untouched. ShowAutoSpin and StopAutoSpin only flip isAutoSpinShown.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SpinButtonBonanza : SpinButton {

    #region Lifetime: 
    protected override void Start()
    {
        RegisterButtonEvents();

        e_spinSpeed = SPIN_SPEED_SETTINGS.DEFAULT;
    }

    protected override void RegisterButtonEvents()
    {
        base.RegisterButtonEvents();
    }
    #endregion

    protected override IEnumerator AutoSpinCoroutine()
    {
        yield return new WaitForSeconds(HoldDownDurationForAutoSpin);

        UIButton.Exit();
        onAutoSpin();
    }

    protected override void spinPressed()
    {
        base.spinPressed();
    }

    public override void ShowAutoSpin()
    {
        isAutoSpinShown = true;
    }

    public override void StopAutoSpin()
    {
        isAutoSpinShown = false;
    }

    public override SPIN_SPEED_SETTINGS getChosenSpinSpeed()
    {
        return e_spinSpeed;
    }

    public override void updateTextualPositions()
    {
    }

    public override void SetButtonText(string text)
    {
    }
}
