/*
 * Reads and writes four jackpot amounts: the plain one, then bronze, silver and gold.
 */
namespace MelriRia {
	/// <summary>A machine's jackpot amounts.</summary>
	public interface IMachineData {
		long Jackpot { get; set; }
		long BronzeJackpot { get; set; }
		long SilverJackpot { get; set; }
		long GoldJackpot { get; set; }
	}
}
