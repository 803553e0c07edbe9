/*
 * Spawns coins and sacks for the vault bonus while VaultController's countdown is above zero.
 * BeginSpawn starts a coroutine that places one to three pieces every half second at random points
 * inside the bounds. Each piece gets a weighted random value through its VaultCoinController.
 */
namespace MelriRia.Bonuses {
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using UnityEngine;

    public class VaultCoinsAndSackSpwaner : MonoBehaviour
    {

        /// <summary>
        /// Pieces spawn with x between the left and right bounds and y between yBound and this
        /// object's own y.
        /// </summary>
        public GameObject leftBound;
        public GameObject rightBound;
        public GameObject yBound;

        public GameObject coin;

        /// <summary>
        /// Assigned in Awake; VaultController reaches the spawner through it.
        /// </summary>
        public static VaultCoinsAndSackSpwaner instance;

        /// <summary>
        /// Indexed by generateBiasedChoice, so its 0 to 4 range must match this array's length.
        /// </summary>
        private int[] possibleValues = new int[] { 1, 2, 5, 10, 25 };
        private Vector3 position;

        private void Awake()
        {
            instance = this;
        }

        // Use this for initialization
        private void Start()
        {

        }

        // Update is called once per frame
        private void Update()
        {

        }

        private IEnumerator Spawn()
        {
            while (VaultController.instance.time > 0)
            {
                // The upper bound is exclusive, so each wave has 1, 2 or 3 pieces.
                int pieceCount = UnityEngine.Random.Range(1, 4);
                for (int i = 0; i < pieceCount; ++i)
                {
                    position = new Vector3
                        (UnityEngine.Random.Range(leftBound.transform.position.x, rightBound.transform.position.x),
                        UnityEngine.Random.Range(yBound.transform.position.y, gameObject.transform.position.y),
                         gameObject.transform.position.z);
                    var obj = Instantiate(coin, position, Quaternion.identity);
                    VaultCoinController coinController = obj.GetComponent<VaultCoinController>();
                    int choice = generateBiasedChoice();         
                    coinController.SetScore(this.possibleValues[choice]);
                }
                // The loop checks the time again only after this wait, so spawning stops within
                // half a second of the countdown reaching zero.
                yield return new WaitForSeconds(0.5f);
            }
        }

        /// <summary>
        /// Each call starts another independent Spawn loop.
        /// </summary>
        public void BeginSpawn()
        {
            StartCoroutine(Spawn());
        }

        /// <summary>
        /// Range(0, 101) has 101 equally likely outcomes from 0 to 100. 41-100 (60 outcomes) gives
        /// value 1, 14-40 (27) gives 2, 7-13 (7) gives 5, 3-6 (4) gives 10, and 0-2 (3) gives 25.
        /// </summary>
        private int generateBiasedChoice()
        {
            int choice = UnityEngine.Random.Range(0, 101);
            if (choice > 40)
            {
                return 0;
            }
            else if (choice > 13)
            {
                return 1;
            }
            else if (choice > 6)
            {
                return 2;
            }
            else if (choice > 2)
            {
                return 3;
            }
            else
            {
                return 4;
            }
        }
    }
}
