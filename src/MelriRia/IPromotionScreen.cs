using UnityEngine;

namespace MelriRia {
	/// <summary>A popup that shows one promotion once its image is loaded.</summary>
	public interface IPromotionScreen {
		void Construct(Texture2D texture, IPromotionData data, Player player);
		void Close();
	}
}
