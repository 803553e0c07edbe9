using System;

namespace MelriRia {
	/// <summary>Hands a line win to the win label in parts (onGain); the parts add up to the amount.</summary>
	public interface ILineWinGainAnimation {
		void ShowLineWinGain(long amount, Action<long> onGain);
		/// <summary>Drops every gain still running (a new spin starts from 0).</summary>
		void Reset();
	}
}
