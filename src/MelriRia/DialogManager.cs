namespace MelriRia {
	/// <summary>
	/// Opens the game's message popups. Titles, messages and button texts are localisation keys (a text that is no
	/// key shows as it is).
	/// </summary>
	public class DialogManager {
		public const string DIALOG_PREFAB_NAME = "Dialog";

		public const string LEAVE_PAGE_TITLE = "LEAVE_PAGE_TITLE";
		public const string LEAVE_PAGE_MESSAGE = "LEAVE_PAGE_MESSAGE";
		public const string CONFIRM_BUTTON_TEXT = "CONFIRM_BUTTON";
		public const string CANCEL_BUTTON_TEXT = "CANCEL_BUTTON";
		public const string PURCHASE_ALERT = "PURCHASE_ALERT";
		public const string PURCHASE_OK_BUTTON_TEXT = "OK00";

		static DialogManager manager;

		public static DialogManager sharedManager() {
			if (manager == null) {
				manager = new DialogManager();
			}
			return manager;
		}

		/// <summary>Two buttons; each closes the dialog after its callback.</summary>
		public Dialog displayDialog(string title, string message, string button1Text, string button2Text, string tag) {
			return open(tag).Show(title, message, button1Text, button2Text);
		}

		/// <summary>One button, reported as onButton1Press.</summary>
		public Dialog displayAlert(string title, string message, string buttonText, string tag) {
			return open(tag).Show(title, message, buttonText, null);
		}

		Dialog open(string tag) {
			return Screen.Open<Dialog>(DIALOG_PREFAB_NAME, tag, null);
		}
	}
}
