/*
 * Binds a slot machine's on-screen controls and readouts to the game logic: Awake resolves each
 * text readout to an ITextComponent and builds the balance and level helpers, Start subscribes the
 * button clicks, and OnDestroy removes those same subscriptions. Button presses are passed outward
 * through this class's events, and the game pushes values back in through the set methods for bet,
 * win, balance, score, jackpot and free spins. setMachineSettings must be called before the
 * free-spin and progressive-jackpot methods, because it creates the objects those methods use.
 * setButtonsToInSpinState and setCollectState share a flag so that the collect button becomes
 * clickable only outside a spin.
 */
using UnityEngine;
using System.Collections;
using MelriRia;
using MelriRia.GUI;
using System;
public class MachineGUI : MonoBehaviour
{
	public const string STOP_BUTTON_LABEL_TEXT = Utils.LocalisedStrings.COLLECT, SPIN_BUTTON_LABEL_TEXT = Utils.LocalisedStrings.SPIN, MORE_GAMES_BUTTON_TEXT_LOBBY = "LOBBY";
	public SpinButton spinButton;
	public tk2dUIItem reelsSpinButton;
	public tk2dUIItem moreGamesButton;
	public tk2dUIItem openStoreButton;
	public tk2dUIItem settingsButton;
	public tk2dUIItem payTableButton;
	public tk2dUIItem menuButton;
	public CollectButton collectButton;
	public tk2dTextMesh winLabel;
	/// <summary>
	/// Resolved in Awake; setWinAmount writes the win text through this rather than through
	/// winLabel directly.
	/// </summary>
	private ITextComponent winTextComponent;
	public GameObject winLabelObject;
	public tk2dTextMesh balanceLabel;
	private ITextComponent balanceTextComponent;
	public GameObject balanceLabelObject;
	public GameObject freeSpinsContainer;
	public GameObject SparkelsOnFreeSpinsContainer;
	public tk2dTextMesh freeSpinsAmount;
	public GameObject levelLabelObject;
	private ITextComponent levelTextComponent;
	public tk2dTextMesh levelLabel;
	public tk2dTextMesh scoreLabel;
	private ITextComponent scoreTextComponent;
	public GameObject scoreLabelObject;
	public GameObject jackpotBar;
	public tk2dTextMesh jackpotLabel;
	public tk2dTextMesh betLabel;
	private ITextComponent betTextComponent;
	public GameObject betLabelObject;
	public tk2dTextMesh totalBetLabel;
	private ITextComponent totalBetTextComponent;
	public GameObject totalBetLabelObject;
	public tk2dUIItem betUpButton;
	public tk2dUIItem betDownButton;
	public tk2dUIItem maxBetButton;
	public tk2dUIItem FBButton;
	public tk2dUIItem linesUp;
	public tk2dUIItem linesDown;
	public tk2dUIItem btn_lines;
	public tk2dTextMesh LineLabel;
	public GameObject SparkelsOnBetUpObject;
	public tk2dUIProgressBar scoreProgressBar;
	public GameObject backgroundImage;
	public GameObject symbolsCollection;
	private ILocalisedText moreGamesButtonText;
	/// <summary>
	/// Raised by OnAutoSpin and stopAutoSpin through Invoke without a null check, so both must be
	/// assigned before the spin button fires those events.
	/// </summary>
	public Action onAutoSpin;
	public Action onAutoSpinStopped;
	/// <summary>
	/// Created only by setMachineSettings when the machine has a progressive jackpot; the
	/// progressive jackpot setters dereference it.
	/// </summary>
	private MelriRia.ProgressiveJackpotsGUI progressiveJackpotsGUI;
	/// <summary>
	/// Holds the last canCollect value from setCollectState, so that when a spin ends the collect
	/// button is re-enabled only if a gift is available.
	/// </summary>
	private bool isCollectGiftEnabled = false;
	/// <summary>
	/// Mirrors the isInSpin argument of the latest setButtonsToInSpinState call. It starts true, so
	/// setCollectState will not enable the collect button until a spin-end state has been applied
	/// once.
	/// </summary>
	private bool disableSpinWhileInSpin = true;
	/// <summary>
	/// Set by showAutoSpin and cleared by disableAutoSpin; it decides how the spin button is
	/// treated when a spin starts.
	/// </summary>
	private bool isAutoSpin = false;
	/// <summary>
	/// Last positive win shown, compared in setWinAmount to decide whether fireworks play.
	/// </summary>
	private long lastWinAmount = 0;
	private MachineSettings _machineSettings;
	private GUILevelComponent guiLevelComponent;
	private GUIBalanceComponent guiBalanceComponent;
	/// <summary>
	/// Assigned in setMachineSettings, either from an instantiated custom prefab or as a
	/// FreeSpinsContainer wrapping the scene objects.
	/// </summary>
	private IFreeSpinsContainer freeSpinsContainerComponent;
	/// <summary>
	/// Cleared by the first SpinPressed call so the spin button's text repositioning runs only
	/// once.
	/// </summary>
	private bool isFirstSpinPress = true;
	public delegate void betUpPressed();
	public event betUpPressed onBetUpPressed;
	public delegate void betDownPressed();
	public event betDownPressed onBetDownPressed;
	
