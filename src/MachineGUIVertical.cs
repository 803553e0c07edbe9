/*
 * Adds a separate auto-spin button to the machine GUI and keeps it in step with the spin button
 * through one flag. showAutoSpin sets f_isAutoSpinInProgress and lights the button, and
 * disableAutoSpin clears both. While the flag is set, spin presses are dropped and spin-state
 * changes leave the auto-spin button enabled, so a second press reaches onAutoSpinPressed and ends
 * auto-spin.
 */
using UnityEngine;
using MelriRia;

public class MachineGUIVertical : MachineGUI
{
		public AutoSpinButton AutoSpinBtn;

		/// <summary>
		/// Set only by showAutoSpin and cleared only by disableAutoSpin.
		/// </summary>
		protected bool f_isAutoSpinInProgress = false;

		public GameObject payTableForGroundGO;


		#region Lifetime:

		protected override void Start()
		{
				base.Start();
        
				AutoSpinBtn.onPress += onAutoSpinPressed;
		}

		/// <summary>
		/// Only onSpin is subscribed here; auto-spin presses come from AutoSpinBtn, which Start
		/// hooks.
		/// </summary>
		protected override void initSpinButton()
		{
				spinButton.onSpin += SpinPressed;
		}

		#endregion


		#region Button events

		public override void SpinPressed(SPIN_SPEED_SETTINGS speed)
		{
				if (!f_isAutoSpinInProgress) {
						base.SpinPressed(speed);
				}
		}


		public override void setButtonsToInSpinState(bool  isInSpin
		                                             , MelriRia.MachineType machineType
		                                             , bool    enableStopSpin)
		{
				base.setButtonsToInSpinState(isInSpin, machineType, enableStopSpin);
        
				if (isInSpin) {
						if (!f_isAutoSpinInProgress)
								MelriRia.Tools.disableButton(AutoSpinBtn.UIButton, "Spin Button");
				} else if (!f_isAutoSpinInProgress)
						MelriRia.Tools.enableButton(AutoSpinBtn.UIButton, "Auto Spin Button");
		}


		private void onAutoSpinPressed()
		{
				// The machine shows auto-spin itself when it starts it; mid-spin the press only stops the reels.
				if (!f_isAutoSpinInProgress) {
						onAutoSpin();
						return;
				}

				disableAutoSpin();
				onAutoSpinStopped();
		}

		#endregion



		#region Autospin methods:

		public override void showAutoSpin()
		{
				f_isAutoSpinInProgress = true;
				AutoSpinBtn.SetParticleState(true);
				AutoSpinBtn.setButtonPressedState(true);
		}


		public override void disableAutoSpin()
		{
				f_isAutoSpinInProgress = false;
				AutoSpinBtn.SetParticleState(false);
				AutoSpinBtn.setButtonPressedState(false);
		}

		#endregion
}
