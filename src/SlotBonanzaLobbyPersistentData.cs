/*
 * Holds the lobby's page index on an object the lobby finds by name.
 */
using UnityEngine;

public class SlotBonanzaLobbyPersistentData : MonoBehaviour {
	
	public float _lastScrollAreaPosition;
	public int m_currentPage;

	void Start () {
		
		_lastScrollAreaPosition = 0;
	}
	
	void Update () {
		
	}
}