	public delegate void LinesUpPressed();
	public event LinesUpPressed onLinesUpPressed;
	public delegate void LinesDownPressed();
	public event LinesDownPressed onLinesDownPressed;
	public delegate void LinesPressed();
	public event LinesPressed onLinesPressed;
	public delegate void maxBetPressed();
	public event maxBetPressed onMaxBetPressed;
	public delegate void spinPressed(SPIN_SPEED_SETTINGS speed);
	public event spinPressed onSpinPressed;
	public delegate void OnSpeedChangedDuringAutoSpin(SPIN_SPEED_SETTINGS speed);
	public event OnSpeedChangedDuringAutoSpin onSpeedChangedDuringAutoSpin;
	
	public delegate void collectPressed();
	public event collectPressed onCollectPressed;
	public delegate void infoPressed();
	public event infoPressed onInfoPressed;
	public delegate void moreGamesPressed();
	public event moreGamesPressed onMoreGamesPressed;
	public delegate void openStorePressed();
	public event openStorePressed onOpenStorePressed;
	public delegate void settingsPressed();
	public event settingsPressed onSettingsPressed;
	public delegate void payTablePressed();
	public event payTablePressed onPayTableButtonPressed;
	
	/// <summary>
	/// Each readout uses the ITextComponent on its assigned GameObject and falls back to the
	/// tk2dTextMesh field when no object is assigned. The win and level objects are filled in from
	/// their text meshes because setWinAmount, getWinTextPosition and getLevelStarTransform read
	/// the object fields.
	/// </summary>
	void Awake()
	{
		moreGamesButtonText = moreGamesButton.GetComponentInChildren(typeof(ILocalisedText)) as ILocalisedText;
		
		if(totalBetLabelObject == null)
			totalBetTextComponent = (ITextComponent)totalBetLabel;
		else
			totalBetTextComponent = (ITextComponent)totalBetLabelObject.GetComponent (typeof(ITextComponent));
		
		if(betLabelObject == null)
			betTextComponent = (ITextComponent)betLabel;
		else
			betTextComponent = (ITextComponent)betLabelObject.GetComponent (typeof(ITextComponent));
		
		if(winLabelObject == null)
		{
			winLabelObject = winLabel.gameObject;
			winTextComponent = (ITextComponent)winLabel;
		}
		else
			winTextComponent = (ITextComponent)winLabelObject.GetComponent (typeof(ITextComponent));
		
		if(balanceLabelObject == null)
			balanceTextComponent = (ITextComponent)balanceLabel;
		else
			balanceTextComponent = (ITextComponent)balanceLabelObject.GetComponent (typeof(ITextComponent));
		
		if(scoreLabelObject == null)
			scoreTextComponent = (ITextComponent)scoreLabel;
		else
			scoreTextComponent = (ITextComponent)scoreLabelObject.GetComponent (typeof(ITextComponent));

		if(levelLabelObject == null)
		{
			levelLabelObject = levelLabel.gameObject;
			levelTextComponent = (ITextComponent)levelLabel;
		}
		else
			levelTextComponent = (ITextComponent)levelLabelObject.GetComponent (typeof(ITextComponent));

		
		// Both helpers are built after the label resolution above, since they receive the resolved
		// text components.
		guiBalanceComponent = GUIBalanceComponent.Create(balanceTextComponent, gameObject);
		guiLevelComponent = new GUILevelComponent(scoreProgressBar, levelTextComponent, scoreTextComponent);
	}
	
