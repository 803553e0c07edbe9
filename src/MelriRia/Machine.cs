/*
 * Runs one slot-machine stage as a Unity component. Awake builds or finds the GUI. Start creates
 * the jackpot data, picks a cascading or regular spin service, creates the reel view, and
 * subscribes handlers to view, GUI, ad and app events, so setPlayer must be called before Start. A
 * spin flows from spin() to performSpin, which charges through spinService.spin and passes the
 * result to machineView.show; view callbacks then update the GUI, and each special win pauses the
 * view until its screen closes and calls Continue. Bet index, line count, hasStarted,
 * winAmountOnGUI and the FIFO pauseQueue of popups are shared by all these handlers.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Linq;

namespace MelriRia
{
	/// <summary>
	/// Awake reads MachineSettings with GetComponent, so these attributes make Unity add the
	/// settings components whenever Machine is added.
	/// </summary>
	[RequireComponent (typeof (MachineStageSettings))]
	[RequireComponent (typeof (MachineSettings))]
	public class Machine : AbstractStage {
		/// <summary>
		/// When left unassigned in the inspector, Awake fills this by instantiating
		/// machineGUIPrefab, or the menu prefab when settings.data.useMenuPrefab is set.
		/// </summary>
		public MachineGUI machineGUI;
		public GameObject machineGUIPrefab;
		/// <summary>
		/// Optional. getIBackgroundChanger returns null when it is unset, and Start uses it as the
		/// wild dragon background when the GUI has no backgroundImage.
		/// </summary>
		public GameObject Background;
		
		//Services
		private ISpinService spinService;
		private MachineView machineView;
		private MachineSettings settings;
		/// <summary>
		/// Created in Start for this machine's tag. It holds the plain jackpot and the bronze,
		/// silver and gold progressive pools that Update raises and DisplayJackpotWin resets.
		/// </summary>
		private MachineData data;
		
		/// <summary>
		/// Set by spinPressed and by a speed change during auto spin, and passed to
		/// machineView.show on every spin.
		/// </summary>
		private SPIN_SPEED_SETTINGS manualSpinSpeed;
		private LineSystem lineSystem;
		/// <summary>
		/// Index into settings.GetPossibleBets(player level). Start restores it from the player's
		/// last bet index and raises it to the index of MINIMUM_BET if it is lower.
		/// </summary>
		private int betIndex;
		/// <summary>
		/// Kept between 1 and NUMBER_OF_LINES by the line handlers. getLines returns it only when
		/// line control is enabled.
		/// </summary>
		private int numOfLines;
		private bool linesEnabled;
		private Player player;
		
		private DebugMenu debugMenu;
		
		/// <summary>
		/// True from performSpin until spinEnded. While it is set, addPauseLauncher only enqueues,
		/// spin() treats a press as stop or auto-spin end, and a new sliding offer starts disabled.
		/// </summary>
		private bool hasStarted;
		/// <summary>
		/// Set when a stop or an auto-spin end has been requested for the running spin. Cleared by
		/// onStopSpinAvailableToPerform and when performSpin starts a new spin.
		/// </summary>
		private bool _isPerformingStopSpin;
		/// <summary>
		/// Copied from settings.ENABLE_STOP_SPIN in Start. It selects which of the two decision
		/// tables spin() uses.
		/// </summary>
		private bool isSpinStopPossible;
		/// <summary>
		/// Running win total shown in the win label for the current spin. performSpin resets it to
		/// 0, and every win handler adds its amount and pushes the new total to the GUI.
		/// </summary>
		private long winAmountOnGUI;
		/// <summary>
		/// Guards closeBonusScreen so it only ends a bonus that DisplayBonus has actually opened.
		/// </summary>
		private bool isBonusScreenDisplaying;
		private BonusWin bonusWin;
		private bool isAutoSpinOn;
		/// <summary>
		/// Both timers accumulate Time.deltaTime in Update and keep the remainder after each
		/// interval fires.
		/// </summary>
		private float jackpotDisplayTimeCounter;
		private float jackpotRiseTimer;
		/// <summary>
		/// Taken from settings in Start. On a level-up that unlocks bets, processLevel either jumps
		/// to the new top bet or only shows the new-max-bet hint.
		/// </summary>
		private bool shouldAutoRaiseBet;
		
		/// <summary>
		/// Maps (reel index, row index) to the wild overlay object kept in front of that cell while
		/// wilds stick. Created in Start and emptied when sticking ends.
		/// </summary>
		public Dictionary<Vector2, GameObject> StickyWildSymbols;
		
		/// <summary>
		/// Tag passed to Pause and Continue for flying-sack displays so that their resume matches
		/// their own pause.
		/// </summary>
		private readonly string flyingSackPauseTag = "MACHINE";
		
		/// <summary>
		/// Popups waiting for a pause spot. The head stays queued while its screen is open and is
		/// dequeued only from its close callback, so only one runs at a time.
		/// </summary>
		private Queue<ScreenLauncher> pauseQueue = new Queue<ScreenLauncher>();
		
		private MachineTableDimensions machineTableDimensions;
		
		private DynamicNoMoreCoins machineNoMoreCoins;
		
		private SlidingOffer slidingOffer;
		
		/// <summary>
		/// Filled in Start from the side-experience flags. Every spin start, spin end, win and exit
		/// callback walks the list in the order the entries were added.
		/// </summary>
		List<ISideExperienceDisplayer> sideExperienceLists = new List<ISideExperienceDisplayer> ();
		
		/// <summary>
		/// Shown in a plain alert by openNoMoreCoins when neither the dynamic offer nor the coin
		/// store can be displayed.
		/// </summary>
		public static readonly string NO_MORE_COINS_TEXT = "Uh oh, you don’t have \nenough coins!";
		
		/// <summary>
		/// Both animators stay null unless enabled in settings.SpecialEffects, and every caller
		/// checks for null before using them.
		/// </summary>
		IExperienceGainAnimation experienceGainAnimation;
		ILineWinGainAnimation lineWinGainAnimator;
		
		/// <summary>
		/// Start dereferences player right away, so this must run before Start.
		/// </summary>
		public override void setPlayer(Player player)		{
			this.player = player;
		}
		
		/// <summary>
		/// MACHINE_TAG doubles as the resource request tag for every prefab and sound this class
		/// loads.
		/// </summary>
		public override String getStageName() {
			return settings.MACHINE_TAG;
		}

		/// <summary>
		/// Handles displaying a specific winnig type.
		/// </summary>
		/// <param name="win">Win to display</param>
		private void onWin(IWin win) {
			// Every branch except SIDE_EXPERIENCE pauses the view before starting its display
			// coroutine; the matching Continue comes from that display's close callback.
			// FLYING_SACK uses the tagged pause so that only onFlyingSackEnd resumes it.
			if(win.getWinType() == WIN_TYPE.SCATTER) {
				machineView.Pause();
				StartCoroutine (DisplayScatter(win));
				
				// For scatter wins the win amount is a free-spin count, the same count
				// showWinScatter casts to int and subtracts from the free spins.
				var parameters = new Dictionary<string, string>{{"won_free_spins", win.getWinAmount().ToString()}};
				AnalyticsManager.sharedManager().reportEventWithStandardParameters(AnalyticsManager.CATEGORY_SCATTER, parameters);
			} else if(win.getWinType() == WIN_TYPE.BONUS) {
                machineView.Pause();
				// Kept in a field so closeBonusScreen can read the bonus score if the bonus is
				// ended from outside.
				bonusWin = (BonusWin)win;
				StartCoroutine (DisplayBonus(bonusWin.getBonusScore()));
			} else if(win.getWinType() == WIN_TYPE.JACKPOT) {
				machineView.Pause();
				var deplayedJackpot = win as JackpotWin;
				StartCoroutine (DisplayJackpotWin (deplayedJackpot));
				var parameters = new Dictionary<string, string> {
					{"amount", win.getWinAmount().ToString()}
				};
				AnalyticsManager.sharedManager().reportEventWithStandardParameters(AnalyticsManager.CATEGORY_MACHINE_WIN_JACKPOT, parameters);
			} else if(win.getWinType() == WIN_TYPE.BIG_WIN) {
				machineView.Pause();
				var bigWin = (BigWin)win;
				StartCoroutine (DisplayBigWin(bigWin));
				
				var parameters = new Dictionary<string, string> {
					{"amount", bigWin.getWinAmount().ToString()}
				};
				AnalyticsManager.sharedManager().reportEventWithStandardParameters(AnalyticsManager.CATEGORY_MACHINE_WIN_BIGWIN, parameters);
			}
			else if(win.getWinType() == WIN_TYPE.LEVEL_UP) {
				machineView.Pause();
				StartCoroutine (DisplayLevelUp(win.getWinAmount()));
				
				var parameters = new Dictionary<string, string> {
					{"new_level", player.getLevel().ToString()}
				};
				AnalyticsManager.sharedManager().reportEventWithStandardParameters(AnalyticsManager.CATEGORY_MACHINE_WIN_LEVELUP, parameters);
			} else if(win.getWinType() == WIN_TYPE.FLYING_SACK){
				var flyingSack = (FlyingSackWin) win;
				// The tagged pause is released in onFlyingSackEnd, or in showFlyingSack when no
				// sack prefab is found.
				machineView.Pause(flyingSackPauseTag);
				StartCoroutine(DisplayFlyingSack(win.getWinAmount(), flyingSack.getSackWinType()));
				
				var parameters = new Dictionary<string, string> {
					{"amount", win.getWinAmount().ToString()}
				};
				AnalyticsManager.sharedManager().reportEventWithStandardParameters(AnalyticsManager.CATEGORY_MACHINE_WIN_FLYING_SACK, parameters);
			} else if(win.getWinType() == WIN_TYPE.SIDE_EXPERIENCE){
				// Every displayer gets the incremental win-gain callback, but only those that
				// report a side experience for this win pause the view. Each displaying one
				// resumes the view from its own completion callback after adding its amount to the
				// win label.
				foreach(var displayer in sideExperienceLists){
					displayer.SetOnDisplayWinGain((long winGain) => 
					{
						winAmountOnGUI += winGain;
						machineGUI.setWinAmount(winAmountOnGUI);	
					});
					if(displayer.hasSideExperienceToDisplay(win)){
						machineView.Pause();
						displayer.DisplaySideExperience(win, (long winAmount) => 
						{
							winAmountOnGUI += winAmount;	
							machineGUI.setWinAmount(winAmountOnGUI);	
							machineView.Continue();
						});
					}
				}
			}
		}
		
		/// <summary>
		/// Looks up any component implementing IBackgroundChanger on Background. Returns null when
		/// Background is unset or carries no such component.
		/// </summary>
		IBackgroundChanger getIBackgroundChanger(){
			if(Background != null){
				return (IBackgroundChanger)(Background.GetComponent (typeof(IBackgroundChanger))); 
			}
			return null;
		}
		
		IEnumerator DisplayJackpotWin (JackpotWin jackpot)
		{
			// After a 2 second delay the jackpot screen opens, and its close callback resumes the
			// view.
			yield return new WaitForSeconds(2f);
			
			AbstractJackpotWinScreen.Create (settings.MACHINE_TAG, this.gameObject, jackpot.getWinAmount (), 
				() => { machineView.Continue (); }
				);
			
			// The amount goes into the win label right away instead of waiting for the screen to
			// close.
			winAmountOnGUI += jackpot.getWinAmount ();
			machineGUI.setWinAmount (winAmountOnGUI);
			
			// Resets only the pool that was won to its configured initial value. For example, a
			// GOLD win sets data.GoldJackpot back to the gold initialJackpot and refreshes its
			// label, while bronze and silver keep their risen values.
			if (settings.PROGRESSIVE_JACKPOT_CONFIGURATION.hasProgressiveJackpot) {
				foreach (var currProgressiveJackpot in settings.PROGRESSIVE_JACKPOT_CONFIGURATION.progressiveJackpots) {
					if (jackpot.JackpotType == currProgressiveJackpot.jackpotType) {
						switch (currProgressiveJackpot.jackpotType) {
						case eJackpotType.BRONZE:
							data.BronzeJackpot = currProgressiveJackpot.initialJackpot;
							machineGUI.setProgressiveJackpotAmount (currProgressiveJackpot.jackpotType, data.BronzeJackpot);
							break;
						case eJackpotType.SILVER:
							data.SilverJackpot = currProgressiveJackpot.initialJackpot;
							machineGUI.setProgressiveJackpotAmount (currProgressiveJackpot.jackpotType, data.SilverJackpot);
							break;
						case eJackpotType.GOLD:
							data.GoldJackpot = currProgressiveJackpot.initialJackpot;
							machineGUI.setProgressiveJackpotAmount (currProgressiveJackpot.jackpotType, data.GoldJackpot);
							break;
						}
					}
				}
			} else {
				// With no progressive configuration, the single jackpot restarts from its initial
				// value.
				data.Jackpot = settings.JACKPOT_CONFIGURATION.initialJackpot;
			}
		}
		
		IEnumerator DisplayLevelUp(long winAmount){
			SoundManager.sharedManager().playLevelUpSound(settings.MACHINE_TAG);
			
			// In scene mode the additive scene load is awaited before the screen is created.
			if(settings.data.useScenesInsteadOfScreens)
			{
				yield return Application.LoadLevelAdditiveAsync(MachineStageSettings.LEVEL_UP_SCENE_NAME);
			}

			// The level shown is getLevel()+1 because player.levelUp only runs later, inside
			// processLevel in the close callback.
			AbstarctLevelUpScreen.Create(settings.data.useScenesInsteadOfScreens, player.getLevel() + 1, winAmount, settings.MACHINE_TAG, delegate 
			                             { 
				// On close, in order: ads, the level-up through processLevel, the reward winAmount
				// credited to both the real and the displayed balance, resuming the view, and
				// restarting the spin sound.
				AdManager.instance.ShowInterstitial(AdManager.LEVEL_UP_PLACEMENT, true); 
				AdManager.instance.showPromotion(AdManager.LEVEL_UP_PLACEMENT); 
				processLevel(); 
				player.addBalance(winAmount); 
				machineGUI.addToDisplayedBalance(winAmount); 
				machineView.Continue();
            	SoundManager.sharedManager().playSpinSound();
			});
			yield return null;
		}
		
		IEnumerator DisplayBigWin(BigWin bigWin) {
			// The zero-second wait defers the big-win display by at least one frame before
			// showBigWin runs.
			yield return new WaitForSeconds (0);
			yield return StartCoroutine(showBigWin(bigWin.getWinAmount(), bigWin.getBigWinType()));
		}
		
		IEnumerator DisplayFiveOfAKind()
		{
			// Uses its own pause tag, which the screen's onClose releases, so this pause is
			// independent of the untagged pauses other wins use.
			machineView.Pause(FIVE_OF_A_KIND_PAUSE_TAG);
			yield return new WaitForSeconds(0f);
			var FiveOfAKindScreenPrefab = ResourceManager.sharedManager.LoadPrefab(settings.data.fiveOfAKindPrefabName, settings.MACHINE_TAG);
			var FiveOfAKindScreenInstance = Instantiate(FiveOfAKindScreenPrefab);
			var fiveOfAKindScreen = FiveOfAKindScreenInstance.GetComponent<Screen>();
			fiveOfAKindScreen.onClose += (Screen s)=>
			{
				machineView.Continue(FIVE_OF_A_KIND_PAUSE_TAG);	
			};
			// Parenting to the machine object ties the screen's lifetime to the machine's
			// hierarchy.
			FiveOfAKindScreenInstance.transform.parent = this.gameObject.transform;
		}
		
		public void closeBonusScreen() {
			// Does nothing unless DisplayBonus has set the flag. Otherwise it ends the bonus with
			// the stored score through the same path the bonus's own callback uses.
			if(isBonusScreenDisplaying) {
				SoundManager.sharedManager().crossInSpinSound();
				onBonusEnded (bonusWin.getBonusScore());
			}
		}
		
		IEnumerator DisplayBonus(int score) {
			// Sliding offers stay suspended until onBonusEnded resumes them.
			AdManager.instance.PauseShowingSlidingOffers ();
			
			yield return new WaitForSeconds (2);
			
			var availableBonusPrefab = ResourceManager.sharedManager.LoadPrefab(StaticConfig.BONUS_PREFAB_NAME, settings.MACHINE_TAG);
			var avilableBonusObj = Instantiate(availableBonusPrefab);
			var avilableBonus = (IBonus) avilableBonusObj.GetComponent<AbstractBonus>();
			avilableBonus.ShouldShowInstructions = false;

			// Instructions are shown only for the player's first bonus. The seen flag is saved
			// right away, before the bonus is played.
			if(! player.hasSeenBonus()){
				avilableBonus.ShouldShowInstructions = true;
				player.setHasSeenBonus(true);
			}
			
			isBonusScreenDisplaying = true;
			if(debugMenu != null){
				debugMenu.SkipBonusButtonState(true);
				debugMenu.bonusScreen = avilableBonusObj.GetComponent<Screen>();
			}
			avilableBonus.SetResourceRequestTag(settings.MACHINE_TAG);
            avilableBonus.SetBonusDenominator (settings.LOWEST_BONUS_DENOMINATION);
			// The bonus calls onBonusEnded with its final score when it finishes.
			avilableBonus.StartBonus (score, onBonusEnded);
		}
		
		void onBonusEnded(int bonusScore){
			AdManager.instance.ContinueShowingSlidingOffers ();
			isBonusScreenDisplaying = false;
			if(debugMenu != null){
				debugMenu.SkipBonusButtonState (false);
			}
			// The spin service folds the bonus score into the current result, and the view is
			// switched to that updated result. The view stays paused until the win-bonus screen
			// from showBonusWin closes.
			ISpinResult result = spinService.addBonusToSpinResult(bonusScore);
			machineView.changeSpinResult(result);
			
			var parameters = new Dictionary<string, string> {
				{"amount", bonusScore.ToString()}
			};
			AnalyticsManager.sharedManager().reportEventWithStandardParameters(AnalyticsManager.CATEGORY_MACHINE_WIN_BONUS, parameters);
			
			showBonusWin(result.bonusResult.bonusWin);
		}
		
		IEnumerator DisplayFlyingSack(long winAmount, SackWinType winType){
			// The sack appears after a 1 second delay; the tagged pause from onWin is still held.
			yield return new WaitForSeconds(1.0f);
			showFlyingSack(winAmount, winType);
		}
		
		IEnumerator DisplayScatter(IWin win) {
			yield return new WaitForSeconds (2);
			machineView.setScatterEffect(true);
			if(settings.HAS_SCATTER_SOUND) {
				// A difference of zero means this scatter's spins are all the free spins there
				// are, so free-spin mode is starting. For example, 10 current with a win of 10
				// gives 0 and switches the music, while 15 current with a win of 10 gives 5 and is
				// a retrigger.
				if(spinService.getCurrentFreeSpins() - win.getWinAmount() == 0) {
					SoundManager.sharedManager().stopSpinSound();
					SoundManager.sharedManager().changeBackgroundMusic(ResourceManager.sharedManager.LoadSound(StaticConfig.SCATTER_BG_MUSIC, settings.MACHINE_TAG));
				}
			}
			// Started without waiting, so this coroutine ends while showWinScatter continues on
			// its own.
			StartCoroutine(showWinScatter(win));
		}
		
		IEnumerator showWinScatter(IWin win) {
			// Retrigger path: free spins were already running before this win, so no screen is
			// shown.
			if(settings.data.scatterConfiguration.hasRetrigger) {
				if(spinService.getCurrentFreeSpins() - win.getWinAmount() > 0) {
					// A configured retrigger count replaces the awarded count. For example, 15
					// current with a win of 10 and freeSpinsRetrigger of 5 becomes 15 - 10 + 5 =
					// 10.
					if(settings.data.scatterConfiguration.freeSpinsRetrigger > 0) {
						spinService.decreaseFreeSpinsFromSpinResult((int)win.getWinAmount());
						machineGUI.addedFreeSpinsAnimation(settings.data.scatterConfiguration.freeSpinsRetrigger);
						spinService.addFreeSpinsToSpinResult(settings.data.scatterConfiguration.freeSpinsRetrigger);
					} else {
						machineGUI.addedFreeSpinsAnimation((int)win.getWinAmount());
					}
					// After the animation's 0.5 second head start, the label is updated and the
					// view resumes. The yield break skips the screen path below.
					yield return new WaitForSeconds(0.5f);
					machineGUI.setFreeSpins(spinService.getCurrentFreeSpins());
					machineView.Continue();
					yield break;
				}
			}
			
			// Throws InvalidCastException if a SCATTER-typed win is not a ScatterWin.
			ScatterWin scatter = (ScatterWin) win;
			
			if(settings.data.useScenesInsteadOfScreens)
			{
				yield return Application.LoadLevelAdditiveAsync(settings.data.scatterConfiguration.scatterSceneName);
			}
			
			// When the screen closes, the scatter's decrease is applied before its additional
			// spins, the label is refreshed, the background is switched, and the view resumes.
			ScatterWinScreenFactory.Create (settings, win, gameObject, (IWin scatterWin) => {
				spinService.decreaseFreeSpinsFromSpinResult (scatter.DecreaseFreeSpins);
				spinService.addFreeSpinsToSpinResult (scatter.AdditionalFreeSpins);
				machineGUI.setFreeSpins (spinService.getCurrentFreeSpins ());
				IBackgroundChanger backgroundChanger = getIBackgroundChanger ();
				if (backgroundChanger != null) {
					backgroundChanger.ChangeBackground ();
				}
				machineView.Continue ();
			});
		}
		
		private void onSpinResultDisplay(ISpinResult spinResult) {
			// Only the first line win with exactly five symbols opens the screen, because of the
			// break; five BONUS or five SCATTER symbols are skipped since those wins have their
			// own screens.
			if(settings.HAS_FIVE_OF_A_KIND_SCREEN) {
				foreach (var lineWin in spinResult.lineWinsList) 
				{
					if (lineWin.winningSymbols.Count == 5)
					{
						if (lineWin.symbolType == OddsData.SYMBOLS.BONUS)			// don't display five bonuses if is a bonus game
							continue;
						if (lineWin.symbolType == OddsData.SYMBOLS.SCATTER)			// dont displat five scatters if is a scatter
							continue;
						
						StartCoroutine(DisplayFiveOfAKind());
						break;
					}
				}
			}
			
			// The animator may report the line win in parts through its callback. Without it, the
			// whole line win is added to the label at once.
			if (lineWinGainAnimator != null) {
				lineWinGainAnimator.ShowLineWinGain (spinResult.lineWinAmount, (long win) => {
					winAmountOnGUI += win;
					machineGUI.setWinAmount (winAmountOnGUI);
				});
			} else {
				winAmountOnGUI += spinResult.lineWinAmount;
				machineGUI.setWinAmount (winAmountOnGUI);
			}
			
			if(spinResult.lineWinAmount > 0) {
				// Integer division by the per-line bet, not the total bet. For example, a line win
				// of 500 at a bet of 20 gives 25, which then picks the small, medium or large
				// sound against the result's two thresholds. Random sounds, when enabled, replace
				// that choice.
				long numOfBetsPaid = spinResult.lineWinAmount / getBet();
				string soundName = string.Empty;
				if(settings.data.useRandomWinSounds) {
					soundName = getRandomWinSound();
				} else if(numOfBetsPaid <= spinResult.lowPayoutThreshold) {
					soundName = StaticConfig.WIN_SMALL_SOUND;
				} else if (numOfBetsPaid <= spinResult.highPayoutThreshold) {
					soundName = StaticConfig.WIN_MEDIUM_SOUND;
				} else {
					soundName = StaticConfig.WIN_LARGE_SOUND;
				}
				SoundManager.sharedManager().playEffect(ResourceManager.sharedManager.LoadSound(soundName, settings.MACHINE_TAG));
			}
		}
		
		private void displayMachinesUnlocked(){
			// Only the first newly unlocked machine gets a popup, and none is shown when that
			// machine is the current one.
			var newMachinesAvailable = StageUnlock.getNewMachinesUnlockedForPlayer(player);	
			if(0 < newMachinesAvailable.Count){
				var machineName = newMachinesAvailable[0];
				if(machineName != settings.MACHINE_TAG){
					// Queued, so the popup waits for a pause spot or for earlier popups to close.
					addPauseLauncher(
						StaticConfig.STAGE_UNLOCK_PREFAB_NAME, 
						delegate(Screen screen) {
							// The lobby data is always updated; the player-preferences record is
							// written only for stages whose requirement includes a balance above
							// zero.
							var requirements = GameConfig.data.STAGES_REQUIREMENTS.Find((x) => { return x.stageName.Equals (machineName); });
							LobbyPersistentData.instance.SetStageUnlocked(machineName);

							if (requirements.requiredBalance > 0) {
								StageUnlock.setStageUnlockedToPlayerPreferences (machineName);
							}

							StageUnlock stageUnlock = screen.GetComponent<StageUnlock> ();
							stageUnlock.Construct (machineName, player, 
							                       delegate() {} 	//nothing
							                       );
							// Leaving goes through OnExitStage. Confirming runs the
							// side-experience cleanup and switches stage; cancelling resets the
							// unlock screen.
							stageUnlock.onWillChangeStage += 
								delegate(string stageName) { 
									OnExitStage (delegate (bool shouldExitStage) {
										if (shouldExitStage) {
											CleanupBeforeExit ();
											stageUnlock.changeStage (stageName); 
										} else {
											stageUnlock.Reset ();
										}
									});
								};
						}
						);
				}
		  	}
		}
		
		private string getRandomWinSound() {
			// An empty list falls back to the small win sound.
			if(settings.RANDOM_SOUNDS_LIST.Count == 0) {
				return StaticConfig.WIN_SMALL_SOUND;
			}
			
			// The integer Random.Range excludes its upper bound, so the index runs from 0 to
			// Count-1.
			return settings.RANDOM_SOUNDS_LIST[UnityEngine.Random.Range(0, settings.RANDOM_SOUNDS_LIST.Count)];
		}
		
		private void processLevel() {
			// Does nothing unless the player has reached the next level. Every actual level-up
			// also ends auto spin through the call at the end.
			if(LevelComponent.shouldLevelUp(player)) {
				player.levelUp();
				machineGUI.setScore(player.getScore(), player.getLevel());
				machineGUI.setLevel(player.getLevel());
				// Bet unlocks are applied only when no free spins remain, so the bet does not
				// change during free spins.
				if(spinService.getCurrentFreeSpins() <= 0) {
					if(LevelComponent.hasBetUnlock(player.getLevel())) {
						if(shouldAutoRaiseBet) {
							int minimumBetIndex = LevelComponent.getMinimumIndexbyAmount(settings.MINIMUM_BET);
							int maximumBetIndex = LevelComponent.getMaxBetIndexForLevel(player.getLevel());
							// Jumps to the new top index only when it is above the minimum-bet
							// index. Either way the bet labels and buttons are refreshed.
							if(maximumBetIndex > minimumBetIndex) {
								betIndex = maximumBetIndex;
								player.setLastBetIndex(betIndex);
							}
							refreshGUIBetInfo();
							updateBetButtonsState();
						} else {
							machineGUI.showNewMaxBet();
							updateBetButtonsState();
						}
					}
				}
				StopAutoSpin();
			}
		}
		
		private void spinAnimationEnded() {
			// With stop enabled, a manual spin on a NORMAL or CLASSIC machine switches the button
			// from stop back to spin once the reels settle.
			if(isSpinStopPossible){
				if(!isAutoSpinOn && (settings.MACHINE_TYPE == MachineType.NORMAL ||
				   settings.MACHINE_TYPE == MachineType.CLASSIC)){
					machineGUI.EnableSpinButton();
					machineGUI.spinButton.SetButtonText(MachineGUI.SPIN_BUTTON_LABEL_TEXT);
				}
			}
			
			// Refreshes sticky wild overlays for the symbols the reels have just stopped on.
			setStickyWildEffects();
		}
		
		private void spinEnded() {
			// The background restore waits until the free spins are used up.
			if(spinService.getCurrentFreeSpins() <= 0) {
				//restore background
				if(getIBackgroundChanger() != null){
					 getIBackgroundChanger().RestoreBackground();
				}
			}
			Resources.UnloadUnusedAssets();
			
			foreach(var displayer in sideExperienceLists){
				displayer.DisplaySideExperienceOnSpinEnd();
			}
			
			if(slidingOffer != null) {
				slidingOffer.Enable();
			}
			
			machineGUI.setFreeSpins(spinService.getCurrentFreeSpins());
			machineGUI.setBalance(player.getBalance());
			machineGUI.setButtonsToInSpinState(false, settings.MACHINE_TYPE, settings.ENABLE_STOP_SPIN);
			// Cleared before the auto-spin call below so that spin() reaches performSpin instead
			// of treating the call as a stop.
			hasStarted = false;
			updateBetButtonsState();
			compareBetToBalance();
			SoundManager.sharedManager().stopSpinSound();
			
			// Auto spin chains the next spin directly from the end of this one.
			if(isAutoSpinOn) {
				spin();
			}
			
			// Runs after the auto-spin call above, so with auto spin on it is reached after the
			// next spin has already been started.
			if(spinService.getCurrentFreeSpins() == 0) {
				if(settings.data.hasStageUnlockPopup)
				{
					displayMachinesUnlocked();
				}
				machineView.setScatterEffect(false);
				SoundManager.sharedManager().changeBackgroundMusic(ResourceManager.sharedManager.LoadSound(StaticConfig.BG_MUSIC, settings.MACHINE_TAG));
			}
		}
		
		private void compareBetToBalance() {
			ILabelFontChanger betLabelFontChanger;
			// Each label's font changer comes from the label when it is set, and otherwise from
			// the fallback object.
			if (machineGUI.betLabel == null) {
				betLabelFontChanger = (ILabelFontChanger)(machineGUI.betLabelObject.GetComponent (typeof(ILabelFontChanger)));
			} else {
				betLabelFontChanger = (ILabelFontChanger)(machineGUI.betLabel.GetComponent (typeof(ILabelFontChanger)));
			}

			ILabelFontChanger totalBetLabelFontChanger;
			if (machineGUI.totalBetLabel == null) {
				totalBetLabelFontChanger = machineGUI.totalBetLabelObject.GetComponent (typeof(ILabelFontChanger)) as ILabelFontChanger;
			} else {
				totalBetLabelFontChanger = machineGUI.totalBetLabel.GetComponent (typeof(ILabelFontChanger)) as ILabelFontChanger;
			}

			if (betLabelFontChanger != null) {
				// Both labels turn to the disabled colour when the balance cannot cover bet times
				// lines. For example, a balance of 900 with a bet of 100 on 10 lines (1000) is
				// marked disabled.
				if (player.getBalance () < getBet () * getLines ()) {
					betLabelFontChanger.ChangeColorToDisabledBet ();
				} else {
					betLabelFontChanger.RevertColorToEnabledBet ();
				}
			} else {
				LogManager.sharedManager.LogWarnning ("[compareBetToBalance] betLabelFontChanger is null");
			}

			if (totalBetLabelFontChanger != null) {
				if (player.getBalance () < getBet () * getLines ()) {
					totalBetLabelFontChanger.ChangeColorToDisabledBet ();
				} else {
					totalBetLabelFontChanger.RevertColorToEnabledBet ();
				}
			} else {
				LogManager.sharedManager.LogWarnning ("[compareBetToBalance] totalBetLabelFontChanger is null");
			}
		}
		
		private void onStopSpinAvailableToPerform() {
			// The view signals that a stop request can be issued again, which re-enables the spin
			// button logic in Update and in spin().
			_isPerformingStopSpin = false;
		}
		
		private void spinStarted(ISpinResult spinResult) {
			setStickyWildEffects();
			player.increaseEventCounter();
			
			if(experienceGainAnimation != null) {
				// Fill fraction of the current level gained by this spin. For example, a score of
				// 50 where 1000 is needed gives 0.05.
				float fillAmount = (float) ((float) spinResult.score / LevelComponent.getLevelUpNeededScore(player.getLevel()));
				// Captured now and written to the score label only when the animation finishes.
				long currentScore = player.getScore();
				experienceGainAnimation.ShowExperienceGainAnimation(fillAmount, () => {
					machineGUI.setScore(currentScore, player.getLevel());
				});
			} else {
				machineGUI.setScore(player.getScore(),player.getLevel());
			
			}
			
		}
		
		private void Awake(){
			settings = this.GetComponent<MachineSettings> ();
			// The GUI is taken from the inspector, else from machineGUIPrefab, else from the menu
			// prefab when useMenuPrefab is set. Every choice is parented under the machine.
			if (machineGUI == null){
				if(machineGUIPrefab != null){
					machineGUI = Instantiate (machineGUIPrefab).GetComponent<MachineGUI> ();
					machineGUI.transform.parent = transform;
				} else {
					if(settings.data.useMenuPrefab){
						var prefab = ResourceManager.sharedManager.LoadPrefab(SpinMenu.MENU_PREFAB_PATH, settings.MACHINE_TAG);
						GameObject gui = Instantiate(prefab);
						machineGUI = gui.GetComponent<MachineGUI>();
						machineGUI.transform.parent = transform;
						AnchoredCameraSetter cameraAnchor = gui.GetComponent<AnchoredCameraSetter>(); 
#pragma warning disable 618
						cameraAnchor.SetCamera (Camera.main);
#pragma warning restore 618
					}
				}
			}
			
			
			// The coin rain object is created once per machine and parented to it.
			var coinsRainPrefab = ResourceManager.sharedManager.LoadPrefab("CoinsRain", settings.MACHINE_TAG);
			coinsRainPrefab = Instantiate(coinsRainPrefab);
			
			coinsRainPrefab.transform.parent = this.transform;
			if(settings.data.shouldDisableQuickSpin){
				machineGUI.disableQuickSpin();
			}
		}
		
		private void Start() {
			LogManager.sharedManager.Log("Machine Start function");
			SoundManager.sharedManager().LoadSpinSound(settings.MACHINE_TAG);
			// The data must exist before the spin service, which receives it in its constructor.
			data = new MachineData(settings.MACHINE_TAG, settings.data.progressiveJackpotConfiguration);
			if(!data.hasJackpotBeenSet()) {
				if (settings.JACKPOT_CONFIGURATION.hasJackpot) {
					// A jackpot the player already holds is kept only when it is above the
					// configured start. For example, with an initial 1000 a player value of 1500
					// is kept and 800 becomes 1000.
					if(player.hasJackpotSet() && settings.JACKPOT_CONFIGURATION.initialJackpot < player.Jackpot) {
						data.Jackpot = player.Jackpot;
					} else {
						data.Jackpot = settings.JACKPOT_CONFIGURATION.initialJackpot;
					}
				}
			}
			// Progressive pools are seeded from configuration only when the data has none set yet.
			if (settings.data.progressiveJackpotConfiguration.hasProgressiveJackpot && !data.hasProgressiveJackpotBeenSet()) {
				setProgressiveJackpots ();
			}
			// Only CASCADE machines get the cascading service; every other type gets SpinService,
			// which setStickyWildEffects relies on for NORMAL machines.
			if(settings.MACHINE_TYPE == MachineType.CASCADE) {
				spinService = new CascadingSpinService(settings, data);
			}else {
				spinService = new SpinService(settings, data);
			}
			machineTableDimensions = settings.MACHINE_TABLE_DIMENSIONS;
			machineView = MachineView.Create(settings, transform);
			if (settings.MACHINE_TYPE == MachineType.CLASSIC) {
				spinService.lineNumberScoreFactor = 25;
			}
			lineSystem = new LineSystem();
			spinService.setPlayer(player);
			betIndex = player.getLastBetIndex();
			// Brings an older saved bet up to the minimum bet for this machine.
			int minimumBetIndex = LevelComponent.getMinimumIndexbyAmount(settings.MINIMUM_BET);
			if(betIndex < minimumBetIndex) {
				betIndex = minimumBetIndex;
			}
			isSpinStopPossible = settings.ENABLE_STOP_SPIN;
			
			// From here on the view and the GUI drive this class through these handlers.
			machineView.onDisplayResult += onSpinResultDisplay;
			machineView.onWin += onWin;
			machineView.onSpinEnd += spinEnded;
			machineView.onSpinStart += spinStarted;
			machineView.onNextSpinRequest += onNextSpinRequest;
			machineView.onStopSpinAvailable += onStopSpinAvailableToPerform;
			machineView.onSpinAnimationEnd += spinAnimationEnded;
			machineView.onPauseSpot += onPauseSpot;
			
			machineGUI.setMachineSettings(settings);
			machineGUI.onBetDownPressed += betDownPressed;
			machineGUI.onBetUpPressed += betUpPressed;
			machineGUI.onLinesUpPressed += linesUpPressed;
			machineGUI.onLinesDownPressed += linesDownPressed;
			machineGUI.onLinesPressed += linesPressed;
			machineGUI.onMaxBetPressed += maxBetPressed;
			machineGUI.onSpinPressed += spinPressed;
			machineGUI.onSpeedChangedDuringAutoSpin += onSpinspeedChanged;
			machineGUI.onCollectPressed += collectPressed;
			machineGUI.onMoreGamesPressed += moreGamesPressed;
			machineGUI.onOpenStorePressed += pressCoinStore;
			machineGUI.onSettingsPressed += openSettings;
			machineGUI.onPayTableButtonPressed += openPayTable;
			machineGUI.onAutoSpin += onAutoSpin;
			machineGUI.onAutoSpinStopped += StopAutoSpin;
			machineGUI.setBalanceImmediate (player.getBalance ());
			machineGUI.setScore(player.getScore(),player.getLevel());
			machineGUI.setLevel (player.getLevel ());
			
			linesEnabled = settings.ENABLE_LINE_CONTROL;
			numOfLines = (int)settings.NUMBER_OF_LINES;
			// The more-games button is relabelled for the lobby flow that moreGamesPressed uses.
			if(GameConfig.data.HAS_LOBBY){
				machineGUI.setMoreGamesButtonText(MachineGUI.MORE_GAMES_BUTTON_TEXT_LOBBY);
			}
			refreshGUILineInfo();
			updateLineButtonsState();
			refreshGUIBetInfo();
			// Refreshes bet-related buttons after lines and bets are both set, since the total bet
			// depends on both.
			updateBetButtonsState();	// sets all buttons to correct state

			MachineTableDimensions tableDimensions = settings.MACHINE_TABLE_DIMENSIONS;
			// Initial reels come from the spin service so that side experiences can seed from the
			// same result set before the symbols are drawn.
			ResultSet initialResultSet = spinService.getResultSet(tableDimensions.numOfColumns, tableDimensions.numOfRows);
			spinService.addInitialSideExperienceData(initialResultSet);
			machineView.showSymbols(initialResultSet.actualSymbolsArray);
			StickyWildSymbols = new Dictionary<Vector2, GameObject>();
			shouldAutoRaiseBet = settings.SHOULD_AUTO_RAISE_BET;
			
			ResourceManager.sharedManager.onLanguageChange += onLanguageChange;
			// The collect button is tracked whenever the GUI has one.
			if(machineGUI.collectButton != null){
				AppEnvironment.instance.onCollectChange += collectChange;
			}
			// Network interstitials are never subscribed for CLASSIC machines.
			if(settings.MACHINE_TYPE != MachineType.CLASSIC){
				AdManager.instance.onShowNetworkInterstital += onShowInterstital;
			}
			AdManager.instance.onShowPromotion += onShowPromotion;
			AdManager.instance.onSalePromoDisplay += onSalePromoDisplay;
			AppEnvironment.instance.onSpecialGift += onSpecialGift;
			
			LoadingManager.sharedManager().setResourceRequestTag(settings.MACHINE_TAG);
			
			SetupUnirate();
			machineNoMoreCoins = new DynamicNoMoreCoins();
			machineNoMoreCoins.pollServer(player);
			
			// The order of these checks fixes the order of sideExperienceLists and of every
			// callback made over it.
			if(settings.data.sideExperiencesConfiguration.hasPuzzleSideExperience){
				sideExperienceLists.Add(PuzzleSideExperienceDisplayer.Create(gameObject, settings.MACHINE_TAG));
			}
			
			if(settings.data.sideExperiencesConfiguration.hasWildDragonSideExperience){
				GameObject backgroundForWildExperience = machineGUI.backgroundImage;
				if(backgroundForWildExperience == null){
					backgroundForWildExperience = Background;
				}
				sideExperienceLists.Add(WildDragonSideExperienceDisplayer.Create(gameObject, settings, backgroundForWildExperience, machineGUI.symbolsCollection));
			}
			
			if(settings.data.sideExperiencesConfiguration.hasExpandedWilds){
				sideExperienceLists.Add(WildExpandedSideExperienceDisplayer.Create(gameObject, settings));
			}
			
			if(settings.data.sideExperiencesConfiguration.hasWildMultiplierSideExperience){
				sideExperienceLists.Add(WildMultiplierSideExperienceDisplayer.Create(gameObject, settings));
			}
			
			if(settings.data.sideExperiencesConfiguration.hasMatchAnySideExperience){
				sideExperienceLists.Add(MatchAnySideExperienceDisplayer.Create(gameObject, settings));
			}
			
			if(settings.data.sideExperiencesConfiguration.hasSymbolSideBarSideExperience){
				sideExperienceLists.Add(SymbolSideBarSideExperienceDisplayer.Create(gameObject, settings.MACHINE_TAG, machineGUI.getWinTextPosition()));
			}
			
			if(settings.data.sideExperiencesConfiguration.hasCoinRain){
				sideExperienceLists.Add(new CoinRainDisplayer(settings.MACHINE_TAG));
			}
			
			if(settings.data.sideExperiencesConfiguration.hasFreeSpinsConstReelChangeSideExprerience){
				sideExperienceLists.Add(FreeSpinsConstReelChangeDisplayer.Create(gameObject, settings));
			}
			
			if(settings.SpecialEffects.hasExperienceGainAnimation) {
				experienceGainAnimation = new StarsExperienceGainAnimation(machineGUI.getSpinButtonPosition(), machineGUI.getLevelStarTransform(), settings.MACHINE_TAG);
			}
			
			if(settings.SpecialEffects.showLineWinAmount) {
				lineWinGainAnimator = new LineWinGainAnimator(machineGUI.getWinTextPosition(), settings.MACHINE_TAG);
			}
			
			foreach(var sideExperienceDisplayer in sideExperienceLists){
				sideExperienceDisplayer.DisplayInitialState(initialResultSet);
			}
			
			if(settings.PROGRESSIVE_JACKPOT_CONFIGURATION.hasProgressiveJackpot){
				var progressiveJackpotPrefab = ResourceManager.sharedManager.LoadPrefab("ProgressiveJackpot", settings.MACHINE_TAG);
				var progressiveJackpotInstance = Instantiate(progressiveJackpotPrefab);
				var progressiveJackpotScreen = progressiveJackpotInstance.GetComponent<ProgressiveJackpotScreen>();	
				progressiveJackpotInstance.transform.parent = this.transform;
				
				Symbol symbol = machineView.getReelSystem().InstantiateSymbol(settings.MACHINE_TAG);
				symbol.setSymbol((int)OddsData.SYMBOLS.JACKPOT, settings.SYMBOL_SPRITES_DEFINITIONS.GetSymbolSpriteNames(OddsData.SYMBOLS.JACKPOT), settings.HEIGHT_CONFIGURATION);
				
				// The screen can request a bet. The minimum index for that amount is applied only
				// when the player's level allows it; otherwise the request is ignored.
				progressiveJackpotScreen.init(settings.data.progressiveJackpotConfiguration.progressiveJackpots, data, 
					symbol, 
					(int requestedBet) => {
						int newBetIndex =  LevelComponent.getMinimumIndexbyAmount(requestedBet);
						if(newBetIndex <= getMaximalBetIndex()) {
							betIndex = newBetIndex;
							refreshGUIBetInfo();
						}
					}
					);
			}
			AdManager.instance.endTransition();
			AdManager.instance.showPromotion(AdManager.ENTER_MACHINE_SLIDER_PLACEMENT);
			LogManager.sharedManager.Log("Machine Start function ends");
		}
		
		private void onShowPromotion(IPromotionData data, string placement) {
			// Only one sliding offer is created per machine. Later sliding promotions are ignored
			// while one exists, and performSpin and spinEnded disable and enable it around spins.
			if(data.promotionType.Equals(AdManager.SLIDING_OFFER_PROMOTION_TYPE)) {
				if(slidingOffer == null) {
					var slidingOfferPrefab = ResourceManager.sharedManager.LoadPrefab(data.prefabName, settings.MACHINE_TAG);
					var slidingOfferObject = Instantiate(slidingOfferPrefab);
					slidingOffer = slidingOfferObject.GetComponent<SlidingOffer>();
					slidingOffer.transform.parent = transform;
					// The offer is constructed once its texture loads, and closed if loading
					// fails.
					data.loadPromotionTexture (delegate(Texture2D texture) {
						slidingOffer.Construct (texture, data, player);
					}, 
					delegate() {
						slidingOffer.Close ();
					});
					slidingOffer.onPurchase = delegate (CoinPackData pack, string reciept) {
						onPurchasePromotionScreen (pack, reciept, placement);
						CoinStoreManager.ReportPurchase (player, pack, reciept, CoinStoreManager.SLIDING_OFFER_SOURCE, placement);
					};
					// A spin is running, so the offer starts disabled until spinEnded enables it.
					if (hasStarted) {
						slidingOffer.Disable ();
					}
				}				
			} else {						
				// Every other promotion type is queued as a popup. Special-gift and connect
				// promotions also get their purchase or connect callback wired after a cast to
				// their screen type.
				addPauseLauncher(data.prefabName, delegate(Screen screen) {
					IPromotionScreen promotionScreen = screen.gameObject.GetComponent(typeof(IPromotionScreen)) as IPromotionScreen;
					data.loadPromotionTexture(delegate(Texture2D textrue) {
						LogManager.sharedManager.Log(AnalyticsManager.SHOW_PROMOTION + " : " + data.promotionName);
						AnalyticsManager.sharedManager().reportEvent(AnalyticsManager.SHOW_PROMOTION + " : " + data.promotionName);
						promotionScreen.Construct(textrue, data, null);
					},
					delegate() { 
						promotionScreen.Close(); 
					});
					if(data.promotionType.Equals(AdManager.SPECIAL_GIFT_PROMOTION_TYPE)) {
						(promotionScreen as SinglePackScreen).onPurchase = delegate(CoinPackData pack, string reciept) {
							onPurchasePromotionScreen (pack, reciept, placement);
							CoinStoreManager.ReportPurchase (player, pack, reciept, CoinStoreManager.SINGLE_PACK_SOURCE, placement);
						};
					} else if(data.promotionType.Equals(AdManager.FB_CONNECT_PROMOTION_TYPE)) {
						(promotionScreen as FacebookPromotionScreen).onFacebookConnectDone = delegate(long coins) {
							onFacebookConnectFBPromotionScreen(coins);
						};
					}
				});	
			}
		}
		
		private void onFacebookConnectFBPromotionScreen(long coins) {
			SoundManager.sharedManager().playEffect(ResourceManager.sharedManager.LoadSound(StaticConfig.COIN_COLLECTED_SOUND, settings.MACHINE_TAG));
			// Credits both the real balance and the displayed balance with the granted coins.
			player.addBalance(coins);
			machineGUI.addToDisplayedBalance(coins);
		}
		
		private void onPurchasePromotionScreen(CoinPackData pack, string reciept, string placement) {
			SoundManager.sharedManager().playEffect(ResourceManager.sharedManager.LoadSound(StaticConfig.COIN_COLLECTED_SOUND, settings.MACHINE_TAG));
			player.addBalance(pack.totalCoins);
			machineGUI.addToDisplayedBalance(pack.totalCoins);
			
		}
		
		private void onShowInterstital(Texture2D texture, InterstitialData ad) {
			// Queued, so the interstitial waits for a pause spot; it is reported as shown when its
			// screen launches.
			addPauseLauncher(StaticConfig.INTERSTITIAL_PREFAB_NAME, delegate(Screen screen) {
				InterstitialScreen interstitialScreen = screen.GetComponentInParent<InterstitialScreen>();
				interstitialScreen.loadInterstitial(texture, ad, player);
				InterstitialManager.sharedManager().reportInterstitialShown(player, ad.placement, InterstitialManager.InterstitialSource.MELRIRIA);
			});
		}
		
		private void onSalePromoDisplay(Texture2D texture) {
			LogManager.sharedManager.Log("onSalePromoDisplay");			
			// A sale promo is dropped entirely while the coin store is open.
			if(CoinStoreManager.instance.isCoinStoreOpen == true) {
				return;
			}
			
			ICoinStoreScreen coinStore = null;
			addPauseLauncher(CoinStoreManager.SALE_PROMO_PREFAB_NAME, delegate (Screen screen) {
				AnalyticsManager.sharedManager().reportEvent (AnalyticsManager.SALE_PROMO_SHOWN);
				
				SalePromoScreen salePromo = screen.GetComponentInParent<SalePromoScreen>();
				salePromo.loadImage(texture);
				// Buying opens the coin store and closes the promo when the store closes. If the
				// store cannot be opened, the promo stays up.
				salePromo.onSalePromoBuy = delegate(SalePromoScreen salePromoScreen) {
					if (CoinStoreManager.instance.isCoinStoreOpen == true) {
						LogManager.sharedManager.LogError ("[onSalePromoDisplay].onSalePromoBuy, CoinStore is already Opened");
					} else {
						AnalyticsManager.sharedManager().reportEvent (AnalyticsManager.SALE_PROMO_PRESSED);
						coinStore = tryOpenCoinStore ();
						if (coinStore != null) {
							coinStore.onCoinStoreClosed += delegate(){
								salePromo.onClose ();
							};
						}
					}
				};
				
				salePromo.onSalePromoClosed = delegate () {};
			});
		}
		
		private void onSpecialGift(SpecialGift specialGift) {	// show special gift
			// Not queued and loaded without the machine tag. The screen is instantiated only after
			// its texture loads.
			var specialGiftScreenPrefab = ResourceManager.sharedManager.LoadPrefab(StaticConfig.SPECIAL_GIFT_PREFAB_NAME);
			specialGift.loadPromotionTexture(delegate() {
					var specialGiftScreenObject = Instantiate(specialGiftScreenPrefab);
					SpecialGiftScreen specialGiftScreen = specialGiftScreenObject.GetComponent<SpecialGiftScreen>();
					// After the gift screen closes or the texture fails to load, level and balance
					// labels are refreshed from the player.
					specialGiftScreen.Show(specialGift, delegate() {
						machineGUI.setLevel(player.getLevel());
						machineGUI.setBalance(player.getBalance());
					});
				}, 
			    delegate() {
					machineGUI.setLevel(player.getLevel());
					machineGUI.setBalance(player.getBalance());
				});
		}
		
		void addPauseLauncher(string prefabName, Action<Screen> launchAction) {
			ScreenLauncher pl = new ScreenLauncher(prefabName, settings.MACHINE_TAG, launchAction);
			// While no spin is running and this is the only entry, it launches at once. Otherwise
			// it waits for a view pause spot or for the previous popup's close. For example, two
			// promos arriving while idle open one after the other.
			pauseQueue.Enqueue(pl);
			if(!hasStarted) {
				if(pauseQueue.Count == 1)
					onPauseSpot();
			}
		}
		
		void onPauseSpot() {
			if(0 < pauseQueue.Count) {
				var launcher = pauseQueue.Peek();
				// The wasLaunched check keeps a later pause spot from relaunching the head while
				// its screen is still open.
				if(!launcher.wasLaunched) {
					machineView.Pause();
					// Closing dequeues this launcher and recurses to launch the next one, or to
					// resume the view when the queue is empty.
					launcher.Launch(()=> {
						pauseQueue.Dequeue();
						onPauseSpot();
					});
				}
			} else if(machineView.isPaused()) {
				// With nothing left to show, a paused view is resumed.
				machineView.Continue();
			}
		}
		
		void onAutoSpin()
		{
			// While a spin runs, the auto-spin button acts as stop-all-reels instead.
			if (hasStarted == false) {
				isAutoSpinOn = true;
				machineView.setIsAutoSpinOn(true);
				SoundManager.sharedManager().playEffect(ResourceManager.sharedManager.LoadSound(StaticConfig.AUTO_SPIN_SOUND, settings.MACHINE_TAG));
				machineGUI.showAutoSpin (); 
				spin ();
			} else {
				StopSpin (eReel.All);
			} 
		}
		
		void onLanguageChange(object sender, EventArgs e) {
			// Re-localizes the rating prompt labels after a language change.
			setupUnirateMessages();
		}
		
		void setProgressiveJackpots() {
			// Seeds each configured pool with its initial value; types not listed in the switch
			// are left untouched.
			foreach (var currProgressiveJackpot in settings.PROGRESSIVE_JACKPOT_CONFIGURATION.progressiveJackpots) {
				switch (currProgressiveJackpot.jackpotType) {
				case eJackpotType.BRONZE:
					data.BronzeJackpot = currProgressiveJackpot.initialJackpot;
					break;
				case eJackpotType.SILVER:
					data.SilverJackpot = currProgressiveJackpot.initialJackpot;
					break;
				case eJackpotType.GOLD:
					data.GoldJackpot = currProgressiveJackpot.initialJackpot;
					break;
				}
			}
		}
		void setupUnirateMessages() {
			UniRate.Instance.cancelButtonLabel = LocalizationManager.sharedManager.GetTextValue("rate.cancel");
			UniRate.Instance.remindButtonLabel = LocalizationManager.sharedManager.GetTextValue("rate.remind");
			
			// The rate button and the title use the same localized text, formatted with the app
			// name.
			UniRate.Instance.rateButtonLabel = string.Format(LocalizationManager.sharedManager.GetTextValue("rate.rate"), GameConfig.data.APP_NAME);
			UniRate.Instance.messageTitle = string.Format(LocalizationManager.sharedManager.GetTextValue("rate.rate"), GameConfig.data.APP_NAME);
			UniRate.Instance.message = string.Format(LocalizationManager.sharedManager.GetTextValue("rate.message2"), GameConfig.data.APP_NAME);
		}
		
		void SetupUnirate() {
			UniRate.Instance.OnPromptedForRating += ShowRateWindow;
			setupUnirateMessages();
		}
		
		void ShowRateWindow() {
			// Queued like other popups; its launch action only reports that the rate screen
			// opened.
			addPauseLauncher(MenuJewelsWindow.RATE_PREFAB_NAME, screen => AnalyticsManager.instance.reportEvent(AnalyticsManager.RATE_IT_SCREEN_OPEN));
		}
		
		void collectChange(string newCollectString, bool canCollect) {
			machineGUI.setCollectState(canCollect, newCollectString);
		}
		
		void collectPressed() {
			// Does nothing unless a collect is available. The balance label animates over 2
			// seconds while 20 coins fly from the collect button to it.
			if(AppEnvironment.instance.canCollect()) {
				AppEnvironment.instance.Collect();
				SoundManager.sharedManager().playEffect(ResourceManager.sharedManager.LoadSound(StaticConfig.COIN_COLLECTED_SOUND, settings.MACHINE_TAG));
				machineGUI.setBalance(player.getBalance(), 2f);
				Tools.ShootCoinsAt(machineGUI.collectButton.transform.position, machineGUI.getBalanceLabelPosition(), 2f, 20, this);
				compareBetToBalance();
			}
		}
		
		//inner calculation part
		void StopAutoSpin()
		{
			// Safe to call repeatedly; it only acts while auto spin is on.
			if(isAutoSpinOn)
			{
				isAutoSpinOn = false;
				machineView.setIsAutoSpinOn(false);
				machineGUI.disableAutoSpin();
			}
		}
		
		private void updateBetButtonsState() {
			int maxIndex = getMaximalBetIndex();
			// For example, with 6 bets at this level maxIndex is 5; at betIndex 5 bet-up and
			// max-bet are off, while bet-down stays on above the minimum bet index.
			bool betUpState = betIndex < maxIndex;
			bool betDownState = betIndex > LevelComponent.getMinimumIndexbyAmount(settings.MINIMUM_BET);
			bool maxBetState = betIndex != maxIndex;
			setBetUpState(betUpState);
			setBetDownState(betDownState);
			setMaxBetState(maxBetState);
		}
		
		private void updateLineButtonsState() {
			// Refreshes the total bet first, since it depends on the line count.
			refreshGUIBetInfo();
			bool lineUpState = numOfLines < (int)settings.NUMBER_OF_LINES;
			bool lineDownState = numOfLines > 1;
			setLineUpState(lineUpState);
			setLineDownState(lineDownState);
		}
		
		private void setLineUpState(bool state) {
			machineGUI.setLineUpButtonState(state);
		}
		
		private void setLineDownState(bool state) {
			machineGUI.setLineDownButtonState(state);
		}
		
		
		private int getMaximalBetIndex() {
			// Returns -1 when no bets are configured for the level.
			return settings.GetPossibleBets(player.getLevel()).Count - 1;
		}
		
		private void setBetUpState(bool state) {
			machineGUI.setBetUpButtonState(state);
		}
		
		private void setBetDownState(bool state) {
			machineGUI.setBetDownButtonState(state);
		}
		
		private void setMaxBetState(bool state) {
			machineGUI.setMaxBetButtonState(state);
		}
		
		//inner calculation part
		private void betDownPressed() {
			// lowerBet itself only stops at index 0; staying at or above the minimum bet relies on
			// updateBetButtonsState disabling the down button.
			lowerBet();
			refreshGUIBetInfo();
			updateBetButtonsState();
			player.setLastBetIndex(betIndex);
			var parameters = new Dictionary<string, string> {
				{"new_bet", getBet().ToString()}
			};
			AnalyticsManager.sharedManager().reportEvent (AnalyticsManager.BET_DOWN_PRESSED, parameters);
		}
		
		private void refreshJackpots() {
			int currentBet = getBet();
			foreach (var jackpot in settings.PROGRESSIVE_JACKPOT_CONFIGURATION.progressiveJackpots) {
				// A pool is shown active only when the per-line bet reaches its minimumBet.
				machineGUI.setProgressiveJackpotStatus (jackpot.jackpotType, currentBet >= jackpot.minimumBet);
			}
		}
		
		private void linesPressed() {
			if(settings.ENABLE_LINE_CONTROL) {
				// Cycles instead of clamping. For example, with 20 lines a press at 20 wraps to 1.
				numOfLines++;
				if(numOfLines > (int)settings.NUMBER_OF_LINES) {
					numOfLines = 1;
				}
				refreshGUIBetInfo();
				refreshGUILineInfo();
				updateLineButtonsState();
				// Any running win-line display is stopped so that the new active-line preview
				// replaces it.
				machineView.StopWinCoroutine();
				machineView.ShowAllActiveLines(numOfLines);
			}
		}
		
		private void linesUpPressed() {
			if(settings.ENABLE_LINE_CONTROL) {
				numOfLines++;
				// Clamped at NUMBER_OF_LINES, unlike linesPressed, which wraps.
				if(numOfLines > (int)settings.NUMBER_OF_LINES) {
					numOfLines = (int)settings.NUMBER_OF_LINES;
				}
				refreshGUIBetInfo();
				refreshGUILineInfo();
				updateLineButtonsState();
				machineView.StopWinCoroutine();
				machineView.ShowAllActiveLines(numOfLines);
			}
		}
		
		private void linesDownPressed() {
			if(settings.ENABLE_LINE_CONTROL) {
				numOfLines--;
				// Never goes below one line.
				if(numOfLines < 1) {
					numOfLines = 1;
				}
				refreshGUIBetInfo();
				refreshGUILineInfo();
				updateLineButtonsState();
				machineView.StopWinCoroutine();
				machineView.ShowAllActiveLines(numOfLines);
			}
		}
		
		private void refreshGUILineInfo() {
			machineGUI.setLines(numOfLines);
		}
		
		private void refreshGUIBetInfo() {
			machineGUI.setBet (getBet ());
			// Total bet is bet per line times lines. For example, 50 on 20 lines shows 1000.
			machineGUI.setTotalBet (getBet () * getLines ());
			if (settings.data.progressiveJackpotConfiguration.hasProgressiveJackpot) {
				refreshJackpots ();
			}
			compareBetToBalance ();
		}
		
		private void betUpPressed() {
			raiseBet();
			handleBetChange();
		}
		
		private void maxBetPressed() {
			raiseBetToMaximum();
			handleBetChange();
		}
		
		/// <summary>
		/// Shared by bet-up and max-bet, so both report BET_UP_PRESSED with the new per-line bet.
		/// </summary>
		private void handleBetChange() {
			refreshGUIBetInfo();
			updateBetButtonsState();
			player.setLastBetIndex(betIndex);
			var parameters = new Dictionary<string, string> {
				{"new_bet", getBet().ToString()}
			};
			AnalyticsManager.sharedManager().reportEvent (AnalyticsManager.BET_UP_PRESSED, parameters);
		}
		
		private void infoPressed() {
			var prefab = ResourceManager.sharedManager.LoadPrefab(StaticConfig.PAY_TABLE_PREFAB, settings.MACHINE_TAG);
			Instantiate(prefab); 
			AnalyticsManager.sharedManager().reportEvent(AnalyticsManager.PAY_TABLE_OPENED);
		}
		
		private void moreGamesPressed() {
			// With a lobby the button leaves the machine, after the progress-loss prompt when one
			// applies. Otherwise it requests the more-games wall and queues it as a popup.
			if(GameConfig.data.HAS_LOBBY) {
				OnExitStage(delegate(bool shouldExitStage) {
					if(shouldExitStage) {
						ExitStage();
					}
				});
				return;
			}
			
			AdManager.instance.showMoreGames(
				delegate(Texture2D background, List<Texture2D> textures) {
					addPauseLauncher(StaticConfig.MORE_GAMES_WALL_PREFAB_NAME, delegate (Screen screen) {
						MoreGamesScreen moreGames = screen.GetComponentInParent<MoreGamesScreen>();
						List<MoreGamesTileData> tiles = AdManager.instance.getMoreGamesTilesList();
						moreGames.loadMoreGames(tiles, textures, background);
					});
				});
		}
		
		private void OnExitStage(Action<bool> ExitStageDecision){
			// A prompt is shown if any displayer would lose progress. Button 1 confirms leaving
			// and button 2 cancels.
			bool shouldPromptProgressLossOnExit = false;
			foreach(var displayer in sideExperienceLists){
				if(displayer.shouldPromptProgressLossOnExit()){
					shouldPromptProgressLossOnExit = true;
					break;
				}
			}
			if(shouldPromptProgressLossOnExit){
				Dialog dialog = DialogManager.sharedManager().displayDialog(DialogManager.LEAVE_PAGE_TITLE, DialogManager.LEAVE_PAGE_MESSAGE, DialogManager.CONFIRM_BUTTON_TEXT, DialogManager.CANCEL_BUTTON_TEXT, settings.MACHINE_TAG);
				dialog.onButton1Press = delegate() {
					ExitStageDecision(true);
				};
				dialog.onButton2Press = delegate() {
					ExitStageDecision(false);
				};
			} else {
				ExitStageDecision(true);
			}
		}
		
		private void CleanupBeforeExit(){
			// Gives every side experience a chance to handle leaving; both exit paths call this
			// before switching stage.
			foreach(var displayer in sideExperienceLists){
				displayer.OnMachineExit();
			}
		}
		
		private void ExitStage() {
			AdManager.instance.showPromotion(AdManager.EXIT_MACHINE_PLACEMENT);
			CleanupBeforeExit();
			if(GameConfig.data.HAS_STAGE_LOADER) {
				var loadingStageName = GameConfig.data.FIRST_STAGE;
				var prevoiusStageName = AppEnvironment.instance.PreviousStageName;
				// The loader returns to the previous stage only when that stage is a lobby bundle,
				// otherwise to FIRST_STAGE.
				if(GameConfig.data.getStageConfiguration(prevoiusStageName).assetBundleType != AssetBundleType.Lobby){
					prevoiusStageName = GameConfig.data.FIRST_STAGE;
				}
				LoadingManager.instance.LoadStage(loadingStageName, prevoiusStageName, StageOpenTriggerType.OpenedFromAnotherStage);
			} else {
				AppEnvironment.instance.ReplaceStage(GameConfig.data.FIRST_STAGE, StageOpenTriggerType.OpenedFromAnotherStage);
			}
		}
		ICoinStoreScreen tryOpenCoinStore() {
			ICoinStoreScreen coinStore;
			// Returns null when no store is available, so callers must check.
			coinStore = CoinStoreManager.instance.getCoinStore(settings.MACHINE_TAG, this.gameObject);
			if(coinStore != null) {
				coinStore.onStorePurchase = delegate(CoinPackData pack, string reciept) {
					// Coins fly from one unit in front of the purchased item to the balance label
					// at that same depth, 7 coins over 1 second.
					Vector3 purchaseItemPosition = coinStore.PurchasedItemPosition - new Vector3 (0, 0, 1);
					Vector3 displayedBalanceLablePosition = new Vector3 (machineGUI.getBalanceLabelPosition ().x, machineGUI.getBalanceLabelPosition ().y, purchaseItemPosition.z);
					
					Tools.ShootCoinsAt (purchaseItemPosition, displayedBalanceLablePosition, 1.0f, 7, this);

					player.addBalance (pack.totalCoins);
					machineGUI.setBalance (player.getBalance ());
					CoinStoreManager.ReportPurchase (player, pack, reciept, coinStore.type.ToString (), "ShopPage");
				};
				coinStore.onCoinStoreClosed += delegate() {
					//nothing
				};
			}
			return coinStore;
		}
		
		private void pressCoinStore() {
			tryOpenCoinStore();
		}
		
		void openNoMoreCoins() {
			AdManager.instance.ShowInterstitial (AdManager.NO_MORE_COINS_PLACEMENT, true);
			AdManager.instance.showPromotion (AdManager.NO_MORE_COINS_PLACEMENT);

			// Three fallbacks in order: the dynamic offer when it is ready, else the coin store
			// when it can be shown, else a plain alert.
			if(machineNoMoreCoins.isReadyToDisplay) {
				List<CoinPackData> coinsList = machineNoMoreCoins.getCoinPacks();
				DynamicNoMoreCoinsScreen noMoreCoinsScreen = DynamicNoMoreCoinsScreen.Create(coinsList, this.transform, settings.MACHINE_TAG);
				// The screen is constructed when its texture loads and closed if loading fails.
				machineNoMoreCoins.loadDynamicNoMoreCoinsTexture(delegate(Texture2D texture) {
					noMoreCoinsScreen.Construct(texture);
				},
				delegate() {
					noMoreCoinsScreen.Close();
				});
				noMoreCoinsScreen.onOpenCoinStore = delegate () {
					ICoinStoreScreen coinStore = tryOpenCoinStore();
				};
				noMoreCoinsScreen.onPurchase = delegate(CoinPackData pack, string reciept) {
					SoundManager.sharedManager().playEffect(ResourceManager.sharedManager.LoadSound(StaticConfig.COIN_COLLECTED_SOUND, settings.MACHINE_TAG));
					player.addBalance (pack.totalCoins);
					machineGUI.setBalance (player.getBalance ());
					CoinStoreManager.ReportPurchase (player, pack, reciept, CoinStoreManager.DYNAMIC_NO_MORE_COINS_SOURCE, AdManager.NO_MORE_COINS_PLACEMENT);
				};
			} else if(CoinStoreManager.instance.canStoreBeDsiplayed) {
				ICoinStoreScreen coinStore = tryOpenCoinStore();
			} else {
				Dialog dialog = DialogManager.sharedManager().displayAlert(DialogManager.PURCHASE_ALERT, NO_MORE_COINS_TEXT, DialogManager.PURCHASE_OK_BUTTON_TEXT, settings.MACHINE_TAG);
			}
		}
		
		
		IEnumerator showBigWin(long i_WinAmount, BIG_WIN_TYPE bigWinType){
			if(settings.data.useScenesInsteadOfScreens)
			{
				// In scene mode the scene matching the big-win tier is loaded and awaited first.
				switch(bigWinType){
				case BIG_WIN_TYPE.BIG_WIN: yield return Application.LoadLevelAdditiveAsync(MachineStageSettings.BIG_WIN_SCENE_NAME); break;
				case BIG_WIN_TYPE.MEGA_WIN: yield return Application.LoadLevelAdditiveAsync(MachineStageSettings.MEGA_WIN_SCENE_NAME);break;
				case BIG_WIN_TYPE.ULTRA_WIN: yield return Application.LoadLevelAdditiveAsync(MachineStageSettings.ULTRA_WIN_SCENE_NAME);break;
				}
			}
		
			IBigWinScreen bigWinScreen = BigWinScreenFactory.Create(settings, bigWinType, i_WinAmount, gameObject);
			// Closing the screen resumes the view and logs a positive event to the rating prompt.
			bigWinScreen.Show(
				delegate() 
				{
					machineView.Continue();
					UniRate.Instance.LogEvent(true);
				});
			yield break;
		}
		
		void setStickyWildEffects()
		{
			bool wildSoundAlreadyPlayed = false;
			// Only NORMAL machines with sticky wilds enabled are handled. Start gives every
			// non-CASCADE machine a SpinService, so the cast below succeeds for them.
			if(settings.MACHINE_TYPE == MachineType.NORMAL && settings.ENABLE_STICKY_WILDS) {
				if(StickyWildSymbols != null)
				{
					SpinService spinService = this.spinService as SpinService;
					List<Reel> reels = machineView.getReelSystem().reelsList;
					List<string> wildSymbolsNames = settings.SYMBOL_SPRITES_DEFINITIONS.GetSymbolSpriteNames (OddsData.SYMBOLS.WILD);
					if(spinService.stickWilds)
					{
						for (int reelIndex = 0; reelIndex < reels.Count; reelIndex++)
						{
							for (int symbolIndex = 0; symbolIndex < reels[reelIndex].symbolList.Count; symbolIndex++)
							{
								// Cells that already carry an overlay are skipped, so each sticky
								// wild is created once.
								if (StickyWildSymbols.ContainsKey(new Vector2(reelIndex, symbolIndex)))
								{
									continue;
								} 
								else if (reels[reelIndex].symbolList[symbolIndex].symbolIndex == (int)OddsData.SYMBOLS.WILD)
								{
									AudioClip wildSound = null;
									// The expanding sound is loaded only for the first new wild in
									// this call; later new wilds in the same call pass a null
									// clip.
									if (!wildSoundAlreadyPlayed)
									{
										wildSound = ResourceManager.sharedManager.LoadSound(StaticConfig.WORD_EXPANDING, settings.MACHINE_TAG);
										wildSoundAlreadyPlayed = true;
									}
									var symbol = machineView.getReelSystem().InstantiateSymbol(settings.MACHINE_TAG);
									var symbolObject = symbol.gameObject;
									// The overlay sits one unit in front of the reel symbol.
									symbolObject.transform.position = reels[reelIndex].symbolList[symbolIndex].transform.position + new Vector3(0, 0, -1.0f);
									symbol.setSymbol((int)OddsData.SYMBOLS.WILD, wildSymbolsNames, settings.HEIGHT_CONFIGURATION);
									SymbolAnimator.StickyWildSpinEffect(symbolObject);
									var aura = SymbolAnimator.AddStickyWildLightEffect(symbolObject, settings.MACHINE_TAG);
									// This name is what the removal branch looks up to destroy the
									// aura.
									aura.name = "StickyWildAura";
									StickyWildSymbols.Add(new Vector2(reelIndex, symbolIndex), symbolObject);
									SoundManager.sharedManager().playEffectFromClip(wildSound);
								}
							}
						}
						// Every overlay, old and new, replays the spin effect on each call.
						foreach (var symbol in StickyWildSymbols.Values) {
							SymbolAnimator.StickyWildSpinEffect(symbol);
						}
					}
					else
					{
						// When wilds stop sticking, every aura and overlay is destroyed and the
						// map is emptied.
						foreach (var symbol in StickyWildSymbols.Values) {
							Destroy(symbol.transform.Find("StickyWildAura").gameObject);
							machineView.getReelSystem().DestroySymbol(symbol);
						}
						StickyWildSymbols.Clear();
					}
				}
			}
		}
		
		private void showFlyingSack(long winAmount, SackWinType sackType){
			GameObject sackScreenPrefab = null;
			if(sackType == SackWinType.SMALL){
				sackScreenPrefab = ResourceManager.sharedManager.LoadPrefab(StaticConfig.FLYING_SACK_PREFAB_NAME, settings.MACHINE_TAG);
			} else if(sackType == SackWinType.BIG){
				sackScreenPrefab = ResourceManager.sharedManager.LoadPrefab(StaticConfig.BIG_FLYING_SACK_PREFAB_NAME, settings.MACHINE_TAG);
			}
			
			// An unknown sack type or a missing prefab releases the tagged pause so that the
			// machine does not stay frozen.
			if(sackScreenPrefab == null){
				LogManager.sharedManager.LogError("Can not find sack prefab");
				machineView.Continue(flyingSackPauseTag);
				return;
			}
			
			GameObject sackScreenObj = Instantiate(sackScreenPrefab);
			IFlyingSackScreen flyingSack = (IFlyingSackScreen) sackScreenObj.GetComponent(typeof(IFlyingSackScreen));
			flyingSack.setOnClosedAction(onFlyingSackEnd);
			// The sack starts from the win amount together with the total bet of bet times lines.
			flyingSack.setInitialCoinAmount(winAmount, getBet() * getLines());
			flyingSack.informAboutCoinTargetPosition(machineGUI.getWinTextPosition());
			flyingSack.StartMoving();
		}
		
		private void onFlyingSackEnd(long flyingSackWinAmount, bool didCatch){
			
			// The catch outcome is folded into the spin result, and the view switches to it.
			ISpinResult spinResult = spinService.addFlyingSackToSpinResult(didCatch, flyingSackWinAmount);
			machineView.changeSpinResult(spinResult);
								
			// The label adds the sack amount whether or not it was caught.
			winAmountOnGUI += flyingSackWinAmount;
			machineGUI.setWinAmount (winAmountOnGUI);
			machineView.Continue (flyingSackPauseTag);
		}
		
		private void showBonusWin(long i_BonusWin) {
			WinBonusScreen winBonusScreen = WinBonusScreen.Create(settings.MACHINE_TAG, gameObject);
			winBonusScreen.BonusWin = i_BonusWin;
			// The bonus amount reaches the win label and the view resumes only when this screen is
			// closed.
			winBonusScreen.onClosePressed += delegate() {
				winAmountOnGUI += i_BonusWin;
				machineGUI.setWinAmount (winAmountOnGUI);
				machineView.Continue ();
			};
		}
		
		void openSettings() {
			SettingsScreen.Create(settings.MACHINE_TAG,
																	player.getDeviceId(), 
																	this.gameObject,
																	player
																	);
			AnalyticsManager.sharedManager().reportEvent (AnalyticsManager.SETTINGS_OPENED);
		}
		
		void openPayTable() {
			var prefabName = StaticConfig.PAY_TABLE_PREFAB;
			var prefab = ResourceManager.sharedManager.LoadPrefab(prefabName, settings.MACHINE_TAG);
			Instantiate(prefab); 
			AnalyticsManager.sharedManager().reportEvent(AnalyticsManager.PAY_TABLE_OPENED);
		}
		
		private void spinPressed(SPIN_SPEED_SETTINGS speed) {
			// The chosen speed is stored for this spin and for later auto spins.
			manualSpinSpeed = speed;
			spin();
		}
		
		private void onSpinspeedChanged(SPIN_SPEED_SETTINGS newSpeed){
			manualSpinSpeed = newSpeed;
		}
		
		//inner calculation part
		private void raiseBetToMaximum() {
			// Jumps straight to the last bet unlocked for the player's level.
			betIndex = settings.GetPossibleBets(player.getLevel()).Count - 1;
		}
		public void raiseBet() {
			// No-op at the top bet for the level.
			if(betIndex < (settings.GetPossibleBets(player.getLevel()).Count - 1)) {
				betIndex++;
			}
		}
		
		//inner calculation part
		public void lowerBet() {
			if (betIndex > 0) {
				betIndex--;
			}
		}
		
		public int getBet() {
			// An index outside the level's bet list yields 1. For example, betIndex 7 with 6 bets
			// returns 1.
			if(betIndex >= 0) {
				if(betIndex < settings.GetPossibleBets(player.getLevel()).Count) {
					return settings.GetPossibleBets(player.getLevel())[betIndex];
				}
			}
			return 1;
		}
		
		//inner calculation part
		public int getLines() {
			// With line control off, the machine always plays all of its lines.
			if(linesEnabled) {
				return numOfLines;
			} else {
				return (int)settings.NUMBER_OF_LINES;
			}
		}
		
		#region INNER MECHANICS
		
		private bool isReelsStartedMoving()
		{
			return machineView.IsSpinAnimationInProgress();
		}
		
		//inner calculation part
		private void StopSpin(eReel reel)
		{
			// Ignored unless the reels are still animating.
			if (!isReelsStartedMoving()) return;
			
			LogManager.sharedManager.Log("StopSpin");
			machineGUI.DisableSpinButton();
			_isPerformingStopSpin = true;
			// eReel.All stops every column from 0 to numOfColumns-1; any other value is used
			// directly as a column index.
			if(reel == eReel.All)
			{
				for (int i = 0; i < machineTableDimensions.numOfColumns; ++i)
				{
					machineView.StopReelMovement(i);
				}
			}
			else
			{
				machineView.StopReelMovement((int)reel);
			}
		}
		
		bool IsOKToSpin()
		{
			// True while the view is showing line results, which lets a press after a finished
			// stop start the next spin.
			return machineView.IsDisplayingLineResults();
		}
		
		private void spin() {
			if (isSpinStopPossible) {
					// A press while a stop is already under way is ignored unless line results are
					// showing; in that case the checks below fall through to performSpin.
					if (hasStarted && _isPerformingStopSpin){
					if(IsOKToSpin() == false)
						return;
				}
				
				// During auto spin a press ends auto spin and lets the current spin finish; the
				// button is disabled while the reels still move.
				if (hasStarted && !_isPerformingStopSpin && isAutoSpinOn)
				{
					_isPerformingStopSpin = true;
					StopAutoSpin();
					if (isSpinStopPossible && machineView.IsSpinAnimationInProgress())
						machineGUI.DisableSpinButton();
				}
				else if (isSpinStopPossible && hasStarted && !_isPerformingStopSpin && !isAutoSpinOn)
				{
					AnalyticsManager.sharedManager().reportEventWithStandardParameters (AnalyticsManager.CATEGORY_MACHINE_UI_FORCED_STOP_SPIN);
					StopSpin(eReel.All);
					return;
					
				}
				else
				{
					performSpin();
				}
			} else {
				// Without stop support, a press during a manual spin is ignored and during auto
				// spin it ends auto spin; the return value of this call is not used.
				IsOKToSpin();
				
				if (hasStarted && !isAutoSpinOn)
				{
					return;
				}
				else if (hasStarted && isAutoSpinOn)
				{
					_isPerformingStopSpin = true;
					StopAutoSpin();
				}
				else
				{
					performSpin();
				}
			}
		}	
		
		private void performSpin() {
			// Clears or refreshes sticky wild overlays before the new spin starts.
			setStickyWildEffects();
			if (settings.HAS_SPIN_START_SOUND) {
				SoundManager.sharedManager().playEffect(ResourceManager.sharedManager.LoadSound(StaticConfig.SPIN_START_SOUND, settings.MACHINE_TAG));
			}
			int totalBet = getBet() * getLines();
			
			if (player.canBet(totalBet)) { // since the bet is calculated on total bet/lines, we need to find out if the bet is available within tolerance for lines (if it's a weird bet)
				_isPerformingStopSpin = false;
				if (isSpinStopPossible && !isAutoSpinOn)
				{
					if(settings.MACHINE_TYPE == MachineType.NORMAL || 
						settings.MACHINE_TYPE == MachineType.CLASSIC)
					{
						machineGUI.spinButton.SetButtonText(MachineGUI.STOP_BUTTON_LABEL_TEXT);
					}
				} 
				// The displayed balance drops by the total bet right away, before any result is
				// shown.
				machineGUI.setBalance(player.getBalance() - totalBet);
				
				
				// The service takes the per-line bet and the line count, not the total.
				ISpinResult spinResult = spinService.spin(getBet(), getLines());
				winAmountOnGUI = 0;
				if(lineWinGainAnimator != null) {
					lineWinGainAnimator.Reset();
				}
				// A clear that is still pending from the previous spin is cancelled and the label
				// is cleared now, and a new delayed refresh is started.
				if(resetWinAmountCoroutine != null)
				{
					StopCoroutine(resetWinAmountCoroutine);
					machineGUI.setWinAmount(winAmountOnGUI);
				}
				resetWinAmountCoroutine = StartCoroutine(ResetWinAmountCoroutine());
				machineGUI.setButtonsToInSpinState(true, settings.MACHINE_TYPE, settings.ENABLE_STOP_SPIN);
				// Set before show so that any handler the view triggers synchronously already sees
				// a running spin.
				hasStarted = true;
				if(isAutoSpinOn) {
					machineView.show(spinResult, DirectorDisplayBehaviour.AUTO_SPIN_DISPLAY, manualSpinSpeed);
				} else {
					machineView.show(spinResult, manualSpinSpeed);
				}
				
				SoundManager.sharedManager().playSpinSound();
				
				AnalyticsManager.sharedManager().reportEvent(AnalyticsManager.SPIN_PRESSED);
				
				foreach(var displayer in sideExperienceLists){
					displayer.DisplaySideExperienceOnSpinStart(spinResult);
				}
				
				if(slidingOffer != null) {
					slidingOffer.Disable();
				}
			} else {
				// Without enough coins, auto spin ends and the no-more-coins flow opens.
				if (isAutoSpinOn)
					StopAutoSpin();
				
				LogManager.sharedManager.Log("Spin clicked if(player.canBet(totalBet)) == false");
				openNoMoreCoins();
				AnalyticsManager.sharedManager().reportEventWithStandardParameters(AnalyticsManager.NO_PLAY_MONEY_EVENT);
			}
		}
		
		/// <summary>
		/// Handle of the pending delayed label refresh, so that the next spin can cancel it.
		/// </summary>
		Coroutine resetWinAmountCoroutine;
		IEnumerator ResetWinAmountCoroutine()
		{
			// After 1 second the label shows whatever winAmountOnGUI holds then, which is 0 unless
			// wins have already been added.
			yield return new WaitForSeconds(1.0f);
			machineGUI.setWinAmount(winAmountOnGUI);
			resetWinAmountCoroutine = null;
		}
		
		
		private ISpinResult onNextSpinRequest() {
			ISpinResult result = null;
			var linesNumber = getLines();
			var bet = getBet();
			// Returns null when there is no follow-up spin, which ends the chain. Otherwise it
			// spins again with the same bet and lines, and the free-spin label is refreshed first
			// for a scatter follow-up.
			if(spinService.hasFollowUpSpin()) {
				if(spinService.isFollowUpSpinScatter()) {
					machineGUI.setFreeSpins(spinService.getCurrentFreeSpins());
				}
				result = spinService.spin(bet, linesNumber);
			}
			return result;
		}
		
		//inner calculation part
		void Update()
		{
			if(GameConfig.data != null) {
				if (settings.JACKPOT_CONFIGURATION.hasJackpot) {
					// The remainder is carried over. For example, with a 2 second interval a timer
					// of 2.05 raises the jackpot once and keeps 0.05.
					jackpotRiseTimer += Time.deltaTime;
					if (jackpotRiseTimer > settings.JACKPOT_CONFIGURATION.jackpotRiseIntervalSeconds) {
						jackpotRiseTimer -= settings.JACKPOT_CONFIGURATION.jackpotRiseIntervalSeconds;

						data.Jackpot += settings.JACKPOT_CONFIGURATION.jackpotRisePerTick;
						machineGUI.setJackpot (data.Jackpot);
					}
					// On the same carry-over schedule the jackpot bar pops out, with 10.0f passed
					// on every peek.
					if (settings.JACKPOT_CONFIGURATION.shouldPeekJackpot) {
						jackpotDisplayTimeCounter += Time.deltaTime;
						if (jackpotDisplayTimeCounter > settings.JACKPOT_CONFIGURATION.jackpotPeekIntervalSeconds) {
							jackpotDisplayTimeCounter -= settings.JACKPOT_CONFIGURATION.jackpotPeekIntervalSeconds;
							machineGUI.popOutJackpotBar(10.0f);
						}
					}
				}
			}
			
			// During a manual spin that can be stopped, the button is enabled while the reels
			// animate so that the player can stop them, and disabled once they halt and no stop is
			// pending.
			if (isSpinStopPossible && hasStarted && !isAutoSpinOn) 
			{
				if (!_isPerformingStopSpin && !machineView.IsSpinAnimationInProgress())
				{
					machineGUI.DisableSpinButton();
				}
				else if (!_isPerformingStopSpin && machineView.IsSpinAnimationInProgress())
				{
					machineGUI.EnableSpinButton();
				}
			}
			
			if(GameConfig.data != null) {
				if(settings.PROGRESSIVE_JACKPOT_CONFIGURATION.hasProgressiveJackpot) {
					// The same jackpotRiseTimer field is advanced here and in the plain jackpot
					// block above.
					jackpotRiseTimer += Time.deltaTime;
					if(jackpotRiseTimer > settings.PROGRESSIVE_JACKPOT_CONFIGURATION.jackpotRiseIntervalSeconds) {
						jackpotRiseTimer -= settings.PROGRESSIVE_JACKPOT_CONFIGURATION.jackpotRiseIntervalSeconds;
						foreach (var currProgressiveJackpot in settings.PROGRESSIVE_JACKPOT_CONFIGURATION.progressiveJackpots) {
							switch (currProgressiveJackpot.jackpotType) {
							case eJackpotType.BRONZE:
								data.BronzeJackpot += currProgressiveJackpot.jackpotRisePerTick;
								machineGUI.setProgressiveJackpotAmount (currProgressiveJackpot.jackpotType, data.BronzeJackpot);
								break;
							case eJackpotType.SILVER:
								data.SilverJackpot += currProgressiveJackpot.jackpotRisePerTick;
								machineGUI.setProgressiveJackpotAmount (currProgressiveJackpot.jackpotType, data.SilverJackpot);
								break;
							case eJackpotType.GOLD:
								data.GoldJackpot += currProgressiveJackpot.jackpotRisePerTick;
								machineGUI.setProgressiveJackpotAmount (currProgressiveJackpot.jackpotType, data.GoldJackpot);
								break;
							}
						}
					}
				}
			}
		}
		
		void OnApplicationPause(bool isApplicationPaused) {
			// On resume the no-more-coins offers are fetched again.
			if(!isApplicationPaused) {
				if(machineNoMoreCoins != null) {
					machineNoMoreCoins.pollServer(player);
				} else {
					LogManager.sharedManager.LogError("Trying To Poll Server, But No One CarES :(");
				}
			}
		}
		
		private void OnDisable() {
			AppEnvironment.instance.onCollectChange -= collectChange;
			AppEnvironment.instance.onSpecialGift -= onSpecialGift;
			// The ad manager and rating singletons are checked first because they may already be
			// destroyed when this runs.
			if(!AdManager.wasDestroyed) {
				AdManager.instance.onShowNetworkInterstital -= onShowInterstital;
				AdManager.instance.onSalePromoDisplay -= onSalePromoDisplay;
				AdManager.instance.onShowPromotion -= onShowPromotion;
			}
			if(!UniRate.wasDestroyed) {
				UniRate.Instance.OnPromptedForRating -= ShowRateWindow;
			}
			ResourceManager.sharedManager.onLanguageChange -= onLanguageChange;
			
			machineView.onDisplayResult -= onSpinResultDisplay;
			machineView.onWin -= onWin;
			machineView.onSpinEnd -= spinEnded;
			machineView.onSpinStart -= spinStarted;
			machineView.onNextSpinRequest -= onNextSpinRequest;
			machineView.onStopSpinAvailable -= onStopSpinAvailableToPerform;
			machineView.onSpinAnimationEnd -= spinAnimationEnded;
			machineView.onPauseSpot -= onPauseSpot;
			
			machineGUI.onBetDownPressed -= betDownPressed;
			machineGUI.onBetUpPressed -= betUpPressed;
			machineGUI.onMaxBetPressed -= maxBetPressed;
			machineGUI.onSpinPressed -= spinPressed;
			machineGUI.onSpeedChangedDuringAutoSpin -= onSpinspeedChanged;
			machineGUI.onCollectPressed -= collectPressed;
			machineGUI.onMoreGamesPressed -= moreGamesPressed;
			machineGUI.onOpenStorePressed -= pressCoinStore;
			machineGUI.onSettingsPressed -= openSettings;
			machineGUI.onAutoSpin -= onAutoSpin;
			machineGUI.onAutoSpinStopped -= StopAutoSpin;
		}
		#endregion
	}
}
