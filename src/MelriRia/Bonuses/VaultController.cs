/*
 * Runs the vault bonus round. Awake shows the score and time and hooks the start button. A click
 * hides the start layer, then starts the countdown, the spawner and the music. Falling pieces
 * report through AddScore. When the timer reaches zero, the screen closes and the total goes to
 * the callback that StartBonus registered.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

namespace MelriRia.Bonuses
{
	/// <summary>
	/// This guarantees the Screen component that Awake fetches and that Timer closes.
	/// </summary>
	[RequireComponent(typeof(Screen))]
    public class VaultController : AbstractBonus {
    
        public static VaultController instance;

        private int totalWinAmount;

        public GameObject winText;

        public GameObject timeText;

        /// <summary>
        /// The countdown in seconds, lowered in whole steps by Timer; the spawner also stops when
        /// it reaches zero.
        /// </summary>
        public float time;

        public tk2dUIItem goButton;
        public string enabledButtonName;
        public string pressedButtonName;

        public GameObject startLayer;
        public AudioClip backgroundMusic;

        private Action<int> onBonusEnd;

        private Screen screen;

        private void Awake()
        {
            instance = this;
            this.winText.GetComponent<TextMeshPro>().text = this.totalWinAmount.ToString();
            this.timeText.GetComponent<TextMeshPro>().text = this.formatTime(this.time);
            this.goButton.OnClick += this.onButtonClick;
            this.goButton.OnUp += this.onButtonUp;
            this.goButton.OnDown += this.onButtonDown;
            screen = GetComponent<Screen>();
        }

        // Update is called once per frame
        private void Update()
        {

        }

        /// <summary>
        /// scoreAmount is not used. The += means repeated calls stack callbacks, and all of them
        /// receive the final total.
        /// </summary>
        public override void StartBonus(int scoreAmount, Action< int > onBonusEnd){
            this.onBonusEnd += onBonusEnd;
		}

        public void AddScore(int scoreToAdd)
        {
            this.totalWinAmount += scoreToAdd;
            this.winText.GetComponent<TextMeshPro>().text = this.totalWinAmount.ToString();
        }

        public void onButtonClick()
        {
            this.startLayer.SetActive(false);
            StartCoroutine(Timer());
            VaultCoinsAndSackSpwaner.instance.BeginSpawn();
            SoundManager.sharedManager().crossInBackgroundMusic(this.backgroundMusic);
        }

        public void onButtonDown()
        {
            this.goButton.GetComponent<tk2dSprite>().SetSprite(this.pressedButtonName);
        }

        public void onButtonUp()
        {
            this.goButton.GetComponent<tk2dSprite>().SetSprite(this.enabledButtonName);
        }

        /// <summary>
        /// The value is truncated to whole seconds: 7.9 shows "00:07" and 15 shows "00:15".
        /// </summary>
        private string formatTime(float time)
        {
            if (time >= 10f)
            {
                return "00:" + ((int)time).ToString();
            }
            return "00:0" + ((int)time).ToString();
        }

        /// <summary>
        /// Each pass lowers the time before waiting, so the display drops by one right at the
        /// click. With time 30 there are 30 ticks, and the loop exits after the wait that follows
        /// the tick to 0.
        /// </summary>
        private IEnumerator Timer()
        {
            while (time > 0f)
            {
                time -= 1f;
                this.timeText.GetComponent<TextMeshPro>().text = this.formatTime(time);
                yield return new WaitForSeconds(1.0f);
            }

            SoundManager.sharedManager().crossInSpinSound();
            screen.Close(() => {
                // This relies on StartBonus having registered a callback before the timer ends.
                onBonusEnd(totalWinAmount);
            });
        }
    }
}