	/// <summary>
	/// reelsSpinButton, moreGamesButton, openStoreButton, betUpButton and betDownButton are
	/// subscribed without checks and must be assigned. The other buttons are optional and skipped
	/// when unassigned; OnDestroy undoes the same set.
	/// </summary>
	protected virtual void Start ()
	{
		initSpinButton();	
		reelsSpinButton.OnClick += onReelsSpinPressed;
		
		moreGamesButton.OnClick += MoreGamesPressed;
		openStoreButton.OnClick += OpenStorePressed;
		
		if(settingsButton != null )
		{
			settingsButton.OnClick += SettingsPressed;
		}
		
		if(payTableButton != null )
		{
			payTableButton.OnClick += payTableButtonPressed;
		}
		
		if( menuButton != null )
			menuButton.OnDown += MenuPressed;
		
		if( FBButton != null )
			FBButton.OnDown += FBPressed;
		
		betUpButton.OnClick += betUpPress;
		betDownButton.OnClick += betDownPress;
		
		if( linesUp != null )
		{
			linesUp.OnClick += linesUpPressed;
		}
		
		if( linesDown != null )
		{
			linesDown.OnClick += linesDownPressed;
		}
		
		if( btn_lines != null )
		{
			btn_lines.OnClick += buttonLinesPressed;
		}
		
		if ( maxBetButton != null )
		{
			maxBetButton.OnClick += maxBetPress;
			// Delegates run in the order they were added, so max bet first raises onMaxBetPressed
			// and then starts a spin through the same path as the reels button.
			maxBetButton.OnClick += onReelsSpinPressed;
		}
		
		if( collectButton != null )
		{
			collectButton.OnCollectPress += onCollectPress;
		}
		
		lastWinAmount = 0;
	}
	
	/// <summary>
	/// balanceLabel takes precedence over balanceLabelObject; with neither assigned, the world
	/// origin is returned.
	/// </summary>
	public Vector3 getBalanceLabelPosition()
	{
		if( balanceLabel != null )
			return balanceLabel.transform.position;
		
		if( balanceLabelObject != null )
			return  balanceLabelObject.transform.position;
		
		return new Vector3(0,0,0);
	}
	
	public void setMachineSettings( MachineSettings machineSettings )
	{
		this._machineSettings = machineSettings;
		
		// A custom container is loaded for this machine's tag, placed at the spin button's
		// position and parented to this GUI; otherwise the existing scene objects are wrapped.
		if( machineSettings.data.hasCustomFreeSpinsContainer )
		{
			GameObject containerPrefab = ResourceManager.sharedManager.LoadPrefab(FreeSpinsContainer.FREE_SPINS_CONTAINER_BONANZA_PREFAB_NAME, machineSettings.MACHINE_TAG);
			GameObject newFreeSpinsContainerObject = Instantiate( containerPrefab );
			freeSpinsContainerComponent = (IFreeSpinsContainer) newFreeSpinsContainerObject.GetComponent( typeof(IFreeSpinsContainer) );
			freeSpinsContainerComponent.setPosition(spinButton.transform.position);
			newFreeSpinsContainerObject.transform.parent = this.transform;
		}
		else
		{
			freeSpinsContainerComponent = new FreeSpinsContainer(freeSpinsContainer, SparkelsOnFreeSpinsContainer, freeSpinsAmount);
		}
		
		// With a progressive jackpot, the balance and score groups are lowered to local y -22, and
		// the jackpot panel is placed 33 units below whichever group was moved last.
		if( machineSettings.data.progressiveJackpotConfiguration.hasProgressiveJackpot )
		{
			Transform movedGroupTransform = null;
			
			if(balanceLabelObject != null )
			{
				movedGroupTransform = balanceLabelObject.transform.parent;
				movedGroupTransform.localPosition = new Vector3(movedGroupTransform.localPosition.x, -22, movedGroupTransform.localPosition.z);
			}
			
			if( scoreLabelObject != null )
			{
				// When both label objects exist, this overwrites the balance group, so the jackpot
				// panel follows the score group's parent.
				movedGroupTransform = scoreLabelObject.transform.parent;
				movedGroupTransform.localPosition = new Vector3(movedGroupTransform.localPosition.x, -22, movedGroupTransform.localPosition.z);
			}
			
			
			GameObject prefab = ResourceManager.sharedManager.LoadPrefab(ProgressiveJackpotsGUI.PREFAB_NAME, machineSettings.MACHINE_TAG);
			GameObject newObject = Instantiate( prefab );
			progressiveJackpotsGUI = newObject.GetComponent<ProgressiveJackpotsGUI>();
			
			float yOffset = 30;
			
			if( movedGroupTransform != null )
			{
				yOffset = movedGroupTransform.localPosition.y;
				newObject.transform.parent = movedGroupTransform.parent;
			}
			else
			{
				newObject.transform.parent = this.transform;
			}
			
			// Example: with a moved group, yOffset is -22 and the panel sits at y -55 under that
			// group's parent; with neither label object, it sits at 30 - 33 = -3 under this
			// transform.
			progressiveJackpotsGUI.transform.localPosition = new Vector3(0, yOffset - 33, progressiveJackpotsGUI.transform.localPosition.z);
		}
	}
	
