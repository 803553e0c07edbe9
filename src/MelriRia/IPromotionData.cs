using System;
using UnityEngine;

namespace MelriRia {
	/// <summary>An offer from the game's promotion data: it names its kind and the prefab that shows it.</summary>
	public interface IPromotionData {
		string promotionType { get; }
		string prefabName { get; }
		string promotionName { get; }
		bool isReadyToDisplay { get; }
		void loadData(JSONObject data, string placement, Action<IPromotionData, string> onSuccess, Action onFailure);
		void loadPromotionTexture(Action<Texture2D> onLoad, Action onLoadFailed);
	}
}
