using System;
using UnityEngine;

namespace MelriRia {
	/// <summary>
	/// The progressive jackpots panel: for each tier (a child named after its eJackpotType) the amount now, the
	/// jackpot symbols it needs and its minimum bet, and a BetButton that asks the machine for that bet.
	/// </summary>
	public class ProgressiveJackpotScreen : MonoBehaviour {
		public Transform symbolAnchor;

		ProgressiveJackpotParams[] jackpots;
		MachineData data;

		public void init(ProgressiveJackpotParams[] jackpots, MachineData data, Symbol jackpotSymbol, Action<int> onBetRequested) {
			this.jackpots = jackpots;
			this.data = data;
			jackpotSymbol.transform.parent = symbolAnchor;
			jackpotSymbol.transform.localPosition = Vector3.zero;
			foreach (var jackpot in jackpots) {
				var tier = transform.Find(jackpot.jackpotType.ToString());
				label(tier, "Matches").text = jackpot.numOfMatches.ToString();
				label(tier, "MinimumBet").text = Tools.getNumericFormatString(jackpot.minimumBet);
				int bet = jackpot.minimumBet;
				tier.Find("BetButton").GetComponent<tk2dUIItem>().OnClick += () => onBetRequested(bet);
			}
			Update();
		}

		void Update() {
			if (jackpots == null) {
				return;
			}
			foreach (var jackpot in jackpots) {
				long amount = jackpot.jackpotType == eJackpotType.BRONZE ? data.BronzeJackpot
					: jackpot.jackpotType == eJackpotType.SILVER ? data.SilverJackpot : data.GoldJackpot;
				label(transform.Find(jackpot.jackpotType.ToString()), "Amount").text = Tools.getNumericFormatString(amount);
			}
		}

		static ITextComponent label(Transform tier, string name) {
			return (ITextComponent)tier.Find(name).GetComponent(typeof(ITextComponent));
		}
	}
}
