/// <summary>A win the machine view reports to the machine for display.</summary>
public interface IWin {
	WIN_TYPE getWinType();
	long getWinAmount();
}
