/*
 * Drives one machine tile in the lobby: it shows either its enabled or its disabled child, and on
 * press either passes its machine name to onMachinePress or shows a locked popup. SetMachineData
 * sets the name and sprite, and init supplies the popup prefab and stage requirements. After that,
 * lock state comes from updateLockState (level) or setLockState (explicit verdict), whichever is
 * called last. The download calls hand off to the SlotBonanzaLobbyStageDownloadProgress on the
 * same object.
 */
using UnityEngine;
using MelriRia;

namespace MelriRia
{
public class SlotBonanzaLobbyMachineButton : MonoBehaviour {
	
	private const string COMMING_SOON_MACHINE_NAME = "comming";
	
	public tk2dUIItem button;
	public string machineName;
	public System.Action<string> onMachinePress;
	
	public GameObject enabledState;	
	public GameObject disabledState;
	public GameObject buttonCenterPlaceholder;

	private SlotBonanzaLobbyStageDownloadProgress _downloadProgressComponent;

	private bool _enabled;
	
	private GameObject _machineLockedPopupPrefab;
	
	private StageRequirements _stageConfiguration;

	private SlotBonanzaMachineData _machineData;
	
	/// <summary>
	/// Each button starts disabled until updateLockState or setLockState enables it.
	/// </summary>
	void Awake(){

		button.OnClick += onButtonPress;
		
		_enabled = false;
		
		enabledState.SetActive(_enabled);
		disabledState.SetActive(!_enabled);
		
		_downloadProgressComponent = GetComponent<SlotBonanzaLobbyStageDownloadProgress>();
	}
	
	/// <summary>
	/// A locked button named like the coming-soon constant does nothing; any other locked one shows
	/// the popup. onMachinePress must be set before an enabled button is pressed.
	/// </summary>
	private void onButtonPress(){
		if(!_enabled){
			if(machineName.Equals(COMMING_SOON_MACHINE_NAME)){
				return;
			}
			
			ShowMachineLockedPopup();
		}
		
		if(_enabled){
			onMachinePress(machineName);
		}
		
	}
	
	void Update () {
	}

	public void init (GameObject machineLockedPopupPrefab, StageRequirements stageConfiguration)
	{
		_machineLockedPopupPrefab = machineLockedPopupPrefab;
		_stageConfiguration = stageConfiguration;
	}

	/// <summary>
	/// Example: requiredLevel 5 at user level 4 disables the button, and level 5 enables it. With
	/// no requirements it changes nothing.
	/// </summary>
	public void updateLockState(int UserLevel)
	{
		if(_stageConfiguration != null){
			_enabled = _stageConfiguration.requiredLevel <= UserLevel;

			enabledState.SetActive(_enabled);
			disabledState.SetActive(!_enabled);
		}
	}

	public void setLockState(bool isLocked){
		_enabled = !isLocked;

		enabledState.SetActive(_enabled);
		disabledState.SetActive(!_enabled);
	}

	
	/// <summary>
	/// The button stays unclickable until the popup reports closing. The popup is placed 10 units
	/// along -z from the centre placeholder and shows the required level when requirements exist.
	/// </summary>
	private void ShowMachineLockedPopup(){
		
		button.enabled = false;
		
		var popup = Instantiate(_machineLockedPopupPrefab);
		popup.transform.parent = transform;
		var popupPos = buttonCenterPlaceholder.transform.position;
		popupPos.z -= 10;
		popup.transform.position = popupPos;

		var popupInstance = popup.GetComponent<SlotBonanzaLobbyMachineLockedPopup>();

		if(_stageConfiguration != null){
			popupInstance.SetText(string.Format(LocalizationManager.sharedManager.GetTextValue(TAG.VAR_M1MzY5MzM.ToString()), _stageConfiguration.requiredLevel ));
		}else{
			popupInstance.SetText(TAG.VAR_M1MzY5MzQ.ToString());
		}

		popupInstance.OnPopupClosed += OnMachineLockedPopupClose;
		popupInstance.Show();
	}
	
	private void OnMachineLockedPopupClose(){
		button.enabled = true;
	}
	
	
	public void setStageDownloadProgress(float progress){
		_downloadProgressComponent.SetProgress(progress);
	}

	/// <summary>
	/// Re-enables clicking and ends the progress display, which shows the play button only on
	/// success.
	/// </summary>
	public void onStageDownloadCompleted(bool downloadSucceeded, string resultString){
		button.enabled = true;

		_downloadProgressComponent.FinishDownloadSequence(downloadSucceeded);
	}
	/// <summary>
	/// This overload takes no arguments; it blocks clicks and starts the progress display from
	/// zero.
	/// </summary>
	public void onStageDownloadCompleted(){

		button.enabled = false;

		_downloadProgressComponent.StartDownloadSequence();
	}


	public void setStageDownloadStatus(bool isDownloading){
		if(isDownloading){
			onStageDownloadCompleted();
		}
	}

	public void SetMachineData(SlotBonanzaMachineData data){
		_machineData = data;

		machineName = _machineData.GetMachineTag();

		RefreshSprite();
	}

	/// <summary>
	/// Both states show the same sprite, found by a TAG prefix joined with the machine tag.
	/// </summary>
	public void RefreshSprite(){
		int spriteID = FindSpriteIDInCollection();

		enabledState.GetComponent<tk2dSprite> ().SetSprite(spriteID);
		disabledState.GetComponent<tk2dSprite> ().SetSprite(spriteID);
	}

	private int FindSpriteIDInCollection(){
		return enabledState.GetComponent<tk2dSprite>().Collection.GetSpriteIdByName(TAG.VAR_M1OTM1Mzk4Noooo + _machineData.GetMachineTag());
	}
}
}
