/*
 * Plays a short locked-machine notice: Show triggers the pop-out animation, waits 1.5 s, triggers
 * pop-in, then waits for the animator event that calls PopInAnimationCompletedEvent. After that it
 * calls OnPopupClosed and destroys itself.
 */
using UnityEngine;
using System.Collections;
using MelriRia;

public class SlotBonanzaLobbyMachineLockedPopup : MonoBehaviour {
	
	public tk2dTextMesh _textMesh;
	
	public System.Action OnPopupClosed; 
	
	private Animator _animator;
	
	private bool _popInEventComplete;
	private bool _popOutEventComplete;
	
	void Awake(){
		_animator = GetComponent<Animator>();
	}

	void Start () {
	}
	
	void Update () {
		
	}
	
	public void Show(){
		StartCoroutine(ShowPopupCoroutine());
	}
	
	IEnumerator ShowPopupCoroutine(){
		
		_popInEventComplete = false;
		_popOutEventComplete = false;
		
		PopOut();
		
		yield return new WaitForSeconds(1.5f);
		
		PopIn();
		
		// Polls once per frame; if the animation event never fires, the coroutine never ends.
		while (!_popInEventComplete) {
			yield return null;
		}
		
		// The popup destroys itself only when OnPopupClosed has a handler.
		if (OnPopupClosed != null) {
			OnPopupClosed();
			
			Destroy(gameObject);
		}
	}
	
	private void PopIn(){
		_animator.SetTrigger(TAG.VAR_M1ODQ0ODM.ToString());
	}
	
	private void PopOut(){
		_animator.SetTrigger(TAG.VAR_M1ODQ0OTQ.ToString());
	}
	
	public void SetText(string text){
		_textMesh.text = text;
	}
	
	
	public void PopInAnimationCompletedEvent(){
		_popInEventComplete = true;
	}
	
	public void PopOutAnimationCompletedEvent(){
		_popOutEventComplete = true;
	}
}
