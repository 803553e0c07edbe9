namespace MelriRia {
	/// <summary>The game's resource manager (global ResourceManager) under the name other files give it.</summary>
	public class ResourceManager : global::ResourceManager {
	}
}
