namespace MelriRia.Bonuses {
	using UnityEngine;
    
    public class VaultCoinDestroyer : MonoBehaviour
    {
        // Use this for initialization
        private void Start()
        {

        }

        // Update is called once per frame
        private void Update()
        {

        }

        /// <summary>
        /// Removes any object that enters this trigger, whatever its kind.
        /// </summary>
        private void OnTriggerEnter2D(Collider2D other)
        {
            Destroy(other.gameObject);
        }
    }
}