	/// <summary>
	/// Tells the spin button that the spin came from elsewhere, then spins at the speed currently
	/// chosen on it, so both spin entry points raise onSpinPressed the same way.
	/// </summary>
	void onReelsSpinPressed()
	{				
		spinButton.onSpinPressedOutsideThisButton();
		SpinPressed(spinButton.getChosenSpinSpeed());
	}
	
	/// <summary>
	/// OnDestroy removes exactly these four subscriptions, so an override that adds other handlers
	/// must remove them itself.
	/// </summary>
	protected virtual void initSpinButton()
	{
		spinButton.onSpin += SpinPressed;
		spinButton.onAutoSpin += OnAutoSpin;
		spinButton.stopAutoSpin += stopAutoSpin;
		spinButton.spinSpeedChanged += SpinSpeedChanged;
	}
	
	void OnAutoSpin()
	{
		onAutoSpin.Invoke();
	}
	
	void stopAutoSpin()
	{
		onAutoSpinStopped.Invoke();
	}
	
	public virtual void showAutoSpin()
	{
		isAutoSpin = true;
		spinButton.ShowAutoSpin();
	}
	
	public virtual void disableAutoSpin()
	{
		isAutoSpin = false;
		spinButton.StopAutoSpin();
	}
	
	public virtual void setButtonsToInSpinState( bool isInSpin, MachineType machineType, bool enableStopSpin )
	{
		disableSpinWhileInSpin = isInSpin;
		
		if( isInSpin )
		{
			if( !isAutoSpin )
			{
				// Outside auto spin, the spin controls stay enabled during a spin only when
				// stopping is allowed and the machine is not a cascade machine.
				if(machineType == MachineType.CASCADE || !enableStopSpin)
				{
					MelriRia.Tools.disableButton(spinButton.UIButton, LocalisationTools.KEY_SPIN_BUTTON );
					Tools.disableButton(reelsSpinButton);
				}
			}
			else if(spinButton is SpinButtonBonanza)
			{
				// During auto spin, a Bonanza spin button is enabled with the stop-spinning label
				// key instead.
				MelriRia.Tools.enableButton(spinButton.UIButton, LocalisationTools.KEY_STOP_SPINNING_BUTTON);
			}
			
			// Store, settings, more-games, bet, max-bet, line and pay-table buttons are all locked
			// for the duration of the spin.
			MelriRia.Tools.disableButton(openStoreButton, LocalisationTools.KEY_STORE_BUTTON );
			MelriRia.Tools.disableButton(settingsButton, LocalisationTools.KEY_SPIN_SETTINGS_BUTTON );
			MelriRia.Tools.disableButton(moreGamesButton, LocalisationTools.KEY_MORE_GAMES_BUTTON );
			MelriRia.Tools.disableButton(betDownButton, LocalisationTools.KEY_BET_DOWN_BUTTON );
			MelriRia.Tools.disableButton(betUpButton, LocalisationTools.KEY_BET_UP_BUTTON );
			MelriRia.Tools.disableButton(maxBetButton, LocalisationTools.KEY_MAX_BET_BUTTON );
			// The line buttons reuse the bet up and bet down localisation keys here and in the
			// single-button setters below.
			MelriRia.Tools.disableButton(linesUp, LocalisationTools.KEY_BET_UP_BUTTON );
			MelriRia.Tools.disableButton(linesDown, LocalisationTools.KEY_BET_DOWN_BUTTON );
			MelriRia.Tools.disableButton(payTableButton, LocalisationTools.KEY_PAY_TABLE );
			
			if( collectButton != null)
				collectButton.setEnabled(false);
			
		}
		else
		{
			// Ending a spin re-enables every control, but it enables the collect button only when
			// setCollectState last reported a collectible gift.
			MelriRia.Tools.enableButton(spinButton.UIButton, LocalisationTools.KEY_SPIN_BUTTON );
			Tools.enableButton(reelsSpinButton);
			MelriRia.Tools.enableButton(openStoreButton, LocalisationTools.KEY_STORE_BUTTON );
			MelriRia.Tools.enableButton(settingsButton, LocalisationTools.KEY_SPIN_SETTINGS_BUTTON );
			MelriRia.Tools.enableButton(moreGamesButton, LocalisationTools.KEY_MORE_GAMES_BUTTON );
			MelriRia.Tools.enableButton(betDownButton, LocalisationTools.KEY_BET_DOWN_BUTTON );
			MelriRia.Tools.enableButton(betUpButton, LocalisationTools.KEY_BET_UP_BUTTON );
			MelriRia.Tools.enableButton(maxBetButton, LocalisationTools.KEY_MAX_BET_BUTTON );
			MelriRia.Tools.enableButton(linesUp, LocalisationTools.KEY_BET_UP_BUTTON );
			MelriRia.Tools.enableButton(linesDown, LocalisationTools.KEY_BET_DOWN_BUTTON );
			MelriRia.Tools.enableButton(payTableButton, LocalisationTools.KEY_PAY_TABLE );
			
			if( isCollectGiftEnabled && collectButton != null)
				collectButton.setEnabled(true);
		}
	}
	
