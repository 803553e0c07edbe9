using System;
using UnityEngine;
using MelriRia.Analytics;

namespace MelriRia {
	/// <summary>A gift of coins the player has been given, with the image that announces it.</summary>
	public class SpecialGift {
		public readonly long coins;
		public readonly string imageUrl;
		public Texture2D texture;

		public SpecialGift(long coins, string imageUrl) {
			this.coins = coins;
			this.imageUrl = imageUrl;
		}

		public void loadPromotionTexture(Action onLoad, Action onLoadFailed) {
			CachingManager.instance.LoadImageFromCacheOrWeb(imageUrl, this, delegate(Texture2D image, object sender) {
				texture = image;
				onLoad();
			}, delegate(object sender) {
				onLoadFailed();
			});
		}
	}
}
