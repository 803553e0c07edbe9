/*
 * Chooses the animation component for a symbol. A symbol wider and taller than one cell gets
 * AnimatedHugeSymbol; any other symbol gets AnimatedSymbolWithSpriteAnimation only when the
 * machine's sprite definitions mark it as animated, and otherwise gets null.
 */
using UnityEngine;

namespace MelriRia
{
	public class AnimatedSymbolFactory {
		
		public static IAnimatedSymbol addAnimatedSymbolToObject (GameObject symbolObject, SymbolDimensions symbolDimension, MachineSettings machineSettings)
		{
			
			if (symbolDimension.width > 1 && symbolDimension.height > 1) {
				return symbolObject.AddComponent<AnimatedHugeSymbol> ();
			}
			
			bool hasSpriteAnimation = machineSettings.SYMBOL_SPRITES_DEFINITIONS.SymbolHasSpriteAnimation (symbolDimension.symbolIdentifier);
			if (hasSpriteAnimation) {
				return symbolObject.AddComponent<AnimatedSymbolWithSpriteAnimation> ();
			}
			
			return null;
		}
		
		/// <summary>
		/// Repeats the choice made in addAnimatedSymbolToObject without adding a component, so the
		/// two must change together; for example, a 2x1 symbol with no sprite animation returns
		/// false.
		/// </summary>
		public static bool hasSymbolAnimation(SymbolDimensions symbolDimension, MachineSettings machineSettings) {
			if (symbolDimension.width > 1 && symbolDimension.height > 1) {
				return true;
			}
			
			bool hasSpriteAnimation = machineSettings.SYMBOL_SPRITES_DEFINITIONS.SymbolHasSpriteAnimation (symbolDimension.symbolIdentifier);
			if (hasSpriteAnimation) {
				return true;
			}
			
			return false;
		}

	}
}
