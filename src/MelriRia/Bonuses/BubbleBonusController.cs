/*
 * Runs a timed bubble-popping bonus round: the go button hides the start layer, starts a
 * one-second countdown, begins spawning and plays looping music. Bubbles report every removal
 * through bubblePop, which adds score, counts typed pops toward combos, and destroys the bubble. A
 * combo adds points and shows a label that fades after its last combo ends. Hourglass bubbles
 * pause the countdown through setTimePause and setTimeResume, which share a counter so overlapping
 * pauses stack. At zero the screen closes and the summed score goes to the handler registered by
 * StartBonus. Awake must wire the spawner's callbacks before spawning starts, because the spawner
 * hands them to each new bubble.
 */
using System.Xml.Linq;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using MelriRia.Bonuses;
namespace MelriRia.Bonuses
{
    /// <summary>
    /// Awake fetches this component and Timer closes it when the round ends.
    /// </summary>
    [RequireComponent(typeof(Screen))]
    public class BubbleBonusController : AbstractBonus
    {
        public const int DEBUG_MODE = 1;
        /// <summary>
        /// A combo fires when one type's counter reaches exactly this length, and the counter then
        /// restarts at zero, so with 5 the 5th and 10th bomb pops each pay comboWinBomb.
        /// </summary>
        private int comboFulfilBombLength = 5;
        private int comboFulfilSandClockLength = 4;
        private int comboFulfilGemLength = 4;
        private int comboWinBomb = 50;
        private int comboWinSandClock = 50;
        private int comboWinGem = 50;

        private AudioSource source;
        /// <summary>
        /// Set in Awake; bubbles and the spawner reach the sounds and bubbleList through it.
        /// </summary>
        public static BubbleBonusController instance;
        public GameObject bubbleSpawner;
        public tk2dUIItem goButton;
        private int sumScore = 0;
        private int sumCombo = 0;
        private int gemCount = 0;
        private int sandClockCount = 0;
        private int bombCount = 0;
        /// <summary>
        /// Holds every live bubble: the spawner adds each new one, bubblePop removes it, bombs scan
        /// it for neighbours and the spawner caps waves by its count.
        /// </summary>
        public List<BubbleHandler> bubbleList =  new List<BubbleHandler>();
        public GameObject winText;
        public GameObject timeText;
        public GameObject startLayer;
        public GameObject comboLabel;
        public GameObject comboText;
        public GameObject comboWinText;
        public AudioClip bombFuseSound;
        public AudioClip bombExplodeSound;
        public AudioClip gemBonusSound;
        public AudioClip tickTockSound;
        public AudioClip comboSound;
        public AudioClip bubblePopSound;
        public AudioClip backgroundMusic;
        public ParticleSystem coinFountainParticle;
        public GameObject bubblePopParticle;
        /// <summary>
        /// Counted down once per unpaused second by Timer; 30 gives a 30-second round.
        /// </summary>
        int remainingSeconds = 30;
        private System.Action<int> endBonusEvent;
        Screen thisScreen;
        /// <summary>
        /// Number of pauses still open; the clock ticks and music resumes only while it is zero.
        /// </summary>
        public int timePauseCount = 0;
        /// <summary>
        /// Handles seconds below 60 only, padding single digits, e.g. 5 gives "0:05" and 30 gives
        /// "0:30".
        /// </summary>
        private string timeToStr(int time)
        {
            return time >= 10 ? "0:" + time.ToString() : "0:0" + time.ToString();
        }

        //score update
        public void updateScore(int scoreToAdd)
        {
            sumScore += scoreToAdd;
            winText.GetComponent<TextMeshPro>().text = sumScore.ToString();
        }
        
