using System;

namespace MelriRia {
	public static class ActionExtensions {
		/// <summary>Invokes the action if there is one.</summary>
		public static void SafeInvoke<T1, T2>(this Action<T1, T2> action, T1 arg1, T2 arg2) {
			if (action != null) {
				action(arg1, arg2);
			}
		}
	}
}
