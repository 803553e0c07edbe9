// Stand-in for Unity's AndroidJavaObject, as src/ChartboostSDK/CBInPlay.cs calls it.
// There is no Android here: calls do nothing and return the type's default.
namespace UnityEngine {
	public class AndroidJavaObject {
		public void Call(string methodName, params object[] args) {
		}

		public T Call<T>(string methodName, params object[] args) {
			return default(T);
		}
	}
}
