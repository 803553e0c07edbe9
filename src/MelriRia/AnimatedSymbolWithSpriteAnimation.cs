/*
 * Plays a prefab sprite animation over a symbol when a winning line is drawn. The prefab is loaded
 * lazily on the first animation request, using the resource tag, and is parented to this object.
 * When the winning-line event arrives, the coroutine hides the underlying symbol sprites, starts
 * the animator and sets the clip to play once. The prefab's sound plays only for reel 0.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

namespace MelriRia
{
	public class AnimatedSymbolWithSpriteAnimation : MonoBehaviour, IAnimatedSymbol
	{	
		private string m_resourceRequestTag;
		private GameObject m_spriteAnimationInstance = null;
		/// <summary>
		/// Set before the load is tried, so a missing prefab is never retried; later requests see a
		/// null instance and return null.
		/// </summary>
		private bool m_animationObjectInitialized = false;
		
		public Action<IAnimatedSymbol> onAnimatedSymbolSplit {
			get;
			set;
		}
		
		public List<Symbol> underlyingSymbols {
			get {
				return m_underlyingSymbols;
			}
		}
		
		private List<Symbol> m_underlyingSymbols = new List<Symbol>();
		
		// Use this for initialization 
		void Start ()
		{

		}
		
		private void instantiateSpriteAnimation ()
		{
			if (m_animationObjectInitialized) {
				return;
			}
			
			m_animationObjectInitialized = true;

			// At least one symbol must be registered before the first request; the prefab name is
			// that symbol's current sprite name plus a suffix, so a sprite named Seven loads
			// Seven_SpriteAnimation.
			string spriteName = m_underlyingSymbols [0].GetGraphicsNodeSpriteName ();

			string animationPrefabName = spriteName + "_SpriteAnimation";
			GameObject animationForSymbol = ResourceManager.sharedManager.LoadPrefab (animationPrefabName, m_resourceRequestTag);
			
			if (animationForSymbol != null) {
				m_spriteAnimationInstance = Instantiate (animationForSymbol);
				m_spriteAnimationInstance.transform.parent = gameObject.transform;
				m_spriteAnimationInstance.transform.localPosition = new Vector3 (0, 0, -0.1f);
				
				tk2dSpriteAnimator spriteAnimator = m_spriteAnimationInstance.GetComponent<tk2dSpriteAnimator>();
				// Autoplay is switched off so the animation starts only when
				// spriteAnimationCoroutine calls Play.
				spriteAnimator.playAutomatically = false;
			}
		}
		
		// Update is called once per frame
		void Update ()
		{
			
		}
		
		public void addUnderlyingSymbol (Symbol symbol) {
			m_underlyingSymbols.Add(symbol);
		}
		
		public void setResourceRequestString (string resourceString) {
			m_resourceRequestTag = resourceString;
		}
		
		public IEnumerator getAnimationForEvent (SymbolAnimationEvents animationEvent, bool soundShouldPlay = true) {
			// This overload forwards reel 0, so it plays the prefab sound whenever soundShouldPlay
			// is true.
			return getAnimationForEvent (animationEvent, 0, soundShouldPlay);
		}
		
		public IEnumerator getAnimationForEvent (SymbolAnimationEvents animationEvent, int reelNumber, bool soundShouldPlay = true)
		{	
			instantiateSpriteAnimation ();
			
			if (m_spriteAnimationInstance == null) {
				return null;
			}
			
			IEnumerator result = null;
			if (animationEvent == SymbolAnimationEvents.ON_WINNING_LINE_DRAWING) {
				result = spriteAnimationCoroutine (reelNumber, soundShouldPlay);
			}
			
			return result;
		}
		
		private IEnumerator spriteAnimationCoroutine (int reelNumber, bool soundShouldPlay) {
			foreach (Symbol symbol in m_underlyingSymbols) {
				symbol.sprite.gameObject.SetActive (false);
			}

			
			tk2dSpriteAnimator animator = m_spriteAnimationInstance.GetComponent<tk2dSpriteAnimator> ();
			animator.Play ();

			// Symbols on any other reel animate silently, so a win spread over several reels plays
			// the sound at most once, from reel 0.
			if (reelNumber == 0) {
				SoundHolder soundHolder = m_spriteAnimationInstance.GetComponent<SoundHolder>();
				
				//FIRST Reel only.
				//play the sound only in the Reel 0.
				if (soundHolder != null) {
					if (soundHolder.sound != null && soundShouldPlay) {
						SoundManager.sharedManager().playEffect (soundHolder.sound);
					}
				}
			}
			// The underlying sprites stay hidden after the clip ends, because nothing in this
			// class shows them again; Symbol.Reset reactivates them.
			animator.CurrentClip.wrapMode = tk2dSpriteAnimationClip.WrapMode.Once;

			// Ends at once while the animation runs on by itself, so a caller yielding on this
			// coroutine does not wait for the clip to finish.
			yield break;
		}
	}
}
