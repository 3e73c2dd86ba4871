/*
 * Runs the level-completed screen. It plays a sound, sets time back to normal speed, runs the
 * shared data setup, and keeps InputBlock on for a short moment so early taps are ignored. Escape
 * returns to level selection unless an open rate-us prompt handles the press.
 */
using System.Collections;
using FlappyColors.Runtime.Components.MenuComponents;
using FlappyColors.Runtime.Utilities.GameUtilities;
using HyperCasual.Core.Extensions.ComponentExtensions;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace FlappyColors.Runtime.Components.DriverComponents
{
    public class LevelCompletedDriver : MonoBehaviour
    {
        public AudioClip Sound;
        public GameObject InputBlock;
        
        private void Awake()
        {
            GenerateAudio().Play();
            // LevelDriver pauses before loading this scene, and Time.timeScale keeps that 0 across
            // scenes. Without this reset, the scaled wait in InitializeScreen would never finish.
            Time.timeScale = 1f;
            
            InitializeCommonData.Perform();
        }

        private void Start()
        {
            ComponentInitializeExtensions.InitializeAll<SoundToggle>(this);
            // WaitForSeconds uses scaled time, so this delay depends on the timeScale reset done
            // in Awake.
            StartCoroutine(InitializeScreen());
        }

        private void Update()
        {
            // An open rate-us prompt takes the back press first.
            if (Input.GetKeyDown(KeyCode.Escape) && FindObjectOfType<HyperCasual.PsdkSupport.RateUsHud>()?.ProcessBackButton() != true) {
                SceneManager.LoadScene("LevelSelection");
            }
        }

        private IEnumerator InitializeScreen()
        {
            yield return new WaitForSeconds(0.2f);
            InputBlock.SetActive(false);

        }
        
        private AudioSource GenerateAudio()
        {
            var audio = gameObject.AddComponent<AudioSource>();
            audio.playOnAwake = false;
            audio.loop = false;
            
            audio.clip = Sound;

            return audio;
        }
    }
}
