/// <summary>A label that shrinks its text to fit after the text changes.</summary>
public interface IScaledText {
	void ScaleText();
}
