using UnityEngine;

namespace MelriRia.GUI {
	/// <summary>
	/// Shows a balance on a label. A new balance counts up (or down) to its target in whole numbers.
	/// </summary>
	public class GUIBalanceComponent : MonoBehaviour {
		private ITextComponent label;
		private long shown;
		private long target;

		/// <summary>The component lives on the host, which runs its count tweens.</summary>
		public static GUIBalanceComponent Create(ITextComponent label, GameObject host) {
			GUIBalanceComponent component = host.AddComponent<GUIBalanceComponent>();
			component.label = label;
			return component;
		}

		/// <summary>The value on the label; the count tween sets it by name.</summary>
		public long displayedBalance {
			get { return shown; }
			set {
				shown = value;
				label.text = Tools.getNumericFormatString(value);
			}
		}

		public void setImmediate(long balance) {
			Go.killAllTweensWithTarget(this);
			target = balance;
			displayedBalance = balance;
		}

		/// <summary>Counts from the value shown now to the new balance over the given seconds.</summary>
		public void setBalance(long balance, float seconds) {
			if (seconds <= 0) {
				setImmediate(balance);
				return;
			}
			Go.killAllTweensWithTarget(this);
			target = balance;
			Go.addTween(new GoTween(this, seconds, new GoTweenConfig().addTweenProperty(new LongTweenProperty("displayedBalance", balance))));
		}

		/// <summary>Coins credited while the label is not showing the real balance (during a spin): the
		/// target moves by the change.</summary>
		public void addToDisplayedBalance(long change) {
			setBalance(target + change, 1f);
		}
	}
}
