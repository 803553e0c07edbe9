/*
 * Drives one falling coin or bag in the vault bonus. The spawner instantiates it and calls
 * SetScore, which picks the look and collider size and starts a parallel fall-and-spin tween. A
 * trigger on the "VaultCentre" tag plays a sound and adds the value to the shared VaultController
 * score. Any trigger contact destroys the piece.
 */
namespace MelriRia.Bonuses {
	using System;
	using UnityEngine;

	public class VaultCoinController : MonoBehaviour
    {
        /// <summary>
        /// This value splits the random fall times: bags take 1.2 to 1.7 s and coins 1.7 to 2.2 s,
        /// so bags fall faster on average.
        /// </summary>
        private const float fallDurationSplit = 1.7f;
        private const float coinFallDuration = 2.2f;
        private const float bagFallDuration = 1.2f;
        private const float animationDuration = 1.7f;
        private const float lowerLimit = 40.0f;
        private const float upperLimit = 150.0f;

        /// <summary>
        /// GoKit treats the target as relative here, so each piece moves 1000 units down from where
        /// it spawned.
        /// </summary>
        private const float offScreenYPosition = -1000.0f;

        public float coinRadius;
        public float coinYPosition;
        public float bagRadius;
        public float bagYPosition;

        public AudioClip coinHit;
        public AudioClip bagHit;

        private CircleCollider2D boundingCircle;

        private tk2dSprite sprite;

        private int scoreValue;

        private Rigidbody2D rb;

        /// <summary>
        /// Set by SetBagImage or SetCoinImage; it picks which hit sound plays.
        /// </summary>
        private bool is_currenty_coin;

        private void Awake()
        {
            this.sprite = gameObject.GetComponent<tk2dSprite>();
            this.boundingCircle = GetComponent<CircleCollider2D>();
            this.rb = gameObject.GetComponent<Rigidbody2D>();
        }

        // Use this for initialization
        private void Start()
        {

        }

        // Update is called once per frame
        private void Update()
        {
        }

        /// <summary>
        /// Contact with any trigger destroys the piece, but only "VaultCentre" plays a sound and
        /// scores.
        /// </summary>
        private void OnTriggerEnter2D(Collider2D other)
        {
            if (other.tag == "VaultCentre")
            {
                if (this.is_currenty_coin)
                {
                    SoundManager.sharedManager().playEffect(this.coinHit);
                }
                else
                {
                    SoundManager.sharedManager().playEffect(this.bagHit);
                }
                VaultController.instance.AddScore(this.scoreValue);
            }
            Destroy(gameObject);
        }

        /// <summary>
        /// This needs Awake to have run, because it uses the sprite and collider; Instantiate runs
        /// Awake before the spawner calls this. The rule: above 50 or exactly 25 gives a bag, other
        /// values under 50 give a coin, and exactly 50 is a coin toss. With the spawner's values,
        /// 1, 2, 5 and 10 become coins and 25 a bag.
        /// </summary>
        public void SetScore(int value)
        {
            this.scoreValue = value;
            if (this.scoreValue > 50 || this.scoreValue == 25)
            {
                SetBagImage(this.scoreValue);
            }
            else if (this.scoreValue < 50)
            {
                SetCoinImage(this.scoreValue);
            }
            else
            {
                // The integer Range excludes its upper bound, so this gives 0 or 1 at even odds.
                int random = UnityEngine.Random.Range(0, 2);
                if (random == 0)
                {
                    SetCoinImage(this.scoreValue);
                }
                else
                {
                    SetBagImage(this.scoreValue);
                }
            }
        }

        private void SetBagImage(int score)
        {
            // Builds names such as "VaultScene/25_Bag"; the sprite collection must contain a
            // sprite for each value used.
            this.sprite.SetSprite("VaultScene/" + score.ToString() +"_Bag");
            this.boundingCircle.radius = this.bagRadius;
            // Only the y offset changes; the collider keeps its x offset.
            this.boundingCircle.offset = new Vector2(this.boundingCircle.offset.x, bagYPosition);
            // The tween starts at once, so the piece begins falling as soon as its score is set.
            this.getFallTween(gameObject, UnityEngine.Random.Range(bagFallDuration, fallDurationSplit)).play();
            this.is_currenty_coin = false;
        }

        private void SetCoinImage(int score)
        {
            this.sprite.SetSprite("VaultScene/" + score.ToString() + "_Coin");
            this.boundingCircle.radius = this.coinRadius;
            this.boundingCircle.offset = new Vector2(this.boundingCircle.offset.x, coinYPosition);
            this.getFallTween(gameObject, UnityEngine.Random.Range(fallDurationSplit, coinFallDuration)).play();
            this.is_currenty_coin = true;
        }

        /// <summary>
        /// Both tweens are inserted at time 0, so they play together over the same duration. The
        /// rotation is relative, by a whole number of degrees from -180 to 180, because the integer
        /// Range excludes 181.
        /// </summary>
        private GoTweenFlow getFallTween(GameObject gameObj, float duration)
        {
            GoTween move_out = gameObj.transform.positionTo(duration, new Vector3(0, offScreenYPosition, 0), true);
            GoTween rotate = gameObj.transform.eulerAnglesTo(duration,
                                                              new Vector3(0, 0, UnityEngine.Random.Range(-180, 181)), true);

            GoTweenFlow sequence = new GoTweenFlow();
            sequence.insert(0.0f, move_out);
            sequence.insert(0.0f, rotate);

            return sequence;
        }
    }
}
