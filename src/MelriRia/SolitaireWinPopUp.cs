/*
 * Shows the end-of-game popup. A static factory loads and spawns the popup prefab, and Construct
 * then counts the displayed score from zero up to the final score over two seconds; when the count
 * ends, it starts looped applause and both fireworks. The new-game button stops the count and
 * applause, closes the screen and runs the callback given at creation.
 */
using System;
using UnityEngine;

namespace MelriRia
{
    public class SolitaireWinPopUp : MonoBehaviour
    {
        public GameObject m_ScoreGameObject;
        public tk2dUIItem m_NewGameButton;
        public ParticleSystem m_fireworkLeft;
        public ParticleSystem m_fireworkRight;
        public AudioClip applause;

        private ITextComponent m_ScoreText;
        private int m_displayedScore;
        private Action m_onButtonPressed;
        private Screen m_Screen;
        private AudioSource m_applauseSource;

        /// <summary>
        /// The tween sets this on every step, and the setter writes the number into the score text,
        /// so the label follows the count.
        /// </summary>
        public int displayedScoreProp
        {
            get
            {
                return m_displayedScore;
            }
            set
            {
                m_displayedScore = value;
                m_ScoreText.text = value.ToString();
            }
        }

        private void Awake()
        {
            m_ScoreText = (ITextComponent)m_ScoreGameObject.GetComponent(typeof(ITextComponent));
            m_NewGameButton.OnClick += closeWindow;
            // Awake runs inside Instantiate, so the text, the button hook and the screen are ready
            // before Create calls Construct.
            m_Screen = GetComponent<Screen>();
        }

        public static void Create(int score, Action onButtonPressed)
        {
            GameObject prefab = ResourceManager.sharedManager.LoadPrefab("WIN_POPUP_PREFAB", LoadingManager.sharedManager().getResourceRequestTag());
            GameObject popUpObject = Instantiate<GameObject>(prefab);
            SolitaireWinPopUp popUp = popUpObject.GetComponent<SolitaireWinPopUp>();
            popUp.Construct(score, onButtonPressed);
        }

        public void Construct(int score, Action onButtonPressed)
        {
            m_ScoreText.text = "SCORE_INITIAL_TEXT";
            m_onButtonPressed = onButtonPressed;
            GoTweenConfig config = new GoTweenConfig();
            // ExpoOut makes the count rise quickly and then slow toward the final score.
            config.setEaseType(GoEaseType.ExpoOut);
            // The property is tweened by name, which nameof keeps in step with the property.
            IntTweenProperty scoreProperty = new IntTweenProperty(nameof(displayedScoreProp), score, false);
            config.addTweenProperty(scoreProperty);
            GoTween scoreTween = new GoTween(this, 2f, config, tween =>
            {
                m_applauseSource = SoundManager.sharedManager().PlayEffectLooped(applause);
                m_fireworkLeft.Play();
                m_fireworkRight.Play();
            });
            Go.addTween(scoreTween);
        }

        private void closeWindow()
        {
            // A count still running stops here, so its end starts no applause or fireworks after the close.
            Go.killAllTweensWithTarget(this);
            if (m_applauseSource != null)
            {
                SoundManager.sharedManager().StopEffect(m_applauseSource);
            }
            m_Screen.Close();
            // The callback runs last, after the screen has been closed.
            m_onButtonPressed.Invoke();
        }

        private void OnDestroy()
        {
            // Unhooks the button so a later click cannot reach a destroyed popup.
            m_NewGameButton.OnClick -= closeWindow;
        }
    }
}
