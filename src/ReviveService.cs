using FlappyColors.Logging;
using FlappyColors.Runtime.Components.DriverComponents;
using FlappyColors.Runtime.Data;
using HyperCasual.PsdkSupport;
using RSG;
using UnityEngine.SceneManagement;

/// <summary>
/// Offers a revive for a rewarded video while the run has revives left and has come far enough;
/// otherwise the run ends.
/// </summary>
public static class ReviveService
{
    /// <summary>
    /// Revives used in the current run.
    /// </summary>
    public static int revivesPerRun;

    public static void StartRun()
    {
        revivesPerRun = 0;
    }

    public static IPromise<bool> Perform()
    {
        var promise = new Promise<bool>();

        if (!CanRevive())
        {
            EndRun();
            promise.Resolve(false);
            return promise;
        }

        SendDeltaEvent.rvImpression();
        PSDKWrapper.Instance.ShowRewardedVideo().Done(watched =>
        {
            if (watched)
            {
                SendDeltaEvent.rvWatched();
                revivesPerRun++;
            }
            else
            {
                EndRun();
            }

            promise.Resolve(watched);
        });

        return promise;
    }

    private static bool CanRevive()
    {
        var data = DataHolder.Instance.ReviveData;

        if (revivesPerRun >= data.revivesPerRun)
        {
            return false;
        }

        return LevelDriver.Exists
            ? LevelDriver.Instance.CurrentProgress >= data.minLevelRatio
            : ScoreHolder.Instance.Score >= data.minEndlessPoints;
    }

    // Endless goes back to the menu, which shows the saved score; a level starts again.
    private static void EndRun()
    {
        SceneManager.LoadScene(LevelDriver.Exists ? LevelDriver.Instance.gameObject.scene.name : "MainMenu");
    }
}
