namespace MelriRia {
	/// <summary>The player as the spin services, reports and server requests see it.</summary>
	public interface IPlayer {
		void addBalance(long change);
		void addScore(long change);
		long getBalance();
		long getScore();
		int getLevel();
		string getDeviceId();
		string getFacebookID();
		long getEventCounter();
	}
}