	public void DisableSpinButton()
	{
		MelriRia.Tools.disableButton(spinButton.UIButton, LocalisationTools.KEY_SPIN_BUTTON );
		Tools.disableButton(reelsSpinButton);
	}
	
	public void EnableSpinButton()
	{
		MelriRia.Tools.enableButton(spinButton.UIButton, LocalisationTools.KEY_SPIN_BUTTON );
		Tools.enableButton(reelsSpinButton);
	}
	
	/// <summary>
	/// The button always shows the new state and time text, but it becomes clickable immediately
	/// only when no spin is running. During a spin, the value waits in isCollectGiftEnabled until
	/// setButtonsToInSpinState(false) is called.
	/// </summary>
	public void setCollectState( bool canCollect, string collectTimeString )
	{
		isCollectGiftEnabled = canCollect;
		if( collectButton != null)
		{
			collectButton.Display(canCollect, collectTimeString);
			
			if(!disableSpinWhileInSpin)
			{
				collectButton.setEnabled(canCollect);
			}
		}
	}
	
	public void setBetDownButtonState( bool enabled )
	{
		if( enabled )
			MelriRia.Tools.enableButton(betDownButton, LocalisationTools.KEY_BET_DOWN_BUTTON );
		else
			MelriRia.Tools.disableButton(betDownButton, LocalisationTools.KEY_BET_DOWN_BUTTON );
	}
	
	public void setBetUpButtonState( bool enabled )
	{
		if( enabled )
			MelriRia.Tools.enableButton(betUpButton, LocalisationTools.KEY_BET_UP_BUTTON );
		else
			MelriRia.Tools.disableButton(betUpButton, LocalisationTools.KEY_BET_UP_BUTTON );
	}
	
	public void setLineDownButtonState( bool enabled )
	{
		if( enabled )
			MelriRia.Tools.enableButton(linesDown, LocalisationTools.KEY_BET_DOWN_BUTTON );
		else
			MelriRia.Tools.disableButton(linesDown, LocalisationTools.KEY_BET_DOWN_BUTTON );
	}
	
	public void setLineUpButtonState( bool enabled )
	{
		if( enabled )
			MelriRia.Tools.enableButton(linesUp, LocalisationTools.KEY_BET_UP_BUTTON );
		else
			MelriRia.Tools.disableButton(linesUp, LocalisationTools.KEY_BET_UP_BUTTON );
	}
	
