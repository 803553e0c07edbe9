/*
 * Shows a machine's download state. StartDownloadSequence hides and shrinks the play button, shows
 * the progress group at zero and starts an endless text color pulse. SetProgress sets the bar's
 * clip width. FinishDownloadSequence hides the group and stops the pulse; on success it also
 * scales in the play button and plays a sound.
 */
using UnityEngine;

public class SlotBonanzaLobbyStageDownloadProgress : MonoBehaviour {
	
	public GameObject _stageDownloadGroup;

	public tk2dSprite _downloadingTextSprite;
	public tk2dClippedSprite _downloadProgressSprite;

	public GameObject _stageButton;
	
	public GameObject endOfDownloadPlayButton;
	
	public AudioSource endOfDownloadSoundEffect;
	
	private enum FadeDirection{
		FadeIn,
		FadeOut,
	}
	
	private enum ScaleDirection{
		ScaleUp,
		ScaleDown,
	}

	void Awake(){
		SetVisibility(false);
	}

	void Start () {
		
	}

	void Update () {
	}


	/// <summary>
	/// Each tween's completion starts the opposite one, so the text keeps swinging between white
	/// and half grey every second until FinishDownloadSequence kills the tweens on the text sprite.
	/// </summary>
	private void RunTextFadeAnimation(FadeDirection direction){
		Color toColor;
		
		if(direction == FadeDirection.FadeIn){
			toColor = new Color(1,1,1,1);
		}else{
			toColor = new Color(0.5f,0.5f,0.5f, 1);
		}
		
		var config = new GoTweenConfig().colorProp(TAG.VAR_MjUxNDg.ToString(), toColor, false).setEaseType(GoEaseType.SineInOut);
		var fadeTween = new GoTween(_downloadingTextSprite, 1.00f, config, (t)=>{

			var newDirection = (direction == FadeDirection.FadeIn)?FadeDirection.FadeOut:FadeDirection.FadeIn;

			RunTextFadeAnimation(newDirection);
		});
		
		Go.addTween(fadeTween);
	}
	
	/// <summary>
	/// Tweens the play button's scale over 0.5 s, to 1 for ScaleUp or 0.75 for ScaleDown.
	/// </summary>
	private void RunButtonScaleAnimation(ScaleDirection direction){
		Vector3 toScale;
		
		if(direction == ScaleDirection.ScaleDown){
			toScale = new Vector3(0.75f, 0.75f, 1);
		}else{
			toScale = new Vector3(1f, 1f, 1);
		}
		
		var config = new GoTweenConfig().scale(toScale, false).setEaseType(GoEaseType.SineInOut);
		var scaleTween = new GoTween(endOfDownloadPlayButton.transform, 0.5f, config, (t)=>{} );
		
		Go.addTween(scaleTween);
	}
	
	private void SetVisibility(bool show){
		_stageDownloadGroup.SetActive(show);
	}
	

	public void StartDownloadSequence(){
		endOfDownloadPlayButton.SetActive(false);

		// A scale-up still running from an earlier download stops, and the button starts again from (0,0,1).
		Go.killAllTweensWithTarget(endOfDownloadPlayButton.transform);
		if(!endOfDownloadPlayButton.transform.localScale.Equals(new Vector3(0,0,1))){

			endOfDownloadPlayButton.transform.localScale = new Vector3(0, 0, 1);

		}

		SetVisibility(true);
		SetProgress(0);
		RunTextFadeAnimation(FadeDirection.FadeOut);
	}
	
	public void FinishDownloadSequence(bool downloadSucceded){
		SetVisibility(false);

		if(downloadSucceded){
			endOfDownloadPlayButton.SetActive(true);
			RunButtonScaleAnimation(ScaleDirection.ScaleUp);
			endOfDownloadSoundEffect.Play();
		}

		Go.killAllTweensWithTarget(_downloadingTextSprite);
	}
	
	public void SetProgress(float progress){
		// Example: 1.4 becomes 1 and -0.2 becomes 0, so the clip width stays between 0 and 1.
		var clampedProgress = Mathf.Clamp(progress, 0, 1);

		var newRect = _downloadProgressSprite.ClipRect;
		newRect.width = clampedProgress;

		_downloadProgressSprite.ClipRect = newRect;
	}
}
