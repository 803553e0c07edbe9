using System.Collections;

namespace MelriRia {
	/// <summary>A win animation added to a symbol object (AnimatedSymbolFactory).</summary>
	public interface IAnimatedSymbol {
		/// <summary>Null when there is nothing to play for the event.</summary>
		IEnumerator getAnimationForEvent(SymbolAnimationEvents animationEvent, int reelNumber, bool soundShouldPlay = true);
		void addUnderlyingSymbol(Symbol symbol);
		/// <summary>The machine tag its sounds and prefabs are loaded under.</summary>
		void setResourceRequestString(string resourceString);
	}
}
