/// <summary>The direction a ProgressBar fills in.</summary>
public enum Orientation {
	HORIZONTAL,
	VERTICAL,
}
