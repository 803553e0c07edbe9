/*
 * Runs a free-spins win screen. Construct stores the settings, win and callback, and writes the
 * win amount into the free-spins text. Start hooks the close button and replaces the spin sound
 * with the win theme. Pressing close starts closing the Screen and reports the win at once; when
 * closing finishes, onClosePressed runs and the spin sound resumes.
 */
using System;
using UnityEngine;

namespace MelriRia{
	[RequireComponent(typeof(Screen))]
	public class WinScatterScreen : MonoBehaviour, IScatterWinScreen{
		public Action onClosePressed;
		public tk2dUIItem m_CloseButton;
		public GameObject TextFreeSpinsObject;
		private ITextComponent txtFreeSpins;
		private Screen screen;
		private string machineTag;
		private bool hasScatterSound;
		private Action<IWin> onScatterWinComplete;
		private IWin win;

		public void Construct (MachineSettings machineSettings, IWin win, Action<IWin> onComplete){
			machineTag = machineSettings.MACHINE_TAG;
			hasScatterSound = machineSettings.HAS_SCATTER_SOUND;
			txtFreeSpins = (ITextComponent) TextFreeSpinsObject.GetComponent(typeof(ITextComponent));
						
			this.onScatterWinComplete = onComplete;
			this.win = win;
			
			// The cast drops any fraction of the win amount. This must follow the txtFreeSpins
			// assignment above, because the setter writes through it.
			FreeSpins = (int) win.getWinAmount();
		}
		
		
		void Start(){
			screen = GetComponent<Screen> ();
			m_CloseButton.OnClick += onClose;
			
			SoundManager.sharedManager().stopSpinSound();
            SoundManager.sharedManager().playEffect(ResourceManager.sharedManager.LoadSound("PopUps/FreeSpin_WinScreen_Theme", machineTag));
		}		
		
		public int FreeSpins {
			// Reads the count back from the displayed text, so int.Parse throws a FormatException
			// if that text is not an integer.
			get { return int.Parse(txtFreeSpins.text); }
			set { txtFreeSpins.text = value.ToString(); }
		}		

		private void onClose () {
			screen.Close (onCloseComplete);
			if(this.onScatterWinComplete != null)
				onScatterWinComplete(win);
		}
		
		private void Update(){
		}
		
		private void onCloseComplete () {
			if (onClosePressed != null)
				onClosePressed ();

			SoundManager.sharedManager().playSpinSound();
			
		}	
	}
	
}