	public void setMaxBetButtonState( bool enabled )
	{
		if( enabled )
			MelriRia.Tools.enableButton(maxBetButton, LocalisationTools.KEY_MAX_BET_BUTTON );
		else
			MelriRia.Tools.disableButton(maxBetButton, LocalisationTools.KEY_MAX_BET_BUTTON );
	}
	
	/// <summary>
	/// Requires setMachineSettings to have created the jackpot panel, which happens only for
	/// machines with a progressive jackpot.
	/// </summary>
	public void setProgressiveJackpotStatus(eJackpotType jackpotType, bool status)
	{
		progressiveJackpotsGUI.setProgressiveJackpotStatus(jackpotType, status);
	}
	
	/// <summary>
	/// The sparkle effect is created on first use at the bet-up sprite's position and reused on
	/// later calls.
	/// </summary>
	public void showNewMaxBet()
	{
		if(SparkelsOnBetUpObject == null)
		{
			GameObject sparkles =(GameObject)Resources.Load("PrefabGraphics/Buttons/SparklesOnThreeStarEffectPrefab");
			SparkelsOnBetUpObject = Instantiate(sparkles);
			SparkelsOnBetUpObject.gameObject.transform.position = betUpButton.GetComponentInChildren<tk2dSprite>().gameObject.transform.position;
			SparkelsOnBetUpObject.transform.parent = this.transform;
		}
		
		if(SparkelsOnBetUpObject != null)
		{
			SparkelsOnBetUpObject.gameObject.SetActive (true);
		}
	}
	
	public void destroySparklesOnBet()
	{
		if(SparkelsOnBetUpObject != null)
		{
			Destroy(SparkelsOnBetUpObject);
			// Clearing the field makes showNewMaxBet load and place a fresh effect the next time
			// it is called.
			SparkelsOnBetUpObject = null;
		}
	}
	
	/// <summary>
	/// Any positive count hides the regular spin button; zero or less shows it again.
	/// </summary>
	public void setFreeSpins( int freeSpins )
	{
		freeSpinsContainerComponent.setFreeSpins(freeSpins);
		if(0 < freeSpins)
		{
			spinButton.gameObject.SetActive(false);
		}
		else
		{
			spinButton.gameObject.SetActive(true);
		}
	}
	
	public void addedFreeSpinsAnimation(int freeSpins)
	{
		// Uses the machine tag stored by setMachineSettings, which must already have run.
		freeSpinsContainerComponent.playAddedFreeSpinsAnimation(freeSpins, this._machineSettings.MACHINE_TAG);
	}
	
	public void setLines( int lines )
	{
		if( LineLabel != null )
			LineLabel.text = string.Format( "{0}", lines );
	}
	
	public void setBet( int bet )
	{		
		betTextComponent.text = Tools.getNumericFormatString(bet);
	}
	
	public void setTotalBet( int totalBet )
	{
		totalBetTextComponent.text = Tools.getNumericFormatString(totalBet);
	}
	
	public void setWinAmount( long winAmount )
	{
		// Fireworks play only for a positive amount that differs from the last positive win, and
		// zero does not reset lastWinAmount. So 500, 0, 500 plays them once, while 500, 0, 700
		// plays them twice. The text is updated on every call.
		if(lastWinAmount != winAmount)
		{
			if(winAmount > 0)
			{
				lastWinAmount = winAmount;
				GameObject fireWorks = (GameObject)Resources.Load("PrefabGraphics/WinEffects/FireWorksAbovePlayersWinPrefab");
				GameObject newFireWorksObject = Instantiate(fireWorks);
				// The effect is placed at the top edge of the win label: the label's position
				// raised by its renderer's vertical half-extent.
				newFireWorksObject.transform.position = new Vector3(winLabelObject.gameObject.transform.position.x, winLabelObject.gameObject.transform.position.y + winLabelObject.gameObject.GetComponent<Renderer>().bounds.extents.y, winLabelObject.gameObject.transform.position.z);
			}
			
		}
		winTextComponent.text = Tools.getNumericFormatString(winAmount);
	}

	
	public void setBalance( long balance )
	{
		// Uses a one-second rise animation by default.
		this.setBalance(balance, 1.0f);
	}

	public void setBalanceImmediate(long balance)
	{
		guiBalanceComponent.setImmediate(balance);
	}
	
