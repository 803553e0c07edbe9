/*
 * Animates a symbol that spans more than one cell in both directions by splitting it into its
 * single-cell symbols on a winning-line event. The huge sprite shrinks to nothing with a back-in
 * ease over 0.5 s, and each underlying symbol then grows from zero to full size over the next 0.5
 * s. When that tween flow completes, onAnimatedSymbolSplit is raised with this component. The
 * underlying symbols must be registered first, through Symbol.setAnimatedSymbol calling
 * addUnderlyingSymbol.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

namespace MelriRia
{
	[RequireComponent(typeof(tk2dSprite))]
	public class AnimatedHugeSymbol : MonoBehaviour, IAnimatedSymbol {	
		
		/// <summary>
		/// Set on the first winning-line request and never cleared in this class, so each instance
		/// splits at most once.
		/// </summary>
		private bool m_animating = false;
		
		private tk2dSprite m_sprite;
		
		/// <summary>
		/// These are the cells revealed when the huge sprite shrinks away.
		/// </summary>
		private List<Symbol> m_underlyingSymbols = new List<Symbol>();

		private string m_resourceRequestTag;

		public Action<IAnimatedSymbol> onAnimatedSymbolSplit {
			get;
			set;
		}
		
		public List<Symbol> underlyingSymbols {
			get {
				return m_underlyingSymbols;
			}
		}
		
		public void setResourceRequestString (string resourceString) {
			m_resourceRequestTag = resourceString;
		}
		
		public void addUnderlyingSymbol (Symbol symbol) {
			m_underlyingSymbols.Add(symbol);
		}
		
		// Use this for initialization
		void Start ()
		{
			m_sprite = GetComponent<tk2dSprite> ();
		}
		
		/// <summary>
		/// The reel number is ignored here; only the event and the sound flag are forwarded.
		/// </summary>
		public IEnumerator getAnimationForEvent (SymbolAnimationEvents animationEvent, int reelNumber, bool soundsShouldPlay = true) {
			return getAnimationForEvent(animationEvent, soundsShouldPlay);
		}
		
		public IEnumerator getAnimationForEvent (SymbolAnimationEvents animationEvent, bool soundsShouldPlay = true)
		{
			// Returns null for any call after the first split and for every other event, so
			// callers must handle a null enumerator.
			if (m_animating) {
				return null;
			}
			
			//if a win
			if (animationEvent == SymbolAnimationEvents.ON_WINNING_LINE_DRAWING) {
				m_animating = true;
				return hugeSymbolAnimation ();
			} else {
				return null;
			}
		}
		
		private IEnumerator hugeSymbolAnimation () {
			
			SoundManager.sharedManager().playEffect (ResourceManager.sharedManager.LoadSound("Huge_Shrinking", m_resourceRequestTag));
			
			GoTweenFlow flow = new GoTweenFlow ();
			flow.insert (0.0f, tweenSymbolScale (m_sprite.gameObject, 0.0f, 0.5f, GoEaseType.BackIn));
			foreach( Symbol symbol in m_underlyingSymbols) {
				flow.insert(0.5f, tweenSymbolScale(symbol.sprite.gameObject, 1.0f, 0.5f, GoEaseType.BackOut));
				// Each cell is zeroed and activated before the flow plays, so it stays hidden
				// until its grow tween starts at 0.5 s, just as the huge sprite finishes
				// shrinking.
				symbol.sprite.gameObject.transform.localScale = new Vector3(0.0f, 0.0f);
				symbol.sprite.gameObject.SetActive(true);
			}
			flow.play ();
			
			flow.setOnCompleteHandler((AbstractGoTween tween) => {
				if (onAnimatedSymbolSplit != null) {
					onAnimatedSymbolSplit (this);
				}
			});
			
			flow.autoRemoveOnComplete = true;
			
			
			// The one-second wait covers the 0.5 s shrink plus the 0.5 s grow, so a caller
			// yielding on this coroutine resumes about when the split ends.
			yield return new WaitForSeconds(1.0f);
		}
		
		private GoTween tweenSymbolScale(GameObject gameObject, float scaleFactor, float tweenTime, GoEaseType easeType) {
			GoTweenConfig scaleConfig = new GoTweenConfig();
			
			// Z stays at 1 and only X and Y scale; a factor of 0 hides the object, and 1 restores
			// its normal size.
			ScaleTweenProperty prop = new ScaleTweenProperty (new Vector3 (scaleFactor, scaleFactor, 1));
			scaleConfig.addTweenProperty (prop);
			
			scaleConfig.setEaseType (easeType);
			
			return new GoTween (gameObject.transform, tweenTime, scaleConfig, delegate(AbstractGoTween tween) {
				
			});
		}
		
	}
}
