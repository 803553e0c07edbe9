/*
 * A serializable holder for scatter options, with no logic of its own.
 */
namespace MelriRia {
	[System.Serializable]
	public class ScatterConfiguration {
		public bool hasRetrigger;
		public int freeSpinsRetrigger;
		public string scatterSceneName;
	}
}