        /// <summary>
        /// Only state 2 and 3 pops reach here. Bomb, hourglass and gem pops each advance their own
        /// counter, and other types match no case and change nothing.
        /// </summary>
        public void updateComboData(BUBBLE_TYPE bubbleType)
        {
            bool isUpdate=false;
            switch (bubbleType)
            {
                case BUBBLE_TYPE.BOMB:
                    bombCount++;
                    if (bombCount == comboFulfilBombLength)
                    {
                        bombCount = 0;
                        comboText.GetComponent<tk2dTextMesh>().text = "GEM CRUSHER";
                        comboWinText.GetComponent<tk2dTextMesh>().text = "+"+comboWinBomb;
                        isUpdate = true;
                        updateScore(comboWinBomb);
                    }
                    break;
                case BUBBLE_TYPE.FREEZE_TIME:
                    sandClockCount++;
                    if (sandClockCount == comboFulfilSandClockLength)
                    {
                        sandClockCount = 0;
                        comboText.GetComponent<tk2dTextMesh>().text = "FRAP ATTACK";
                        comboWinText.GetComponent<tk2dTextMesh>().text = "+" + comboWinSandClock;
                        isUpdate = true;
                        updateScore(comboWinSandClock);
                    }
                    break;
                case BUBBLE_TYPE.GEM:
                    gemCount++;
                    if (gemCount == comboFulfilGemLength)
                    {
                        gemCount = 0;
                        comboText.GetComponent<tk2dTextMesh>().text = "PRIZE KILLER";
                        comboWinText.GetComponent<tk2dTextMesh>().text = "+" + comboWinGem;
                        isUpdate = true;
                        updateScore(comboWinGem);
                    }
                    break;
            }
            // Each combo restarts the coin fountain, shows the label and schedules its own
            // two-second removal.
            if (isUpdate)
            {
                
                coinFountainParticle.Stop();
                // Counts combos whose two-second display is still running, so a new combo keeps
                // the label up.
                sumCombo++;
                Debug.Log("total combo = " + sumCombo);
                comboLabel.SetActive(true);
                SoundManager.sharedManager().playEffect(comboSound);
                coinFountainParticle.Play();
                StartCoroutine(comboRemoveLayer());
               
               
            }
        }
        /// <summary>
        /// Builds a one-second fade to alpha 0 of both colors on the label's text meshes. The
        /// completion handler restores full alpha and hides the label, so the next combo appears
        /// opaque.
        /// </summary>
        GoTweenFlow fadeComboLayer()
        {
        
            var goconfig = new GoTweenConfig();
            // All three tweens share this config, so every mesh fades toward the first mesh's rgb
            // values.
            var colorTweenProperty =
            new ColorTweenProperty("color",new UnityEngine.Color(comboLabel.GetComponentsInChildren<tk2dTextMesh>()[0].color.r, comboLabel.GetComponentsInChildren<tk2dTextMesh>()[0].color.g, comboLabel.GetComponentsInChildren<tk2dTextMesh>()[0].color.b, 0f));
            var colorBgTweenProperty =
            new ColorTweenProperty("color2", new UnityEngine.Color(comboLabel.GetComponentsInChildren<tk2dTextMesh>()[0].color2.r, comboLabel.GetComponentsInChildren<tk2dTextMesh>()[0].color2.g, comboLabel.GetComponentsInChildren<tk2dTextMesh>()[0].color2.b, 0f));
            goconfig.addTweenProperty(colorTweenProperty).addTweenProperty(colorBgTweenProperty);
            var flow = new GoTweenFlow();
            // Expects the combo label to have at least three tk2dTextMesh children.
            for (int i = 0; i < 3; i++)
            {
                var tween = new GoTween(comboLabel.GetComponentsInChildren<tk2dTextMesh>()[i], 1f, goconfig);
                flow.insert(0f, tween);
            }
            flow.setOnCompleteHandler(x =>
            {
                for(int i=0;i<3;i++)
                {
                    comboLabel.GetComponentsInChildren<tk2dTextMesh>()[i].color = new UnityEngine.Color(comboLabel.GetComponentsInChildren<tk2dTextMesh>()[i].color.r, comboLabel.GetComponentsInChildren<tk2dTextMesh>()[i].color.g, comboLabel.GetComponentsInChildren<tk2dTextMesh>()[i].color.b, 1f);
                    comboLabel.GetComponentsInChildren<tk2dTextMesh>()[i].color2 = new UnityEngine.Color(comboLabel.GetComponentsInChildren<tk2dTextMesh>()[i].color2.r, comboLabel.GetComponentsInChildren<tk2dTextMesh>()[i].color2.g, comboLabel.GetComponentsInChildren<tk2dTextMesh>()[i].color2.b, 1f);
                }
                coinFountainParticle.Stop();
                comboLabel.SetActive(false);
            });
            return flow;
        }
        /// <summary>
        /// Each combo starts one of these. Only the one that brings sumCombo back to zero fades the
        /// label, so two combos a second apart keep it visible until two seconds after the second.
        /// </summary>
        IEnumerator comboRemoveLayer()
        {
            yield return new WaitForSeconds(2f);
            sumCombo--;
            
            if(sumCombo==0)
            {
                Debug.Log("time scale start");
                GoTweenFlow flow = fadeComboLayer();
                flow.play();
            }
        }


