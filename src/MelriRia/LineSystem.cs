namespace MelriRia {
	/// <summary>The paylines drawn over the reels (state only): the first n lines, or the win being shown.</summary>
	public class LineSystem {
		public int shownLines { get; private set; }
		public LineWinData shownWin { get; private set; }

		public void showLines(int count) {
			shownLines = count;
			shownWin = null;
		}

		public void showWin(LineWinData win) {
			shownLines = 0;
			shownWin = win;
		}

		public void hide() {
			showLines(0);
		}
	}
}