	public void setBalance( long balance, float riseAnimationDuration )
	{
		guiBalanceComponent.setBalance(balance, riseAnimationDuration);
	}
	
	public void addToDisplayedBalance( long change )
	{
		guiBalanceComponent.addToDisplayedBalance( change );
	}
	
	
	public void setScore(long score, int currentLevel)
	{
		guiLevelComponent.setScore(score, currentLevel);
	}
	
	public void setLevel( int level )
	{
		guiLevelComponent.setLevel(level);
	}

	public void setJackpot( long jackpot )
	{
		jackpotLabel.text = MelriRia.Tools.getNumericFormatString( jackpot );
		
		// Only amounts above 10,000,000 shrink the label to 0.9 scale: 10,000,001 shrinks it, and
		// 10,000,000 does not.
		if( jackpot > 10000000)
			jackpotLabel.scale = new Vector3( 0.9f, 0.9f, 1 );
	}
	
	public void setProgressiveJackpotAmount(eJackpotType jackpotType, long amount)
	{
		progressiveJackpotsGUI.setProgressiveJackpotAmount(jackpotType, amount);
	}
	
	public Vector3 getSpinButtonPosition()
	{
		return spinButton.gameObject.transform.position;
	}
	
	public Transform getLevelStarTransform()
	{
		return levelLabelObject.transform;
	}
	
	public Vector3 getWinTextPosition()
	{
		return winLabelObject.transform.position;
	}

	/// <summary>
	/// Slides the bar 170 units down over half a second, then after duration seconds slides it back
	/// up by the same amount. The delay counts from the start of the pop-out, so it includes the
	/// 0.5 s tween.
	/// </summary>
	public void popOutJackpotBar(float duration)
	{
		GoTweenConfig config = new GoTweenConfig();
		PositionTweenProperty pos = new PositionTweenProperty(new Vector3(0, -170, 0), true, true);

		config.addTweenProperty(pos);
		config.setEaseType(GoEaseType.BackInOut);

		GoTween tween = new GoTween(jackpotBar.transform, 0.5f, config, null);
		Go.addTween(tween);

		StartCoroutine( retractJackpotAfterDelay(duration) );
	}

	IEnumerator retractJackpotAfterDelay(float delay)
	{
		yield return new WaitForSeconds(delay);
		retractJackpotBar();
	}

	/// <summary>
	/// A relative +170 move on y reverses the -170 of popOutJackpotBar; it moves the bar up even if
	/// no pop-out came before it.
	/// </summary>
	public void retractJackpotBar()
	{
		GoTweenConfig config = new GoTweenConfig();
		PositionTweenProperty pos = new PositionTweenProperty(new Vector3(0, 170, 0), true, true);

		config.addTweenProperty(pos).setEaseType(GoEaseType.BackInOut);

		GoTween tween = new GoTween(jackpotBar.transform, 0.5f, config, null);
		Go.addTween(tween);
	}
	
	private void infoPress()
	{
		onInfoPressed.Invoke();
	}
	
	/// <summary>
	/// Clears any max-bet sparkle before notifying listeners. onBetUpPressed must already have a
	/// subscriber, since Invoke is called without a null check.
	/// </summary>
	private void betUpPress()
	{		
		destroySparklesOnBet();
		this.onBetUpPressed.Invoke();
	}
	
	private void betDownPress()
	{
		this.onBetDownPressed.Invoke();
	}
	
	/// <summary>
	/// The lines events are optional, so these relays check for subscribers first.
	/// </summary>
	private void linesUpPressed()
	{
		if( this.onLinesUpPressed != null )
			this.onLinesUpPressed.Invoke();
	}
	
	private void linesDownPressed()
	{
		if( this.onLinesDownPressed != null )
			this.onLinesDownPressed.Invoke();
	}
	
	private void buttonLinesPressed()
	{
		if( this.onLinesPressed != null )
			this.onLinesPressed.Invoke();
	}
	
	private void onCollectPress()
	{
		this.onCollectPressed.Invoke();
	}
	
	private void maxBetPress()
	{		
		destroySparklesOnBet();
		this.onMaxBetPressed.Invoke();
	}
	
