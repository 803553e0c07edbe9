/*
 * Drives one bubble: presses count down bubbleLife, regular bubbles pop at exactly zero, and gems,
 * bombs and hourglasses run their effects. Bombs and hourglasses finish themselves with state 3.
 * Specials get a random regular sprite at Awake and show their own sprite from the first press.
 * Every removal goes through popBubble, which may float a "+score" text and then calls the
 * controller callback with a state code; the controller removes and destroys the object. The
 * spawner sets the callbacks through the setters right after instantiation.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using TMPro;
namespace MelriRia.Bonuses
{
    public class BubbleHandler : MonoBehaviour
    {
        public GameObject spawnPos;
        private const int maxRiseAboveSpawn = 50;
        /// <summary>
        /// Compared against bubbleDistance: under 130 a neighbour is popped, from 130 up to 229 it
        /// is pushed.
        /// </summary>
        private const int bombPopRadius = 130;
        private const int bombPushRadius = 230;
        private const int parm3 = 2;
        public BUBBLE_TYPE bubbleType;
        /// <summary>
        /// Presses left before the bubble acts; set per prefab.
        /// </summary>
        public int bubbleLife=0;
        tk2dUIItem bubbleButton;
        private System.Action<BubbleHandler, int> controllerPopBubble;
        private System.Action tooManyBubblesAction;
        private System.Action timePauseAction;
        private System.Action timeResumeAction;

        public GameObject bubblePopParticle;
        public ParticleSystem bombSparksParticle;
        public ParticleSystem bombBlastParticle;
        public GameObject prefRisingScore;


        void Awake()
        {            
            bubbleButton = GetComponentInChildren<tk2dUIItem>();
            bubbleButton.OnDown += bubbleClick;
            // Runs in Awake, so bubbleType must already be set on the prefab.
            discloseSpecialItems();
        }

        /// <summary>
        /// A bubble that rises more than maxRiseAboveSpawn units above its spawn object is removed
        /// with state 0, giving no score, and signals the spawner.
        /// </summary>
        void Update()
        {
            // Example: with spawnPos at y 500, the bubble is removed once it passes y 550.
            if (gameObject.transform.position.y>spawnPos.transform.position.y+maxRiseAboveSpawn)
            {
                popBubble(this,0);
                if(tooManyBubblesAction!=null)
                {
                    tooManyBubblesAction();
                }
            }
        }
        IEnumerator triggerSandClock()
        {
            SoundManager.sharedManager().playEffect(BubbleBonusController.instance.tickTockSound);
            // Calls the controller's setTimePause through the callback the spawner handed over.
            timePauseAction();
            // Held still: if it rose out meanwhile, this routine would die with it and the clock never resume.
            GetComponent<Rigidbody2D>().simulated = false;
            // After five seconds the pause is released and the hourglass is removed with state 3,
            // which counts toward the hourglass combo.
            yield return new WaitForSeconds(5);
            timeResumeAction();
            popBubble(this,3);
        }
        /// <summary>
        /// Planar distance truncated to int, ignoring z; offsets of 30 and 40 give 50.
        /// </summary>
        int bubbleDistance(BubbleHandler thisBubble, BubbleHandler bubble)
        {
            return (int)Mathf.Sqrt(Mathf.Pow(thisBubble.transform.position.x-bubble.transform.position.x, 2) +
                Mathf.Pow(thisBubble.transform.position.y - bubble.transform.position.y, 2));
        }

        /// <summary>
        /// The push size does not depend on distance: 1500 times 100 gives 150000 along the
        /// direction away from the bomb.
        /// </summary>
        void AddExplosionForce(Rigidbody2D body, float explosionForce, Vector3 explosionPosition, float explosionRadius)
        {
            var dir = (body.transform.position - explosionPosition);
            float wearoff = 100;
            body.AddForce((dir.normalized * explosionForce * wearoff));
        }

        /// <summary>
        /// After a two-second fuse, bubbles closer than bombPopRadius are popped with state 2
        /// (scored and combo-counted), except other bombs and hourglasses; bubbles from
        /// bombPopRadius up to bombPushRadius are pushed away instead.
        /// </summary>
        IEnumerator triggerBomb(BubbleHandler thisObj)
        {
            thisObj.bombSparksParticle.Play();
            SoundManager.sharedManager().playEffect(BubbleBonusController.instance.bombFuseSound);
            // Held still, as the hourglass is, so it does not rise out unexploded during the fuse.
            thisObj.GetComponent<Rigidbody2D>().simulated = false;
            yield return new WaitForSeconds(2);
            SoundManager.sharedManager().playEffect(BubbleBonusController.instance.bombExplodeSound);
            // The sprite is swapped and made fully transparent while the blast particle plays.
            thisObj.GetComponent<tk2dSprite>().SetSprite(Tags.special_bubble_6);
            thisObj.GetComponent<tk2dSprite>().color = new Color(1f, 1f, 1f, 0);
            // Backwards, as popBubble takes bubbles out of the list.
            for (var i = BubbleBonusController.instance.bubbleList.Count - 1; i >= 0; i--)
            {
                var bubble = BubbleBonusController.instance.bubbleList[i];
                if (bubbleDistance(thisObj,bubble)<bombPopRadius)
                {
                   
                    // The bomb is in the list too, at distance 0, so it is skipped here.
                    if (thisObj != bubble)
                    {
                        // Bombs and hourglasses inside the pop radius are neither popped nor
                        // pushed.
                        if (bubble.bubbleType != BUBBLE_TYPE.BOMB && bubble.bubbleType != BUBBLE_TYPE.FREEZE_TIME)
                            bubble.popBubble(bubble,2);
                    }
                    
                }
                else if (bubbleDistance(thisObj, bubble) >= bombPopRadius)
                {
                    if (bubbleDistance(thisObj, bubble) < bombPushRadius)
                    {
                        AddExplosionForce(bubble.GetComponent<Rigidbody2D>(), 1500, thisObj.transform.position, 500);
                    }
                }
            }
            thisObj.bombSparksParticle.Stop();
            thisObj.bombBlastParticle.Play();
            // The 0.3-second wait lets the blast show before the bomb removes itself.
            yield return new WaitForSeconds(0.3f);
            popBubble(thisObj,3);
        }

        void handleBomb(BubbleHandler thisBubble)
        {
            StartCoroutine(triggerBomb(thisBubble));
        }

        void handleSandClock()
        {
            StartCoroutine(triggerSandClock());
        }

        /// <summary>
        /// Every press on a special resets its own sprite. The effect starts only when bubbleLife
        /// reaches exactly 0, so a life of 2 reveals on the first press and fires on the second.
        /// Later presses drive life negative and only set the sprite again.
        /// </summary>
        void handleSpecialItem()
        {
            if (bubbleType != BUBBLE_TYPE.BUBBLE_S)
            {
                string spriteString = null;
                switch (bubbleType)
                {
                    case BUBBLE_TYPE.FREEZE_TIME:
                        spriteString = string.Format(Tags.special_bubble_4);
                        if (bubbleLife==0)
                        {
                            handleSandClock();
                        }
                        break;
                    case BUBBLE_TYPE.BOMB:
                        spriteString = string.Format(Tags.special_bubble_5);
                        if (bubbleLife == 0)
                        {
                            handleBomb(this);
                        }
                        break;
                    case BUBBLE_TYPE.GEM:
                        spriteString = string.Format(Tags.special_bubble_6);
                        if (bubbleLife == 0)
                        {
                            SoundManager.sharedManager().playEffect(BubbleBonusController.instance.gemBonusSound);
                            // Gems pay immediately through state 2, so they are scored, float a
                            // rising score and count toward the gem combo.
                            popBubble(this, 2);
                            
                        }
                        break;
                }
                if (spriteString != null)
                {
                    GetComponent<tk2dSprite>().SetSprite(spriteString);
                }
            }
        }

        /// <summary>
        /// Gems are not included, so they get the rising score in popBubble while bombs and
        /// hourglasses do not.
        /// </summary>
        bool isSpecialItem()
        {
            return (bubbleType == BUBBLE_TYPE.BOMB || bubbleType == BUBBLE_TYPE.FREEZE_TIME);
        }
        bool isRegularBubble()
        {
            return !(bubbleType == BUBBLE_TYPE.BOMB || bubbleType == BUBBLE_TYPE.FREEZE_TIME || bubbleType == BUBBLE_TYPE.GEM);
        }

        /// <summary>
        /// The text starts at the given object's x and y on this bubble's z. It rises 100 units
        /// over duration while fading over a fixed 1.5 seconds, and destroys itself when the flow
        /// completes.
        /// </summary>
        GoTweenFlow showRisingScore(GameObject gameObj,float duration)
        {
            Vector3 risingTextPos = new Vector3(gameObj.transform.position.x, gameObj.transform.position.y, gameObject.transform.position.z) ;
            GameObject risingScoreObj = Instantiate(prefRisingScore, risingTextPos, Quaternion.identity);
            GoTween twPosRise = risingScoreObj.transform.positionTo(duration, new Vector3(risingScoreObj.transform.position.x, risingScoreObj.transform.position.y + 100,-50));
            var config = new GoTweenConfig();
            var colorTweenProperty =
                    new ColorTweenProperty("color", new Color(1f, 1f, 1f, 0f));
            config.addTweenProperty(colorTweenProperty);
            GoTween twColor = new GoTween(risingScoreObj.GetComponent<TextMeshPro>(), 1.5f, config);

            // Shows the bubble type's numeric value, matching the score the controller adds.
            risingScoreObj.GetComponent<TextMeshPro>().text = "+" + ((int)bubbleType).ToString();
            var flow = new GoTweenFlow();
            flow.insert(0, twPosRise);
            flow.insert(0,twColor);
            flow.setOnCompleteHandler(x => {
                Object.Destroy(risingScoreObj.gameObject);
            });
            return (flow);
        }
        void bubbleClick()
        {
            // Fires on press. Regular bubbles pop only when the count lands exactly on 0.
            bubbleLife--;
            if (isRegularBubble())
            {
                if (bubbleLife==0)
                {
                    popBubble(this,2);
                }
            }
            else
            {
                 handleSpecialItem();
            }
        }
        public void popBubble(BubbleHandler bubble,int state)
        {
            // Only gems and regular bubbles with state 1 or 2 float a score; state 0 and state 3
            // removals do not.
            if(!isSpecialItem())
            {
                if (state == 1 || state == 2)
                {
                    var flow=showRisingScore(this.gameObject,1.5f);
                    flow.play();
                }
            }
            // The controller removes the bubble from bubbleList and destroys it.
            controllerPopBubble(bubble,state);
        }
        public void discloseSpecialItems()
        {
            //special items
            if(isSpecialItem() || bubbleType==BUBBLE_TYPE.GEM)
            {
                // Random.Range with ints excludes 5, so the disguise uses variant 1 to 4.
                string imageTag=Tags.regular_bubble + Random.Range(1,5).ToString()+Tags.regular_bubble_S;
                if(imageTag!=null)
                {
                    GetComponent<tk2dSprite>().SetSprite(imageTag);
                }
            }
        }

        /// <summary>
        /// These setters are called by the spawner immediately after instantiating the bubble.
        /// </summary>
        public void setActionTooManyBubbles(System.Action tooManyBubblesAction)
        {
            this.tooManyBubblesAction = tooManyBubblesAction;
        }
        public void setActionTimePause(System.Action timePauseAction)
        {
            this.timePauseAction = timePauseAction;
        }
        public void setActionTimeResume(System.Action timeResumeAction)
        {
            this.timeResumeAction=timeResumeAction;
        }
        public void setActionControllerPopBubble(System.Action<BubbleHandler,int> controllerPopBubbleAction)
        {
            this.controllerPopBubble = controllerPopBubbleAction;
        }
    }
}
