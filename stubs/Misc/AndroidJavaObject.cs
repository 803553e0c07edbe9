// Stand-in for Unity's AndroidJavaObject, as src/ChartboostSDK/CBInPlay.cs calls it.
// There is no Android here: a Java object answers only the methods a stand-in plug-in (stubs/Ads) gives it answers
// for; other calls do nothing and return the type's default.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public class AndroidJavaObject {
		readonly Dictionary<string, Func<object[], object>> answers;

		public AndroidJavaObject() {
		}

		public AndroidJavaObject(Dictionary<string, Func<object[], object>> answers) {
			this.answers = answers;
		}

		public void Call(string methodName, params object[] args) {
			Call<object>(methodName, args);
		}

		public T Call<T>(string methodName, params object[] args) {
			Func<object[], object> answer;
			return answers != null && answers.TryGetValue(methodName, out answer) ? (T)answer(args) : default(T);
		}
	}
}
