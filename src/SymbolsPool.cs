/*
 * Recycles symbol GameObjects built from the NormalSymbolPrefab prefab. Construct must run first:
 * it creates a SymbolsPool child object and fills the queue with inactive instances.
 * InstantiateSymbol takes an object from the queue, or creates a new one when the queue is empty,
 * and then resets its Symbol. DestroySymbol deactivates an object and queues it under the pool
 * object for reuse instead of destroying it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SymbolsPool : MonoBehaviour
{
	private Queue<GameObject> m_symbolsInstancesQueue = new Queue<GameObject> ();
	
	private GameObject m_symbolPoolObject;
	
	public void Construct(string resourceRequestTag, int initialPoolSize) {
		
		m_symbolPoolObject = new GameObject ("SymbolsPool");
		m_symbolPoolObject.transform.parent = transform;

        GameObject symbolPrefab = ResourceManager.sharedManager.LoadPrefab ("NormalSymbolPrefab", resourceRequestTag);
		
		for (int i = 0; i < initialPoolSize; i++) {
			GameObject symbolInstance = GameObject.Instantiate (symbolPrefab);
			
			symbolInstance.transform.parent = m_symbolPoolObject.transform;

			symbolInstance.SetActive (false);
			m_symbolsInstancesQueue.Enqueue (symbolInstance);
		}
	}
	
	/**
	 * Instantiates the symbol.
	 * @return 
	 */
	public Symbol InstantiateSymbol (string resourceRequestTag) {
		GameObject symbolGameObject;
		
		if (m_symbolsInstancesQueue.Count == 0) {
			// An empty pool grows on demand; these extra objects join the queue only once they are
			// passed to DestroySymbol.
			GameObject symbolPrefab = ResourceManager.sharedManager.LoadPrefab ("NormalSymbolPrefab", resourceRequestTag);
			symbolGameObject = GameObject.Instantiate (symbolPrefab);
		} else {
			symbolGameObject = m_symbolsInstancesQueue.Dequeue ();
			symbolGameObject.SetActive (true);
		}
		
		Symbol symbol = symbolGameObject.GetComponent<Symbol> ();
		// Reset returns a reused symbol to a visible 1x1 cell with no animation link.
		symbol.Reset ();
		
		return symbol;
	}
	
	public void DestroySymbol (GameObject symbolObject) {
		// There is no check for duplicates, so returning the same object twice queues it twice.
		m_symbolsInstancesQueue.Enqueue (symbolObject);
		symbolObject.SetActive (false);
		// Moving the object back under the pool object means it no longer follows its previous
		// parent's transform.
		symbolObject.transform.parent = m_symbolPoolObject.transform;
	}
}
