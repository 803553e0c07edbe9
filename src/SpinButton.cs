/*
 * Spin button that tells a tap from a hold. A click raises onSpin with the current speed. Holding
 * for HoldDownDurationForAutoSpin seconds raises onAutoSpin instead, through a coroutine that
 * starts on press and stops on release. ShowAutoSpin and StopAutoSpin switch the labels between a
 * centred COLLECT and the SPIN/AUTO pair, using text positions saved lazily once. A quick-spin
 * toggle sets e_spinSpeed and reports it through spinSpeedChanged.
 */
using MelriRia;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SpinButton : MonoBehaviour {

    public LocalisedText headText;
    public LocalisedText autoSpinText;
    public LocalisedITextComponent headITextComponent;
    public LocalisedITextComponent autoSpinITextComponent;
    public tk2dUIItem UIButton;
    public ParticleSystem AutoSpinParticles;


    public Action onAutoSpin;
    public Action stopAutoSpin;
    public Action<SPIN_SPEED_SETTINGS> onSpin, spinSpeedChanged;
    protected float HoldDownDurationForAutoSpin = 1f;

    protected IEnumerator autoSpinCoroutine;
    /// <summary>
    /// While true, a press does not start the hold-to-auto-spin coroutine.
    /// </summary>
    protected bool isAutoSpinShown = false;

    private Vector3 autoSpinTextPositionVar;
    private Vector3 headTextPositionVar;

    /// <summary>
    /// Becomes true after the first updateTextualPositions call; until then, headTextPositionVar
    /// and autoSpinTextPositionVar are zero vectors.
    /// </summary>
    private bool defaultTextLayoutIsSaved = false;

    public SPIN_SPEED_SETTINGS e_spinSpeed;
    public tk2dUIToggleButton btn_quick; //quick spin button



    private ILocalisedText HeadText;
    private ILocalisedText AutoSpinText;

    protected virtual void Start()
    {
        // The LocalisedText field is used when it is assigned; otherwise the
        // LocalisedITextComponent field is used.
        HeadText = (headText == null ? (ILocalisedText)headITextComponent : (ILocalisedText)headText);
        AutoSpinText = (autoSpinText == null ? (ILocalisedText)autoSpinITextComponent : (ILocalisedText)autoSpinText);

        e_spinSpeed = SPIN_SPEED_SETTINGS.DEFAULT;

        RegisterButtonEvents();
    }

    public virtual void onSpinPressedOutsideThisButton()
    {
    }

    protected virtual void RegisterButtonEvents()
    {
        UIButton.OnDown += onSpinDown;
        UIButton.OnClick += spinPressed;
        UIButton.OnUp += onSpinUp;

        if (btn_quick != null)
            btn_quick.OnToggle += onQuickToggle;
    }

	void Update () {
	
	}

    /// <summary>
    /// Saves the text layout before the first spin, so later label moves have positions to return
    /// to. This method expects onSpin to have a subscriber.
    /// </summary>
    protected virtual void spinPressed()
    {
        if (!defaultTextLayoutIsSaved)
        {
            updateTextualPositions();
        }
        
        onSpin(e_spinSpeed);
    }



    public virtual void ShowAutoSpin()
    {

        if (!defaultTextLayoutIsSaved)
        {
            updateTextualPositions();
        }
        isAutoSpinShown = true;

        this.HeadText.gameObject.transform.position = headTextPositionVar;

        AutoSpinText.SetText(string.Empty);

        HeadText.transform.position = autoSpinTextPositionVar;
        HeadText.SetText(Utils.LocalisedStrings.COLLECT);

        AutoSpinParticles.Play();
    }

    public virtual void StopAutoSpin() {
        isAutoSpinShown = false;

        AutoSpinParticles.Stop();

        this.HeadText.gameObject.transform.position = headTextPositionVar;

        AutoSpinText.SetText(Utils.LocalisedStrings.AUTO);
        HeadText.SetText(Utils.LocalisedStrings.SPIN);
    }

	/// <summary>
	/// Runs only while the press lasts. onSpinUp stops it, so a release within the hold time leaves
	/// only the click, while a longer hold exits the press and raises onAutoSpin. With the default
	/// of 1 s, a 0.6 s tap spins and a 1.2 s hold starts auto-spin.
	/// </summary>
	protected virtual IEnumerator AutoSpinCoroutine() {
        yield return new WaitForSeconds(HoldDownDurationForAutoSpin);

        UIButton.Exit();
        onAutoSpin();
	}

    protected virtual void onSpinUp()
    {
        StopCoroutine(autoSpinCoroutine);
    }

    /// <summary>
    /// Triggered when mouse down on the button. Starts autospin coroutine
    /// </summary>
    void onSpinDown() {
        if (!isAutoSpinShown)
        {
            autoSpinCoroutine = AutoSpinCoroutine();
            StartCoroutine(autoSpinCoroutine);
        }
            
    }

    public virtual void updateTextualPositions() {
        if (!defaultTextLayoutIsSaved)
        {
            setDefaultTextPositions();
            defaultTextLayoutIsSaved = true;
        }
    }


    /// <summary>
    /// Only COLLECT and SPIN move the labels; any other text replaces the head text and leaves the
    /// positions alone.
    /// </summary>
    public virtual void SetButtonText(string text)
    {
        this.HeadText.SetText(text);

        switch (text)
        {

            case Utils.LocalisedStrings.COLLECT:

                if (isAutoSpinShown) {

                    AutoSpinText.SetText(string.Empty);
                }
                else {

                    AutoSpinText.SetText(string.Empty);
                }
                HeadText.transform.position = autoSpinTextPositionVar;
                break;

            case Utils.LocalisedStrings.SPIN:
                {
                    AutoSpinText.SetText(Utils.LocalisedStrings.AUTO);
                    HeadText.gameObject.transform.position = headTextPositionVar;
                    break;
                }
        }
    }

    /// <summary>
    /// The centred spot keeps the head text's x and z but takes the button's y. For example, a head
    /// text at (0, 30, -1) on a button at y 0 gives (0, 0, -1).
    /// </summary>
    void setDefaultTextPositions()
    {
        headTextPositionVar = HeadText.gameObject.transform.position;

        autoSpinTextPositionVar = new Vector3(
                            headTextPositionVar.x,
                            this.UIButton.gameObject.transform.position.y,
                            headTextPositionVar.z);
    }

    public virtual SPIN_SPEED_SETTINGS getChosenSpinSpeed () {

        return e_spinSpeed;
    }

    protected void onQuickToggle(tk2dUIToggleButton btn) {

        if (btn_quick.IsOn)
            e_spinSpeed = SPIN_SPEED_SETTINGS.QUICK;
        else
            e_spinSpeed = SPIN_SPEED_SETTINGS.DEFAULT;

        if (spinSpeedChanged != null)
            spinSpeedChanged(e_spinSpeed);
    }
}
