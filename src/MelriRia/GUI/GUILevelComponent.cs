using System;

namespace MelriRia.GUI {
	/// <summary>
	/// Shows the level, and the progress towards the next one on a bar and a percentage label.
	/// </summary>
	public class GUILevelComponent {
		private tk2dUIProgressBar bar;
		private ITextComponent levelLabel;
		private ITextComponent scoreLabel;

		public GUILevelComponent(tk2dUIProgressBar bar, ITextComponent levelLabel, ITextComponent scoreLabel) {
			this.bar = bar;
			this.levelLabel = levelLabel;
			this.scoreLabel = scoreLabel;
		}

		/// <summary>The score counts within the level: the bar is full at the score the level needs.</summary>
		public void setScore(long score, int level) {
			double progress = Math.Min(1, Math.Max(0, score / LevelComponent.getLevelUpNeededScore(level)));
			bar.Value = (float)progress;
			scoreLabel.text = (int)(progress * 100) + "%";
		}

		public void setLevel(int level) {
			levelLabel.text = level.ToString();
		}
	}
}
