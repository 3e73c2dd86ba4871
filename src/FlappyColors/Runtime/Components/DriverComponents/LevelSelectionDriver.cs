/*
 * Runs the level-selection scene. Awake does the shared data setup, Escape goes back to the main
 * menu, and TouchBlock is switched off one frame after Start so input is ignored until the scene
 * has settled.
 */
using System.Collections;
using HyperCasual.Core.Components.UIComponents;
using HyperCasual.Core.Extensions.ComponentExtensions;
using UnityEngine;
using UnityEngine.SceneManagement;
using FlappyColors.Runtime.Utilities.GameUtilities;

namespace FlappyColors.Runtime.Components.DriverComponents
{
    public class LevelSelectionDriver : MonoBehaviour
    {
        public TouchArea TouchBlock;

        private void Update()
        {
            if (Input.GetKeyDown(KeyCode.Escape)) {
                SceneManager.LoadScene("MainMenu");
            }
        }

        private void Awake()
        {
            InitializeCommonData.Perform();
        }

        private void Start()
        {
            StartCoroutine(InitializeScene());
        }

        private IEnumerator InitializeScene()
        {
            // Waits one frame before TouchBlock is switched off, so touches during the scene's
            // first frame stay blocked.
            yield return null;
            
            TouchBlock.SetActive(false);
        }
    }
}
