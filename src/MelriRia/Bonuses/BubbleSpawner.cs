/*
 * Once BeginSpawn is called, a loop with no exit runs every 0.2 seconds and spawns a wave while
 * the controller's bubbleList holds fewer than maxBubbleCount. Each wave places 5 to 9 bubbles in
 * distinct 70-unit columns at spawnPoint's height and picks each prefab with two weighted draws.
 * It registers each bubble in bubbleList and passes it the controller callbacks stored by the
 * setters. Those setters must therefore run before BeginSpawn; the controller sets them in its
 * Awake.
 */
using UnityEngine;
using System; 
using System.Collections;
using System.Collections.Generic;
using MelriRia.Bonuses;

namespace MelriRia.Bonuses
{
    public class BubbleSpawner : MonoBehaviour
    {
        private const int shortestDistance = 20;
        /// <summary>
        /// The cap is checked once per wave, so 199 live bubbles plus a 9-bubble wave can reach
        /// 208.
        /// </summary>
        private const int maxBubbleCount = 200;
        public static BubbleSpawner instance;
        /// <summary>
        /// Index use: 0 to 3 for BUBBLE_S picks, 4 and 5 for the biased choices 1 and 2, 6 for gem,
        /// 7 for hourglass, 8 for bomb; at least nine entries are needed.
        /// </summary>
        public List<GameObject> prefList;
        public GameObject boundLeft;
        public GameObject boundRight;
        public GameObject spawnPoint;
        private System.Action<BubbleHandler,int> controllerPopBubble;
        private System.Action timePauseAction;
        private System.Action timeResumeAction;
        private bool activeSpawn = true;
        void Awake()
        {
            instance = this; 
        }
        void Start()
        {
        }
        void Update()
        {
        }

        void StartSpawning()
        {
            StartCoroutine(Spawn());
        }

        IEnumerator Spawn()
        {
            while (true)
            {
                List<int> occupied_space = new List<int>();
                if (BubbleBonusController.instance.bubbleList.Count < maxBubbleCount)
                {
                    // The integer overload excludes the upper bound, giving 5 to 9 bubbles.
                    var spawn_amount = UnityEngine.Random.Range(5, 10);

                    for (int i = 0; i < spawn_amount; i++)
                    {
                        int random_x;
                        while (true)
                        {
                            // Snaps a point 20 units inside the bounds down to a multiple of 70,
                            // e.g. 205.3 becomes 205, then 2, then 140.
                            random_x = (int)(UnityEngine.Random.Range(20 + boundLeft.transform.position.x, boundRight.transform.position.x - 20)) / 70 * 70;
                            // Draws again until the column is unused in this wave, so the bounds
                            // must span at least nine columns.
                            if (!occupied_space.Contains(random_x))
                                break;
                        }
                        occupied_space.Add(random_x);
                        GameObject go = null;

                        var type = generateBiasedChoice();
                        switch (type)
                        {
                            case 0:
                                var whatType = getRandomSpecialItem();
                                switch (whatType)
                                {
                                    case BUBBLE_TYPE.GEM:
                                        go = prefList[6];
                                        break;
                                    case BUBBLE_TYPE.BOMB:
                                        go = prefList[8];
                                        break;
                                    case BUBBLE_TYPE.FREEZE_TIME:
                                        go = prefList[7];
                                        break;
                                    case BUBBLE_TYPE.BUBBLE_S:
                                        var randomPref = UnityEngine.Random.Range(0, 4);
                                        go = prefList[randomPref];
                                        break;
                                }

                                break;
                            case 1:
                                go = prefList[4];
                                break;
                            case 2:
                                go = prefList[5];
                                break;
                        }
                        Vector3 spawnPos = new Vector3(random_x, spawnPoint.transform.position.y, gameObject.transform.position.z);
                        GameObject bubbleGo = Instantiate(go, spawnPos, Quaternion.identity);
                        // Bubbles are parented to the spawner.
                        bubbleGo.transform.parent = transform;
                        var bubble = bubbleGo.GetComponent<BubbleHandler>();
                        BubbleBonusController.instance.bubbleList.Add(bubble);
                        // The spawner's own handler is passed here; only the other three callbacks
                        // come from the controller.
                        bubble.setActionTooManyBubbles(this.tooManyBubbles);
                        bubble.setActionTimePause(timePauseAction);
                        bubble.setActionTimeResume(timeResumeAction);
                        bubble.setActionControllerPopBubble(controllerPopBubble);
                        
                    }
                    occupied_space.Clear();
                }
                yield return new WaitForSeconds(0.2f);
            }
        }
        public void BeginSpawn()
        {
            StartCoroutine(Spawn());
        }

        
        /// <summary>
        /// A draw of 0 to 99 gives 31 to 99 (69%) as 0, 9 to 30 (22%) as 1, and 0 to 8 (9%) as 2.
        /// </summary>
        int generateBiasedChoice()
        {
            int index = UnityEngine.Random.Range(0,100);
            if(index>30)
                return 0;
            else
            {
                if(index>8)
                    return 1;
            }
            return 2;
                
        }

        /// <summary>
        /// A draw of 0 to 99 gives 0 as gem (1%), 1 as hourglass (1%), 2 to 4 as bomb (3%) and the
        /// rest as BUBBLE_S. Combined with choice 0, a bomb appears about 2.07% of the time.
        /// </summary>
        BUBBLE_TYPE getRandomSpecialItem()
        {
            int index = UnityEngine.Random.Range(0, 100);
            if (index == 0)
                return BUBBLE_TYPE.GEM;
            else
            {
                if (index <= 1)
                    return BUBBLE_TYPE.FREEZE_TIME;
                else
                {
                    if (index <= 4)
                        return BUBBLE_TYPE.BOMB;
                    else
                        return BUBBLE_TYPE.BUBBLE_S;
                }
            }
        }
        void tooManyBubbles()
        {
            activeSpawn = false;
        }
        public void setActionTimePause(System.Action timePauseAction)
        {
            this.timePauseAction = timePauseAction;
        }
        public void setActionTimeResume(System.Action timeResumeAction)
        {
            this.timeResumeAction = timeResumeAction;
        }
        public void setActionControllerPopBubble(System.Action<BubbleHandler, int> controllerPopBubbleAction)
        {
            this.controllerPopBubble = controllerPopBubbleAction;
        }
        
    }
}
