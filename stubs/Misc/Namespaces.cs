// Stand-in for the namespaces of two plug-ins (Master Audio, UUU UI) that src/ names in `using` lines
// but takes no type from. A namespace exists only with a type in it, hence one empty internal class each.
namespace DarkTonic.MasterAudio {
	// Placeholder so the namespace exists.
	internal class NamespacePlaceholder {
	}
}

namespace UUU.UI {
	// Placeholder so the namespace exists.
	internal class NamespacePlaceholder {
	}
}
