using System.Collections.Generic;
using UnityEngine;

namespace MelriRia {
	/// <summary>
	/// The more-games wall: a tile per game (Game1, Game2...) with its name; a tap opens the game's link, or, on an
	/// in-play ad's tile, tells the ad network of the click.
	/// </summary>
	[RequireComponent(typeof(Screen))]
	public class MoreGamesScreen : MonoBehaviour {
		const float TILE_WIDTH = 220f;

		public GameObject tileTemplate;
		public tk2dUIItem closeButton;

		public Texture2D backgroundTexture;
		public List<Texture2D> tileTextures;

		void Awake() {
			closeButton.OnClick += delegate() { GetComponent<Screen>().Close(); };
		}

		public void loadMoreGames(List<MoreGamesTileData> tiles, List<Texture2D> textures, Texture2D background) {
			backgroundTexture = background;
			tileTextures = textures;
			tileTemplate.SetActive(false);
			for (int i = 0; i < tiles.Count; i++) {
				MoreGamesTileData tile = tiles[i];
				GameObject item = (GameObject)Instantiate(tileTemplate, tileTemplate.transform.parent);
				item.name = "Game" + (i + 1);
				item.transform.localPosition = tileTemplate.transform.localPosition + new Vector3(TILE_WIDTH * i, 0f, 0f);
				item.GetComponentInChildren<tk2dTextMesh>(true).text = tile.name;
				item.GetComponent<tk2dUIItem>().OnClick += delegate() {
					if (tile.inPlay != null) {
						tile.inPlay.click();
					} else {
						Application.OpenURL(tile.url);
					}
					AnalyticsManager.sharedManager().reportEvent(Reporter.MORE_GAMES_EVENT_TAG, new Dictionary<string, string> { {"game", tile.name} });
				};
				item.SetActive(true);
				if (tile.inPlay != null) {
					tile.inPlay.show();
				}
			}
		}
	}
}
