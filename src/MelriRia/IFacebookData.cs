/*
 * Gets and sets the player's Facebook ID, and whether the player has connected.
 */
namespace MelriRia {
	/// <summary>The player's Facebook connection.</summary>
	public interface IFacebookData {
		string getFacebookID();
		void setFacebookID(string fbid);
		bool didConnectToFB();
		void setDidConnectToFB(bool didConnectToFB);
	}
}
