namespace MelriRia {
	/// <summary>One game on the more-games wall: its name, its image and where a tap leads, or an ad network's in-play ad.</summary>
	public class MoreGamesTileData {
		public readonly string name;
		public readonly string imageUrl;
		public readonly string url;
		public readonly ChartboostSDK.CBInPlay inPlay;

		public MoreGamesTileData(string name, string imageUrl, string url, ChartboostSDK.CBInPlay inPlay) {
			this.name = name;
			this.imageUrl = imageUrl;
			this.url = url;
			this.inPlay = inPlay;
		}
	}
}
