/*
 * Runs the slot lobby screen: it builds a page of machine buttons from SlotBonanzaLobbyConstants,
 * slides pages in and out with Go tweens, and passes balance, level, collect and stage-download
 * events from the base lobby on to its components and buttons. Awake finds or creates the shared
 * SlotBonanzaLobbyPersistentData object, resumes at its stored page index, measures the screen and
 * loads that page. Start then hooks up the buttons and arrows. Buttons are looked up by machine
 * name in machineButtons, which holds only the current page and is rebuilt on every page load.
 * Lock verdicts are also kept in stageLockStates so they apply again after a rebuild.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MelriRia.GUI;

namespace MelriRia
{
	public class SlotBonanzaLobbyGUI : AbstractLobbyGUI{
		
		
		public tk2dUIItem openStoreButton;
		public tk2dTextMesh balanceText;
		
		public UnityEngine.GameObject currentPage;

		/// <summary>
		/// GeneratePage overwrites this with the number of machines on the page it builds, so the
		/// inspector value only lasts until Awake loads the first page.
		/// </summary>
		public int machinesPerPage = 6;

		/// <summary>
		/// World positions of the grid slots, by slot index; GeneratePage uses one slot per
		/// single-size machine and two per double-size one, and an index past the end makes the
		/// List indexer throw ArgumentOutOfRangeException.
		/// </summary>
		public List<UnityEngine.Vector3> menuItemsPositions;


		private GUIBalanceComponent balanceComponent;

		public tk2dTextMesh levelLabel;
		public tk2dUIProgressBar levelProgress;
		public tk2dTextMesh levelProgressLabel;

		private GUILevelComponent levelComponent;
		public SlotBonanzaLobbyCollectButton collectButton;
		public tk2dUIItem settingsButton;
		public UnityEngine.GameObject _machineLockedPopupPrefab;
		public UnityEngine.GameObject _downloadFailedPopupPrefab;

		/// <summary>
		/// Filled by LoadPage from the current page only; Add throws ArgumentException if two
		/// buttons on one page share a machine name.
		/// </summary>
		private Dictionary<string, SlotBonanzaLobbyMachineButton> machineButtons = new Dictionary<string, SlotBonanzaLobbyMachineButton>();
		/// <summary>
		/// Outlives page changes, unlike machineButtons, so a verdict given through
		/// setStageLockState is applied again when its machine's page is rebuilt.
		/// </summary>
		private Dictionary<string, bool> stageLockStates = new Dictionary<string, bool>();

		private SlotBonanzaLobbyPersistentData persistentData;

		public UnityEngine.GameObject rightArrow;
		public UnityEngine.GameObject leftArrow;

		/// <summary>
		/// Evaluates to 412; double-size machines take this y instead of their slot's y.
		/// </summary>
		private float MenuStageStart = -410 + 822;

		/// <summary>
		/// Added to both ends of the coin flight in shootCoinsAnimation, so both ends share the
		/// same z shift.
		/// </summary>
		private UnityEngine.Vector3 STACK_DESTINATION_RELATIVE_POSITION = new UnityEngine.Vector3(0, 0, -10);

		public UnityEngine.GameObject themeButtonPrefab;

		private UnityEngine.Vector3 size;
		private UnityEngine.Vector3 screenCenterWorld;

		private UnityEngine.Vector2 ButtonSize;

		/// <summary>
		/// LoadPage compares the requested index against this to pick the slide direction, and only
		/// updates it at the end, after wrapping.
		/// </summary>
		private int currentMenuPageIndex;
		/// <summary>
		/// Stays 0 until setLevel runs, so pages built before then judge level locks against level
		/// 0.
		/// </summary>
		private int currentUserLevel;
		private GoTween newPagePositioner;

		/// <summary>
		/// LoadPage needs currentPage already set when Awake runs, because it tweens and destroys
		/// the old page. On this first call the index equals currentMenuPageIndex, so there is no
		/// slide: the old page moves to the origin and is destroyed, and the new page moves to the
		/// old page's position.
		/// </summary>
		void Awake(){
			balanceComponent = GUIBalanceComponent.Create(balanceText, gameObject);
			levelComponent = new GUILevelComponent(levelProgress, levelLabel, levelProgressLabel);
		
			// Looked up by name, so when that object already exists its stored page index is
			// reused instead of starting over.
			var persistentDataObject = UnityEngine.GameObject.Find(TAG.VAR_M10DI0NDQA.ToString());

			if(persistentDataObject == null){
				persistentDataObject = new UnityEngine.GameObject(TAG.VAR_M10DI0NDQA.ToString());
				persistentDataObject.AddComponent<SlotBonanzaLobbyPersistentData>();
			}

			persistentData = persistentDataObject.GetComponent<SlotBonanzaLobbyPersistentData>();
			currentMenuPageIndex = persistentData.m_currentPage;

			// Must run before LoadPage, which reads screenCenterWorld to place the sliding pages.
			InitPositioningVariables();
			LoadPage(currentMenuPageIndex);
			
		}

		void Start(){
			openStoreButton.OnClick += onOpenStorePress;
			
			collectButton.OnCollectPress += onCollectPress;
			settingsButton.OnClick += onSettingsPress;

			rightArrow.GetComponent<tk2dUIItem>().OnClick += OnRight;
			leftArrow.GetComponent<tk2dUIItem>().OnClick += OnLeft;
			BlinkArrows();
		}

		private void OnRight(){
			LoadPage(currentMenuPageIndex+1);
		}

		private void OnLeft(){
			LoadPage(currentMenuPageIndex-1);
		}

		/// <summary>
		/// A throwaway button instance is made only to read the enabled sprite's bounds, then
		/// destroyed.
		/// </summary>
		private void InitPositioningVariables(){
			var buttonTest = UnityEngine.Object.Instantiate(themeButtonPrefab);

			// The world point at the screen centre; its x is the slide offset for pages.
			screenCenterWorld = UnityEngine.Camera.main.ScreenToWorldPoint(new UnityEngine.Vector3(UnityEngine.Screen.width/2, UnityEngine.Screen.height/2, 0));
			size = UnityEngine.Camera.main.ScreenToWorldPoint(new UnityEngine.Vector3(UnityEngine.Screen.width, UnityEngine.Screen.height, 0));
			ButtonSize = buttonTest.GetComponent<SlotBonanzaLobbyMachineButton>().enabledState.GetComponent<tk2dSprite>().GetBounds().size;

			UnityEngine.Object.Destroy(buttonTest);
		}

		/// <summary>
		/// Direction is chosen before wrapping, so stepping right from the last page wraps to the
		/// first page and still slides right. Example with pages 0 to 2: OnLeft on page 0 asks for
		/// -1, which gives Left, wraps to 2, and page 2 enters from -screenCenterWorld.x.
		/// </summary>
		private void LoadPage(int index){
			SwipeDirection direction = SwipeDirection.None;

			if(index < currentMenuPageIndex){
				direction = SwipeDirection.Left;
			}else if(index > currentMenuPageIndex){
				direction = SwipeDirection.Right;
			}

			if(index < SlotBonanzaLobbyConstants.GetFirstPage()){
				index = SlotBonanzaLobbyConstants.GetLastPage();
			}else if(index > SlotBonanzaLobbyConstants.GetLastPage()){
				index = SlotBonanzaLobbyConstants.GetFirstPage();
			}

			persistentData.m_currentPage = index;


			var page = GeneratePage(index);
			page.transform.parent = transform;

			var dest = UnityEngine.Vector3.zero;

			

			// Worked example with screenCenterWorld.x = 5: for Right, the new page starts at x = 5
			// and the old page slides to x = -5. Left mirrors this.
			if(direction == SwipeDirection.Right){
				dest = new UnityEngine.Vector3(-screenCenterWorld.x, 0, 0);
				page.transform.position = new UnityEngine.Vector3(screenCenterWorld.x, 0, 0);
			}else if(direction == SwipeDirection.Left){
				dest = new UnityEngine.Vector3(screenCenterWorld.x, 0, 0);
				page.transform.position = new UnityEngine.Vector3(-screenCenterWorld.x, 0, 0);
			}

			// A page still sliding in is first put in its place, so it leaves from there and the
			// new page takes that place.
			if(newPagePositioner != null) newPagePositioner.complete();

			// The completion handler destroys the old page's GameObject together with every
			// machine button on it.
			var oldPageRemove = Go.to(currentPage.transform, 0.25f, new GoTweenConfig().position(dest));
			oldPageRemove.setOnCompleteHandler((t)=>{
				var target = ((GoTween)t).target as UnityEngine.Transform;
				UnityEngine.Object.DestroyImmediate(target.gameObject);
			}).play();

			// The target is the old page's position read now, after complete() has put any earlier
			// incoming page in its final place.
			newPagePositioner = Go.to(page.transform, 0.25f	, new GoTweenConfig().position(currentPage.transform.position));
			newPagePositioner.play();

			currentPage  = page;

			// The old page's buttons are about to be destroyed, so from here on lock and download
			// calls reach only the new page's buttons.
			machineButtons.Clear();

			var pageMachineButtons = currentPage.GetComponentsInChildren<SlotBonanzaLobbyMachineButton>();

			foreach(var button in pageMachineButtons){
				var machineName = button.machineName;

				// Buttons with this name get no click sound and stay out of machineButtons, so
				// they get no press handler, no init, and no lock or download updates.
				if(machineName == TAG.VAR_M1MzY5MTEA.ToString()){
					button.GetComponent<tk2dUISoundItem>().enabled = false;
					continue;
				}

				machineButtons.Add(machineName, button);
				button.onMachinePress += (name) => {OnMachinePress(name);};
				// When the requirements passed here are null, updateLockState leaves the button
				// unchanged, so it stays disabled from its Awake unless setLockState is used.
				button.init(_machineLockedPopupPrefab, GameConfig.data.getStageRequirements(machineName));
			}

			// Uses the last level passed to setLevel, which is 0 until setLevel has been called, then the
			// lobby's own verdict when it gave one.
			foreach(var button in machineButtons.Values){
				button.updateLockState(currentUserLevel);
				// Applied after the level check so that a stored verdict wins over the level rule.
				if(stageLockStates.ContainsKey(button.machineName)) button.setLockState(stageLockStates[button.machineName]);
			}

			// A stage still loading restarts its button's download display at zero progress. This
			// only affects stages whose button is on this page.
			foreach(var config in GameConfig.data.STAGES_REQUIREMENTS){
				var stageName = config.stageName;

				// The name comes from the same requirements list, so getRequirementsForStage finds
				// an entry here.
				var isDownloading = AssetBundleManager.instance.isStageCurrentlyLoading(getRequirementsForStage(stageName));
				setStageDownloadStatus(stageName, isDownloading);

				if(isDownloading){
					if(machineButtons.ContainsKey(stageName)){
						machineButtons[stageName].GetComponent<SlotBonanzaLobbyStageDownloadProgress>()._stageDownloadGroup.SetActive(true);
					}
				}
			}

			// Set only after wrapping, so the next OnRight or OnLeft steps from the page actually
			// shown.
			currentMenuPageIndex = index;
		}

		/// <summary>
		/// Trace with machines [one, two, one]: the first goes to slot 0; the second goes to slot 1
		/// with y = 412 and pulls its child down to slot 2's y, leaving i at 3; the third goes to
		/// slot 3. A block size other than these two keeps the prefab's position and uses no slot.
		/// </summary>
		private UnityEngine.GameObject GeneratePage(int index){
			var page  = new UnityEngine.GameObject(TAG.VAR_M1MzY5MjIA.ToString());

			var pageMachines = SlotBonanzaLobbyConstants.GetMachinesForPage(index);
			machinesPerPage =  pageMachines.Count;

			var i = 0;
			for(var j = 0; j < machinesPerPage; j++){
				var machine = pageMachines[j];

				var item = UnityEngine.Object.Instantiate(themeButtonPrefab);

				item.transform.parent = page.transform;

				item.GetComponent<SlotBonanzaLobbyMachineButton>().SetMachineData(machine);

				if(machine.GetBlockSize() == SlotBonanzaMachineBlockSize.BlockSizeOne){
					item.transform.position = getMenuItemPositionAtIndex(i);
					i += 1;
				}else if(machine.GetBlockSize() == SlotBonanzaMachineBlockSize.BlockSizeTwo){
					item.transform.position = getMenuItemPositionAtIndex(i);
					item.transform.position = new UnityEngine.Vector3(item.transform.position.x, MenuStageStart, item.transform.position.z);

					var boxCollider = item.GetComponent<UnityEngine.BoxCollider>();
					// The collider becomes as tall as the first child sprite (twice its
					// extents.y), so the double-height button can be clicked over its full height.
					boxCollider.size = new UnityEngine.Vector3(boxCollider.size.x, 2 * item.GetComponentInChildren<tk2dSprite>().GetBounds().extents.y, boxCollider.size.z);


					positionAfterDownloadButton(item, i + 1);

					i += 2; 
				}
			}

			return page;
		}

		/// <summary>
		/// The child always moves down by the y gap between itself and the given slot. Example:
		/// child y 400, slot y 150 gives a gap of 250, so the child lands at 150; child y 100, slot
		/// y 300 gives a gap of 200, so the child lands at -100.
		/// </summary>
		private void positionAfterDownloadButton( UnityEngine.GameObject machineButton, int nextItemIndex){
			var childPosition = machineButton.transform.Find(TAG.VAR_M1000MTM3Nw.ToString()).transform.position;
			childPosition.y = childPosition.y - System.Math.Abs(childPosition.y-getMenuItemPositionAtIndex(nextItemIndex).y);

			machineButton.transform.Find(TAG.VAR_M1000MTM3Nw.ToString()).transform.position = childPosition;

		}

		public UnityEngine.Vector3 getMenuItemPositionAtIndex(int index){
			return menuItemsPositions[index];
		}

		/// <summary>
		/// Kept empty here; LoadPage reads stage requirements from GameConfig itself.
		/// </summary>
		public override void setStagesRequirements (List<StageRequirements> listOfRequirements)
		{
		}

		/// <summary>
		/// Stored for later page rebuilds, and shown at once if the stage's button is on the
		/// current page.
		/// </summary>
		public override void setStageLockState(string stageName, bool isLocked){
			stageLockStates[stageName] = isLocked;
			if(machineButtons.ContainsKey(stageName)) machineButtons[stageName].setLockState(isLocked);
		}

		/// <summary>
		/// sprite.color is set to from when the tween is built, not when it starts; the tween is
		/// returned unplayed so the caller can add it to a chain.
		/// </summary>
		private GoTween TweenSpriteColor(tk2dSprite sprite, UnityEngine.Color from, UnityEngine.Color to, float duration){
			sprite.color = from;


			var config = new GoTweenConfig().colorProp(TAG.VAR_MjUxNDg.ToString(), to, false);
			return new GoTween(sprite, duration, config, (t)=> {});
		}

		/// <summary>
		/// Runs once from Start with no repeat: six pulses to 1.3 scale and back (8.4 s), and three
		/// fade-out and fade-in cycles (4.2 s).
		/// </summary>
		private void BlinkArrows(){

			var rightMotion = new GoTweenChain();
			var leftMotion = new GoTweenChain();


			for(var i = 0; i < 6; i++){
				rightMotion.append(Go.to(rightArrow.transform, 0.7f, new GoTweenConfig().scale(1.3f * UnityEngine.Vector2.one)));
				rightMotion.append(Go.to(rightArrow.transform, 0.7f, new GoTweenConfig().scale(1.0f * UnityEngine.Vector2.one)));
				leftMotion.append(Go.to(leftArrow.transform, 0.7f, new GoTweenConfig().scale(1.3f * UnityEngine.Vector2.one)));
				leftMotion.append(Go.to(leftArrow.transform, 0.7f, new GoTweenConfig().scale(1.0f * UnityEngine.Vector2.one)));
			}	


			leftMotion.play();
			rightMotion.play();

			var arrowRightFade = new GoTweenChain();
			var arrowLeftFade = new GoTweenChain();
			
			
			for(var i = 0; i < 3; i++){
				var right = rightArrow.GetComponentInChildren<tk2dSprite>();
				var left = leftArrow.GetComponentInChildren<tk2dSprite>();
				
				// Built from the right arrow's color with alpha 0, and used for both arrows.
				var transparentColor = right.color;
				
				transparentColor.a = 0;
				var colorWhite =  UnityEngine.Color.white;

				arrowRightFade.append(TweenSpriteColor(right, colorWhite, transparentColor, 0.7f));
				arrowRightFade.append(TweenSpriteColor(right, transparentColor, colorWhite, 0.7f));
				
				arrowLeftFade.append(TweenSpriteColor(left, colorWhite, transparentColor, 0.7f));
				arrowLeftFade.append(TweenSpriteColor(left, transparentColor, colorWhite, 0.7f));
			}
			
			arrowRightFade.play();
			arrowLeftFade.play();
		}

		private void onCollectPress (){
			OnCollectPress();
		}

		private void onSettingsPress (){
			OnSettingsPress();
		}

		private void onMoreGamesPress(){
			OnMoreGamesPress();
		}

		public override void setLevelProgress(int level, long progress){
			// GUILevelComponent.setScore takes progress first and level second.
			levelComponent.setScore(progress, level);
		}

		/// <summary>
		/// Resets lock state on the current page's buttons by level alone, overriding any
		/// stageLockStates verdict until the next LoadPage applies it again.
		/// </summary>
		public override void setLevel(int level){
			levelComponent.setLevel(level);
			foreach(var button in machineButtons.Values){
				button.updateLockState(level);
			}
			currentUserLevel = level;
		}
		public override void setCollectState(bool canCollect, string collectTimeString){
			collectButton.Display(canCollect, collectTimeString);
			collectButton.setEnabled(canCollect);
		}
		public override void setBalance(long balance){
			balanceComponent.setBalance(balance, 1.0f);
		}
		public override void setBalanceImmediate(long balance){
			balanceComponent.setImmediate(balance);
		}
		public override void setBalance(long balance, float duration){
			balanceComponent.setBalance(balance, duration);
		}
		public override void shootCoinsAnimation(){
			Tools.ShootCoinsAt(collectButton.transform.position + STACK_DESTINATION_RELATIVE_POSITION, balanceText.transform.position + STACK_DESTINATION_RELATIVE_POSITION, 2.0f, 20, this);
		}
		
		public override void shootCoinsAnimationFromPosition(UnityEngine.Vector3 shootingSourcePosition){
			// The start is moved one unit along -z, and the target takes that same z, so the coins
			// fly at a single depth.
			var coinsStart = shootingSourcePosition - new UnityEngine.Vector3(0, 0, 1);
			var coinsTarget = new UnityEngine.Vector3(balanceText.transform.position.x, balanceText.transform.position.y, coinsStart.z);
			
			Tools.ShootCoinsAt(coinsStart,  coinsTarget, 1.0f, 7, this);
		}
		
		//MachineDownload
		public override void setStageDownloadProgress(string stageName, float progress){
			// Stages whose button is not on the current page are ignored.
			if(!machineButtons.ContainsKey(stageName))return;

			machineButtons[stageName].setStageDownloadProgress(progress);
		}

		/// <summary>
		/// On failure, the button is notified only after the popup closes, and the button is looked
		/// up at that point, so a page change while the popup is open reaches the new page's
		/// button. On success, the button is notified at once.
		/// </summary>
		public override void onStageDownloadCompleted(string stageName, bool downloadSucceeded, string resultString){
			if(!downloadSucceeded){
				SetUIStatus(false);
				var dialog = UnityEngine.Object.Instantiate(_downloadFailedPopupPrefab);
				dialog.transform.parent = transform;
				var pos = dialog.transform.position;
				// Places the failure popup 5 units further along -z than where it was
				// instantiated.
				pos.z -= 5;
				dialog.transform.position = pos;
				var failedPopup = dialog.GetComponent<LobbyDownloadFailedPopup>();
				failedPopup.Show(()=>{
					SetUIStatus(true);
					if(machineButtons.ContainsKey(stageName)){
						machineButtons[stageName].onStageDownloadCompleted(downloadSucceeded, resultString);
					}
				});
			}else if(machineButtons.ContainsKey(stageName)){
				machineButtons[stageName].onStageDownloadCompleted(downloadSucceeded, resultString);
			}
		}
		
		public override void runStageLaunchAnimationSequence(string stageName, System.Action onComplete){
			// Calls onComplete at once; there is no animation.
			onComplete();
		}
		/// <summary>
		/// onComplete is not invoked here.
		/// </summary>
		public override void runStageLockedAnimationSequence(string stageName, System.Action onComplete){
		}
		public override void onStageDownloadStarted(string stageName){
			// There is no ContainsKey check here, so the stage's button must be on the current
			// page; otherwise the Dictionary indexer throws KeyNotFoundException. The no-argument
			// overload starts the download display.
			machineButtons[stageName].onStageDownloadCompleted();
		}
		
		public override void SetUIStatus(bool enabled)
		{
		}


		/// <summary>
		/// For a button on this page, false changes nothing; only true starts the download display.
		/// </summary>
		public override void setStageDownloadStatus(string stageName, bool isDownloading){
			if(!machineButtons.ContainsKey(stageName)){
				return;
			}

			machineButtons[stageName].setStageDownloadStatus(isDownloading);
		}
		
		private void onMachineButtonPress(string machineName){

			OnMachinePress(machineName);

		}

		private void onOpenStorePress(){
			OnOpenStore();
		}

		/// <summary>
		/// Linear search that returns the first entry whose name matches; with no match it logs an
		/// error and returns null.
		/// </summary>
		private StageRequirements getRequirementsForStage(string stageName){

			foreach(var conf in GameConfig.data.STAGES_REQUIREMENTS){
				if(conf.stageName.Equals(stageName)){
					return conf;
				}
			}

			LogManager.instance.LogError(string.Format(TAG.VAR_MTk1MDk0OTQ4Njk2.ToString(), stageName));

			return null;
		}

		void Update(){

		}

	}
}
