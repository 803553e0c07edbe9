/*
 * Routes jackpot updates to one of three ProgressiveJackpItem components, which Awake caches from
 * the bronze, silver and gold objects. Each setter looks the item up by the type that the item
 * itself reports. It then forwards the status or amount, or logs an error when no item matches.
 */
using DarkTonic.MasterAudio;
using UnityEngine;

namespace MelriRia
{
		public class ProgressiveJackpotsGUI : MonoBehaviour
		{
				public const string PREFAB_NAME = "ProgressiveJackpotsGUI";
				public GameObject m_BronzeDragonGameObject;
				public GameObject m_SilverDragonGameObject;
				public GameObject m_GoldDragonGameObject;

				private ProgressiveJackpItem bronzeDragonItem;
				private ProgressiveJackpItem silverDragonItem;
				private ProgressiveJackpItem goldDragonItem;
        

				private void Awake()
				{
						bronzeDragonItem = m_BronzeDragonGameObject.GetComponent<ProgressiveJackpItem>();
						silverDragonItem = m_SilverDragonGameObject.GetComponent<ProgressiveJackpItem>();
						goldDragonItem = m_GoldDragonGameObject.GetComponent<ProgressiveJackpItem>();
				}

				public void setProgressiveJackpotStatus(eJackpotType jackpotType, bool status)
				{
						ProgressiveJackpItem item = getItemByJacpotType(jackpotType);
						if (item != null) {
								item.SetJackpotQualifiedStatus(status);
						} else {
								LogManager.sharedManager.LogError("Wrong jackpot type: " + jackpotType);
						}
				}


				public void setProgressiveJackpotAmount(eJackpotType jackpotType, long amount)
				{
						ProgressiveJackpItem item = getItemByJacpotType(jackpotType);
						if (item != null) {
								item.SetJackpotAmount(amount);
						} else {
								LogManager.sharedManager.LogError("Wrong jackpot type: " + jackpotType);
						}

				}

				/// <summary>
				/// Checks bronze, then silver, then gold. If two items report the same type, the
				/// earlier one wins and the later one is never reached. Returns null for a type
				/// that none of them holds.
				/// </summary>
				private ProgressiveJackpItem getItemByJacpotType(eJackpotType jackpotType)
				{
						if (jackpotType == bronzeDragonItem.JackpotType) {
								return bronzeDragonItem;
						} else if (jackpotType == silverDragonItem.JackpotType) {
								return silverDragonItem;
						} else if (jackpotType == goldDragonItem.JackpotType) {
								return goldDragonItem;
						} else
								return null;
				}
		}
}
