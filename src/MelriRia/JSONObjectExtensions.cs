/*
 * Adds a JSONObject check that a field exists and holds the expected JSON type.
 */
using UnityEngine;
using System;

namespace MelriRia {
	public static class JSONObjectExtensions {

		public static bool hasFieldOfType(this JSONObject jsonObject, string fieldName, JSONObject.Type fieldType) {
			// Short-circuiting means GetField runs only when the field exists.
			return jsonObject.HasField(fieldName) && jsonObject.GetField(fieldName).type == fieldType;
		}
		
	}
}
