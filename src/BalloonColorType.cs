/// <summary>A balloon's colour; Bonus is the gold balloon.</summary>
public enum BalloonColorType {
	Blue,
	Green,
	Red,
	Opaque,
	Bonus
}
