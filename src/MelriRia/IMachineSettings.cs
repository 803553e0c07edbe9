/*
 * An empty interface: it asks no members of the types that implement it.
 */
namespace MelriRia {
	public interface IMachineSettings {
	}
}
