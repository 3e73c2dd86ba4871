/*
 * Drives the main menu scene. On wake it runs the shared data setup and, unless the PSDK is
 * already ready, shows a loading view while listening for the ready and touch-blocking events. A
 * frame after Start it initializes the sound toggle and both navigation buttons and starts the
 * PSDK core; on the first run of a session it holds for the session-start placement before
 * reporting the app ready. The static AppIsReady flag persists across scene loads, so later visits
 * skip both the report and the startup wait time. Escape quits the app.
 */
using System.Collections;
using FlappyColors.Runtime.Components.MenuComponents;
using FlappyColors.Runtime.Utilities.GameUtilities;
using HyperCasual.Core.Extensions.ComponentExtensions;
using HyperCasual.PsdkSupport;
using UnityEngine;

namespace FlappyColors.Runtime.Components
{
	namespace DriverComponents
	{
		public class MainMenuDriver : MonoBehaviour
		{
			public GameObject LoadingView;
			public GameObject TouchBlock;

			public static bool AppIsReady = false;

			PSDKWrapper _psdk;

			void Awake ()
			{
				Debug.Log("MainMenuDriver::Waking Up");

				InitializeCommonData.Perform();

				if(PSDKWrapper.IsPsdkReady)
				{
					ToggleLoadingScreen(false);
				}
				else
				{
					ToggleLoadingScreen(true);

					AddListeners();
				}

			}

			void AddListeners ()
			{
				PSDKWrapper.PSDKReadyEvent += HandlePsdkReady;
				PSDKWrapper.BlockTouchesEvent += ToggleBlockTouches;
			}

			void ToggleBlockTouches (bool block)
			{
				TouchBlock.SetActive(block);
			}

			void RemoveListeners ()
			{
				PSDKWrapper.BlockTouchesEvent -= ToggleBlockTouches;
				PSDKWrapper.PSDKReadyEvent -= HandlePsdkReady;
			}

			void Start ()
			{
				Debug.Log("MainMenuDriver::Starting");
				StartCoroutine(InitializeMenu());
			}

			void OnDestroy ()
			{
				RemoveListeners();
			}

			void HandlePsdkReady ()
			{
				ToggleLoadingScreen(false);
			}

			void ToggleLoadingScreen (bool toggle)
			{
				Debug.LogFormat("Main Menu::Toggle Loading Screen::{0}", toggle);
				LoadingView.SetActive(toggle);
			}

			IEnumerator HoldForSessionStart ()
			{
				// On a device the first visit waits up to 3 seconds. In the editor, or once the
				// app was reported ready, the time is zero and the loop exits at once.
				var wait_time = AppIsReady ? 0 : Application.isEditor ? 0 : 3f;

				while(_psdk.SessionStartState == SessionStateState.Pending && wait_time > 1e-05f)
				{
					yield return null;
					wait_time -= Time.deltaTime;
				}

				StartCoroutine(WaitForSessionStart());

				yield return null;
			}

			IEnumerator WaitForSessionStart ()
			{
				// Runs on its own after HoldForSessionStart returns, so the session-start
				// placement and the banner appear whenever the state reaches PendingView, without
				// holding up menu setup.
				yield return new WaitUntil(() => _psdk.SessionStartState == SessionStateState.PendingView);

				_psdk.ShowLocation(PSDKWrapper.PSDKLocation.sessionStart, false)
					.Done(
						(location_activated) => 
						{
							Singleton<PSDKWrapper>.Instance.ShowBanner();
						});
			}

			IEnumerator InitializeMenu ()
			{
				yield return null;

				_psdk = Singleton<PSDKWrapper>.Instance;

				var first_run_in_session = _psdk.InitializePSDKCore();

				this.InitializeAll<SoundToggle>();
				this.InitializeAll<LoadEndlessMode>();
				this.InitializeAll<LoadLevelSelection>();

				if(first_run_in_session)
				{
					yield return StartCoroutine(HoldForSessionStart());
				}

				if(!AppIsReady)
				{
					AppIsReady = true;
					
					PSDKWrapper.AppIsReady = true;

					Singleton<PSDKWrapper>.Instance.ReportAppIsReady();
				}
			}

			void Update ()
			{
				HandleBackButton();
			}

			void HandleBackButton ()
			{
				if(Input.GetKeyDown(KeyCode.Escape))
				{
					Application.Quit();
				}
			}
		}
	}
}