        //time Control
        public void updateTime(int timeToDisp)
        {
            timeText.GetComponent<TextMeshPro>().text = timeToStr(timeToDisp);
        }

        // Bonus implementation
        public override void StartBonus(int scoreAmount, System.Action<int> onBonusEnd)
        {
            // Handlers accumulate here, and Timer invokes them with sumScore once the screen has
            // closed.
            endBonusEvent += onBonusEnd;
        }

        // Unity callbacks

        void Awake()
        {
            thisScreen = GetComponent<Screen>();
            instance = this;
            updateScore(0);
            // The remaining round time in seconds is shown here as the starting clock, e.g. 30
            // shows "0:30".
            updateTime(remainingSeconds);
            // The spawner copies these callbacks into every bubble it creates, so they must be set
            // before BeginSpawn runs on the button click.
            bubbleSpawner.GetComponent<BubbleSpawner>().setActionTimePause(this.setTimePause);
            bubbleSpawner.GetComponent<BubbleSpawner>().setActionTimeResume(this.setTimeResume);
            bubbleSpawner.GetComponent<BubbleSpawner>().setActionControllerPopBubble(this.bubblePop);

            goButton.OnClick += onButtonClick;
            
          
        }
        void Start()
        {
        }
        /// <summary>
        /// Order matters: the background music source is created here, and hourglass bubbles, which
        /// call stopBkMusic, exist only after spawning begins.
        /// </summary>
        public void onButtonClick()
        {
            startLayer.SetActive(false);
            StartCoroutine(Timer());
            BubbleSpawner.instance.BeginSpawn();
            startBkMusic();
        }
       
        public void popBubbleParticle(BubbleHandler bubble)
        {

            // The particle is placed at the bubble's x and y, 100 units lower on z.
            Vector3 particlePos = new Vector3(bubble.transform.position.x, bubble.transform.position.y, bubble.transform.position.z-100) ;
            GameObject popParticle = Instantiate(bubblePopParticle, particlePos, Quaternion.identity);
            popParticle.GetComponent<ParticleSystem>().Play();
        }
      
        /// <summary>
        /// State codes from BubbleHandler: 0 means the bubble rose out, so it gets no sound, score
        /// or particle; 2 means a scored pop that also counts toward a combo; 3 means a bomb or
        /// hourglass finishing itself, which counts toward a combo without base score.
        /// </summary>
        void bubblePop(BubbleHandler bubble,int state)
        {
            if (state > 0)
            {
                if (state != 3)
                {
                    SoundManager.sharedManager().playEffect(bubblePopSound);
                    
                    // The bubble type's numeric value is its score, the same number the rising
                    // score text shows.
                    updateScore((int)bubble.bubbleType);
                }
                
                if (state == 2 || state == 3)
                {
                    updateComboData(bubble.bubbleType);
                }
                popBubbleParticle(bubble);
            }

            // Every state ends here, so a bubble leaves the list and is destroyed whichever way it
            // was removed.
            bubbleList.Remove(bubble);
            UnityEngine.Object.Destroy(bubble.gameObject);
        }
        void Update()
        {
            
        }
        /// <summary>
        /// Each hourglass adds one pause and removes it after five seconds; music stops on every
        /// pause.
        /// </summary>
        public void setTimePause()
        {
            timePauseCount++;
            
            stopBkMusic();
        }
        public void setTimeResume()
        {
            timePauseCount--;
            // Music restarts only when the last open pause ends, so two overlapping hourglasses
            // keep it off until both finish.
            if (timePauseCount==0)
                startBkMusic();
        }
        public void startBkMusic()
        {
            // The AudioSource is added once on first use; later calls restart the same clip from
            // the start.
            if (!source)
                source = gameObject.AddComponent<AudioSource>();
            source.clip = backgroundMusic;
            source.loop = true;
            source.Play();
        }
        public void stopBkMusic()
        {
            // Relies on startBkMusic having created the source, which onButtonClick does before
            // any bubble exists.
            source.Stop();
        }
        /// <summary>
        /// Checks once per second and decrements only while no pause is open, so a five-second
        /// hourglass lengthens the round by about five seconds.
        /// </summary>
        IEnumerator Timer()
        {

            while (remainingSeconds > 0)
            {
                
                if (timePauseCount==0)
                {
                    remainingSeconds--;
                    updateTime(remainingSeconds);
                }
                yield return new WaitForSeconds(1f);
                
            }
            SoundManager.sharedManager().crossInSpinSound();
            // The score is reported only after the close callback fires.
            thisScreen.Close(() => {
                endBonusEvent(sumScore);
                });
        }
    }
}
