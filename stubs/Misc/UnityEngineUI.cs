// Stand-in for the namespace of Unity's UI package, which src/ names in a `using` line (LocalisedITextComponent)
// but takes no type from. A namespace exists only with a type in it.
namespace UnityEngine.UI {
	// Placeholder so the namespace exists.
	internal class NamespacePlaceholder {
	}
}
