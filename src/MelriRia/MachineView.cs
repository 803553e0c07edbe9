using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace MelriRia {
	/// <summary>
	/// Shows the spins on the machine's reels and tells the machine, in order: the spin starts, the reels have
	/// stopped, the result is shown, each special win (holding while the machine pauses the view), a pause spot,
	/// then the follow-up spins the machine hands back (free spins, cascades) the same way, and the end of the spin.
	/// The line wins keep cycling until the next spin.
	/// </summary>
	public class MachineView : MonoBehaviour {
		/// <summary>The first reel passes this many symbols before it stops, each next reel NEXT_REEL_SYMBOLS more.</summary>
		const int FIRST_REEL_SYMBOLS = 12;
		const int NEXT_REEL_SYMBOLS = 4;
		/// <summary>Seconds each line win shows in the cycle. A result with line wins is held this long (half on an
		/// auto-spin) before the spin goes on.</summary>
		const float LINE_WIN_SECONDS = 1f;

		public event Action<ISpinResult> onSpinStart;
		public event Action<ISpinResult> onDisplayResult;
		public event Action<IWin> onWin;
		public event Action onSpinEnd;
		/// <summary>The next spin of the chain, or null when it has ended.</summary>
		public event Func<ISpinResult> onNextSpinRequest;
		public event Action onStopSpinAvailable;
		public event Action onSpinAnimationEnd;
		public event Action onPauseSpot;

		public readonly LineSystem lineSystem = new LineSystem();
		public bool isScatterEffectOn { get; private set; }

		MachineSettings settings;
		ReelSystem reelSystem;
		ISpinResult result;
		bool paused;
		HashSet<string> pauseTags = new HashSet<string>();
		bool isAutoSpinOn;
		bool stopRequested;
		bool showingResults;
		Coroutine presentation;
		Coroutine lineCycle;

		public static MachineView Create(MachineSettings settings, Transform parent) {
			MachineView view = new GameObject("MachineView").AddComponent<MachineView>();
			view.transform.parent = parent;
			view.transform.localPosition = Vector3.zero;
			view.settings = settings;
			view.reelSystem = ReelSystem.Create(settings, view.transform);
			return view;
		}

		public ReelSystem getReelSystem() {
			return reelSystem;
		}

		public void showSymbols(SymbolsArray symbols) {
			reelSystem.show(symbols);
		}

		public void show(ISpinResult result, SPIN_SPEED_SETTINGS speed) {
			show(result, DirectorDisplayBehaviour.DEFAULT_DISPLAY, speed);
		}

		/// <summary>A spin shown while the last one is still on show drops it: no more events come for it.</summary>
		public void show(ISpinResult result, DirectorDisplayBehaviour behaviour, SPIN_SPEED_SETTINGS speed) {
			if (presentation != null) {
				StopCoroutine(presentation);
			}
			presentation = StartCoroutine(present(result, behaviour, speed));
		}

		/// <summary>The untagged pause is a flag: one Continue() ends it however often Pause() was called. Each tag
		/// is a hold of its own; the view waits while any is set.</summary>
		public void Pause() {
			paused = true;
		}

		public void Pause(string tag) {
			pauseTags.Add(tag);
		}

		public void Continue() {
			paused = false;
		}

		public void Continue(string tag) {
			pauseTags.Remove(tag);
		}

		public bool isPaused() {
			return paused || pauseTags.Count > 0;
		}

		/// <summary>The rest of the spin is shown from this result (a bonus or sack paid into it).</summary>
		public void changeSpinResult(ISpinResult result) {
			this.result = result;
		}

		public void setScatterEffect(bool isOn) {
			isScatterEffectOn = isOn;
		}

		public void setIsAutoSpinOn(bool isOn) {
			isAutoSpinOn = isOn;
		}

		public void StopWinCoroutine() {
			if (lineCycle != null) {
				StopCoroutine(lineCycle);
			}
			lineSystem.hide();
			showingResults = false;
		}

		public void ShowAllActiveLines(int numOfLines) {
			lineSystem.showLines(numOfLines);
		}

		public bool IsSpinAnimationInProgress() {
			return reelSystem.isSpinning();
		}

		/// <summary>Stops a spinning reel at once; onStopSpinAvailable follows when all reels stand.</summary>
		public void StopReelMovement(int column) {
			Reel reel = reelSystem.reelsList[column];
			if (reel.isSpinning) {
				stopRequested = true;
				reel.Stop();
			}
		}

		/// <summary>True once a result and its wins are all shown, while its line wins are on show.</summary>
		public bool IsDisplayingLineResults() {
			return showingResults;
		}

		IEnumerator present(ISpinResult first, DirectorDisplayBehaviour behaviour, SPIN_SPEED_SETTINGS speed) {
			bool isCascade = false;
			for (result = first; result != null; result = onNextSpinRequest != null ? onNextSpinRequest() : null) {
				StopWinCoroutine();
				stopRequested = false;
				if (onSpinStart != null) onSpinStart(result);
				// A cascade step drops new symbols into the same board: every reel lands together, quickly.
				float perSymbol = settings.data.reelSpinDurationPerSymbol * (speed == SPIN_SPEED_SETTINGS.QUICK ? 0.5f : 1f);
				if (isCascade) {
					reelSystem.spin(result.resultSet.actualSymbolsArray, perSymbol * settings.MACHINE_TABLE_DIMENSIONS.numOfRows, 0);
				} else {
					reelSystem.spin(result.resultSet.actualSymbolsArray, perSymbol * FIRST_REEL_SYMBOLS, perSymbol * NEXT_REEL_SYMBOLS);
				}
				while (reelSystem.isSpinning()) {
					yield return null;
				}
				if (stopRequested && onStopSpinAvailable != null) onStopSpinAvailable();
				if (onSpinAnimationEnd != null) onSpinAnimationEnd();
				if (onDisplayResult != null) onDisplayResult(result);
				lineCycle = StartCoroutine(cycleLineWins(result.lineWinsList));
				while (isPaused()) {
					yield return null;
				}
				foreach (IWin win in specialWins()) {
					if (onWin != null) onWin(win);
					while (isPaused()) {
						yield return null;
					}
				}
				if (onPauseSpot != null) onPauseSpot();
				while (isPaused()) {
					yield return null;
				}
				showingResults = true;
				if (result.lineWinsList.Count > 0) {
					bool isShort = behaviour == DirectorDisplayBehaviour.AUTO_SPIN_DISPLAY && isAutoSpinOn;
					yield return new WaitForSeconds(isShort ? LINE_WIN_SECONDS / 2 : LINE_WIN_SECONDS);
				}
				var cascading = result as CascadingSpinResult;
				isCascade = cascading != null && cascading.hasCascade;
			}
			presentation = null;
			if (onSpinEnd != null) onSpinEnd();
		}

		/// <summary>
		/// The special wins of the current result, each built when its turn comes, so a result changed meanwhile
		/// (bonus or sack paid) is read as it is then: the big win counts them.
		/// </summary>
		IEnumerable<IWin> specialWins() {
			if (result.hasJackpot) {
				yield return new JackpotWin(result.jackpotWin, result.jackpotType);
			}
			if (result.hasBonus) {
				BonusResult bonus = result.bonusResult;
				yield return new BonusWin((long)bonus.bonusScore * bonus.bonusMultiplier * result.bet, bonus.bonusScore, bonus.bonusMultiplier);
			}
			if (result.sackWinType != SackWinType.NONE) {
				yield return new FlyingSackWin(result.flyingSackWinAmount, result.sackWinType);
			}
			foreach (ISideExperienceResultData data in result.resultSet.GetSideExperiencesResultData().ToArray()) {
				// Cascade and bursting data only tell which cells fall; no displayer shows them.
				if (data.type != SideExperienceDataType.CASCADE_MACHINE && data.type != SideExperienceDataType.BURSTING_MACHINE) {
					yield return new SideExperienceWin(data);
				}
			}
			if (result.hasScatter) {
				yield return new ScatterWin(result.freeSpins);
			}
			if (result.bigWinType != BIG_WIN_TYPE.NONE) {
				yield return new BigWin(result.winAmount, result.bigWinType);
			}
			if (result.hasLevelUp) {
				yield return new LevelUp(result.levelUpAmount);
			}
		}

		/// <summary>Shows each line win in turn, its symbols animating, until the next spin.</summary>
		IEnumerator cycleLineWins(List<LineWinData> lineWins) {
			while (lineWins.Count > 0) {
				foreach (LineWinData lineWin in lineWins.ToArray()) {
					lineSystem.showWin(lineWin);
					foreach (Vector2 cell in lineWin.winningSymbols) {
						Symbol symbol = reelSystem.reelsList[(int)cell.x].symbolList[(int)cell.y];
						IEnumerator animation = symbol.getAnimationForEvent(SymbolAnimationEvents.ON_WINNING_LINE_DRAWING, (int)cell.x);
						if (animation != null) {
							StartCoroutine(animation);
						}
					}
					yield return new WaitForSeconds(LINE_WIN_SECONDS);
				}
			}
		}
	}
}