	/// <summary>
	/// The first spin press makes the spin button reposition its text once; every press then raises
	/// onSpinPressed with the chosen speed.
	/// </summary>
	public virtual void SpinPressed( SPIN_SPEED_SETTINGS speed )
	{
		if(isFirstSpinPress)
		{
			isFirstSpinPress = false;
			spinButton.updateTextualPositions();
		}
		this.onSpinPressed.Invoke(speed);
	}
	
	/// <summary>
	/// Passes speed changes from the spin button on to listeners, which are optional.
	/// </summary>
	public virtual void SpinSpeedChanged( SPIN_SPEED_SETTINGS speed )
	{
		if( onSpeedChangedDuringAutoSpin != null )
			onSpeedChangedDuringAutoSpin.Invoke(speed);
	}
	
	private void MoreGamesPressed()
	{
		this.onMoreGamesPressed.Invoke();
	}
	
	private void SettingsPressed()
	{
		this.onSettingsPressed.Invoke();
	}
	
	private void payTableButtonPressed()
	{
		this.onPayTableButtonPressed.Invoke();
	}
	private void OpenStorePressed()
	{
		this.onOpenStorePressed.Invoke();
	}
	
	private void MenuPressed()
	{
		// Not handling menu button presses atm.
	}
	
	private void FBPressed()
	{
		
	}
	
	private void disableEvents()
	{
		reelsSpinButton.OnDown -= onReelsSpinPressed;
		openStoreButton.OnDown -= OpenStorePressed;
		moreGamesButton.OnDown -= MoreGamesPressed;
		menuButton.OnDown -= MenuPressed;
		
	}
	
	void Update ()
	{
	}
	
	/// <summary>
	/// Does nothing when Awake found no ILocalisedText under the more-games button.
	/// </summary>
	public void setMoreGamesButtonText( string text )
	{
		if( moreGamesButtonText != null )
			moreGamesButtonText.SetText( text );
	}
	
	/// <summary>
	/// Returns null when no background image is assigned.
	/// </summary>
	public IBackgroundChanger getIBackgroundChanger()
	{
		if( backgroundImage != null )
			return (IBackgroundChanger)backgroundImage.GetComponent( typeof(IBackgroundChanger) );
		
		return null;
	}
	
	/// <summary>
	/// Hides the quick-spin button and shifts the spin button left along x by its collider's
	/// world-space half-width.
	/// </summary>
	public void disableQuickSpin()
	{
		spinButton.btn_quick.gameObject.SetActive(false);
		spinButton.transform.localPosition = new Vector3( spinButton.transform.localPosition.x - spinButton.transform.GetComponent<BoxCollider>().bounds.extents.x, spinButton.transform.localPosition.y, spinButton.transform.localPosition.z );
	}
	
	/// <summary>
	/// Mirrors Start and initSpinButton. The required buttons and spinButton are dereferenced
	/// without checks.
	/// </summary>
	private void OnDestroy()
	{
		reelsSpinButton.OnClick -= onReelsSpinPressed;
		moreGamesButton.OnClick -= MoreGamesPressed;
		openStoreButton.OnClick -= OpenStorePressed;
		
		if(settingsButton != null )
		{
			settingsButton.OnClick -= SettingsPressed;
		}
		
		if(payTableButton != null )
		{
			payTableButton.OnClick -= payTableButtonPressed;
		}
		
		if( menuButton != null )
			menuButton.OnDown -= MenuPressed;
		if( FBButton != null )
			FBButton.OnDown -= FBPressed;
		
		betUpButton.OnClick -= betUpPress;
		betDownButton.OnClick -= betDownPress;
		
		if( linesUp != null )
			linesUp.OnClick -= linesUpPressed;
		if( linesDown != null )
			linesDown.OnClick -= linesDownPressed;
		if( btn_lines != null )
			btn_lines.OnClick -= buttonLinesPressed;
		
		spinButton.onSpin -= SpinPressed;
		spinButton.onAutoSpin -= OnAutoSpin;
		spinButton.stopAutoSpin -= stopAutoSpin;
		spinButton.spinSpeedChanged -= SpinSpeedChanged;
		
		if ( maxBetButton != null )
		{
			maxBetButton.OnClick -= maxBetPress;
			maxBetButton.OnClick -= onReelsSpinPressed;
		}

		if( collectButton != null )
		{
			collectButton.OnCollectPress -= onCollectPress;
		}
	}
}
