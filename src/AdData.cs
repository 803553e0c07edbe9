/// <summary>
/// Holds an ad's image address, target address and display time in seconds; new instances start
/// with empty addresses and five seconds.
/// </summary>
public class AdData {
	private string imageURL;
	private string adURL;
	private int duration_Sec;
		
	public AdData(){
			ImageURL = string.Empty;
			AdURL = string.Empty;
			Duration_Sec = 5;
	}

	public string ImageURL {
		get { return imageURL; }
		set { imageURL = value; }
	}

	public string AdURL {
		get { return adURL; }
		set { adURL = value; }
	}

	public int Duration_Sec {
		get { return duration_Sec; }
		set { duration_Sec = value; }
	}
}
