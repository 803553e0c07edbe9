/// <summary>A reply of the game server: its body, or the error of a failed request.</summary>
public class ServerResponse {
	public string text;
	public string error;

	public ServerResponse(string text, string error) {
		this.text = text;
		this.error = error;
	}
}
