using System.Collections.Generic;

namespace MelriRia {
	/// <summary>One cell of a result: the item shown, its symbol type, and what side experiences attached to it.</summary>
	public class ResultSymbolData {
		public string itemIdentifier;
		public int symbolIdentifier;
		private List<ISideExperienceSymbolData> sideExperienceData = new List<ISideExperienceSymbolData>();

		public ResultSymbolData(string itemIdentifier, int symbolIdentifier) {
			this.itemIdentifier = itemIdentifier;
			this.symbolIdentifier = symbolIdentifier;
		}

		public void AddSideExperienceData(ISideExperienceSymbolData data) {
			sideExperienceData.Add(data);
		}

		public List<ISideExperienceSymbolData> GetSideExperienceData() {
			return sideExperienceData;
		}

		public void ClearSideExperienceData() {
			sideExperienceData.Clear();
		}
	}
}
