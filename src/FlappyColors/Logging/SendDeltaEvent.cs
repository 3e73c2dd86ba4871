/*
 * Builds analytics events as string-keyed dictionaries and hands each one to LogDNA.Send under its
 * event name. Each public sender starts a new dictionary and chains private extension helpers;
 * every helper writes its fields into that same dictionary and returns it, so a later helper
 * overwrites any key an earlier one set. LevelDriver.Exists picks the data source: level mode
 * reads LevelDriver and LevelManager, while endless mode reads SegmentHolder and
 * EndlessRunCounter. Play time depends on call order: MissionStarted stores Time.time in
 * MissionStartTime, and MissionCompleted and MissionFailed subtract it from the current Time.time.
 */
using System.Collections.Generic;
using FlappyColors.Runtime.Components;
using FlappyColors.Runtime.Components.DriverComponents;
using FlappyColors.Runtime.Utilities.DataUtilities;
using HyperCasualCore.Logging;
using UnityEngine;

namespace FlappyColors.Logging
{
    public static class SendDeltaEvent
    {
        private static class EventNames
        {
            public static string uiInteraction = "uiInteraction";
            public static string levelUp = "levelUp";
            public static string rvWatched = "rvWatched";
            public static string rvImpression = "rvImpression";
            public static string missionAbandoned = "missionAbandoned";
            public static string missionFailed = "missionFailed";
            public static string missionCompleted = "missionCompleted";
            public static string missionStarted = "missionStarted";
            public static string failType = "failType";
        }
        
        private static class EventParams
        {
            public static string levelUpName = "levelUpName";
            public static string missionID = "missionID";
            public static string location = "location";
            public static string rvType = "rvType";
            public static string rvAvailable = "rvAvailable";
            public static string segmentName = "segmentName";
            public static string segmentNumber = "segmentNumber";
            public static string userScore = "userScore";
            public static string missionStartedType = "missionStartedType";
            public static string totalSegmentNumber = "totalSegmentNumber";
            public static string UIAction = "UIAction";
            public static string UILocation = "UILocation";
            public static string UIName = "UIName";
            public static string UIType = "UIType";
            public static string isTutorial = "isTutorial";
            public static string missionName = "missionName";
            public static string missionType = "missionType";
            public static string userLevel = "userLevel";
            public static string userXP = "userXP";
            public static string missionPlayTime = "missionPlayTime";
        }

        /// <summary>
        /// Stored in PlayerPrefs as seconds of Time.time, so the value survives scene loads between
        /// the start and the end of a mission.
        /// </summary>
        public static float MissionStartTime
        {
            get => PlayerPrefs.GetFloat("missionStartTime", 0);
            set => PlayerPrefs.SetFloat("missionStartTime", value);
        }

        #region Event Senders
        
        public static void uiInteraction_MoreApps()
        {
            // No mission is running on the main menu, so the segment fields get fixed placeholder
            // values instead of coming from AddSegmentInfo.
            Dictionary<string, object> data = new Dictionary<string, object>().AddLevelScoreXP();
            
            data[EventParams.UIAction] = "more apps";
            data[EventParams.UILocation] = "Main Menu";
            data[EventParams.UIName] = "more apps button clicked";
            data[EventParams.UIType] = "button";
            data[EventParams.segmentName] = "None";
            data[EventParams.segmentNumber] = 0;
            data[EventParams.totalSegmentNumber] = 0;
            
            LogDNA.Send(EventNames.uiInteraction, data);
        }
        public static void LevelUp()
        {
            // The level name sent is the highscore, converted to a string.
            var highestLevelReached = ScoreManager.GetHighscore();
            
            Dictionary<string, object> data = new Dictionary<string, object>().AddLevelScoreXP();
            data[EventParams.levelUpName] = highestLevelReached.ToString();

            LogDNA.Send(EventNames.levelUp, data);
        }

        public static void rvWatched()
        {
            // AddMissionInfo writes missionID, which is removed next because the rewarded-video
            // events send only the mission name and type.
            Dictionary <string, object> data = new Dictionary<string, object>().AddMissionInfo().AddSegmentInfo();
            data.Remove(EventParams.missionID);
            
            data[EventParams.location] = "death screen";
            data[EventParams.rvType] = "revive";

            LogDNA.Send(EventNames.rvWatched, data);
        }
        
        public static void rvImpression()
        {
            Dictionary<string, object> data = new Dictionary<string, object>().AddMissionInfo().AddSegmentInfo();
            data.Remove(EventParams.missionID);
            
            data[EventParams.location] = "death screen";
            // Always reported as available, because this event is only sent when the revive offer
            // is shown.
            data[EventParams.rvAvailable] = 1;
            data[EventParams.rvType] = "revive";

            LogDNA.Send(EventNames.rvImpression, data);
        }

        public static void MissionAbandoned()
        {
            // Sends the tutorial flag, the mission fields, the start type and the segment where
            // the player stopped, but no play time.
            Dictionary <string, object> data = new Dictionary<string, object>().AddMissionBase().AddMissionStartType().AddSegmentInfo();

            LogDNA.Send(EventNames.missionAbandoned, data);
        }

        public static void MissionCompleted()
        {
            // AddMissionPlayTime calls AddMissionInfo again, which rewrites the mission fields
            // with the same values. No segment fields are sent for a completed mission.
            Dictionary <string, object> data = new Dictionary<string, object>().AddMissionBase().AddMissionStartType().AddMissionPlayTime();

            LogDNA.Send(EventNames.missionCompleted, data);
        }

        public static void MissionFailed()
        {
            Dictionary <string, object> data = new Dictionary<string, object>().AddMissionBase().AddMissionStartType().AddSegmentInfo().AddMissionPlayTime();
            // The key comes from EventNames rather than EventParams. The value is "no revive" when
            // the run had no revives, otherwise "revive".
            data[EventNames.failType] = ReviveService.revivesPerRun == 0 ? "no revive" : "revive";

            LogDNA.Send(EventNames.missionFailed, data);
        }

        /// <summary>
        /// An empty segmentName means the segment is looked up from the bird's position. Revive
        /// passes the name of the segment the bird restarts in.
        /// </summary>
        public static void MissionStarted(string segmentName = "")
        {
            //If this isn't a revive mission started, start the timer
            if(ReviveService.revivesPerRun == 0)
                MissionStartTime = Time.time;
            
            Dictionary <string, object> data = new Dictionary<string, object>().AddMissionBase().AddMissionStartType().AddSegmentName(segmentName);
            // Writes userScore again after AddLevelScoreXP has set it, using the same score
            // source.
            data[EventParams.userScore] = ScoreManager.GetLastScore();

            LogDNA.Send(EventNames.missionStarted, data);
        }

        #endregion
        
        #region Helper Functions

        /// <summary>
        /// In level mode, segmentNumber is one-based: if the bird is in index 2, the number sent is
        /// 3. FindCurrentSegment(false) falls back to the last segment, so segment is never null.
        /// CurrentSegmentIndex allows null, though, so a bird outside every segment gives IndexOf
        /// -1, which is sent as 0. In endless mode, the number is the count of segments passed.
        /// </summary>
        private static Dictionary<string, object> AddSegmentInfo(this Dictionary<string, object> data)
        {
            if (LevelDriver.Exists)
            {
                var segment = LevelDriver.Instance.FindCurrentSegment(false);
                data[EventParams.segmentName] = segment.ToString();
                data[EventParams.segmentNumber] = LevelDriver.Instance.CurrentSegmentIndex + 1;

                return data;
            }

            data[EventParams.segmentName] = SegmentHolder.Instance.GetSegmentBirdIsIn().ToString();
            data[EventParams.segmentNumber] = SegmentHolder.Instance.SegmentsPassed;

            return data;
        }

        /// <summary>
        /// When a name is given, it is used as is and no segment lookup is made.
        /// </summary>
        private static Dictionary<string, object> AddSegmentName(this Dictionary<string, object> data,
            string segmentName)
        {
            if (string.IsNullOrEmpty(segmentName))
            {
                if (LevelDriver.Exists)
                {
                    var segment = LevelDriver.Instance.FindCurrentSegment(false);
                    data[EventParams.segmentName] = segment.ToString();
                }
                else
                {
                    data[EventParams.segmentName] = SegmentHolder.Instance.GetSegmentBirdIsIn().ToString();
                }
            }
            else
            {
                data[EventParams.segmentName] = segmentName;
            }

            return data;
        }

        /// <summary>
        /// Checked in priority order: any revive in this run gives "revive"; otherwise a completed
        /// level in level mode gives "replay"; every other case stays "new". Endless mode can
        /// therefore only report "new" or "revive".
        /// </summary>
        private static Dictionary<string, object> AddMissionStartType(this Dictionary<string, object> data)
        {
            var startType = "new";

            if (ReviveService.revivesPerRun > 0)
            {
                startType = "revive";
            }
            else if (LevelDriver.Exists)
            {
                if (LevelManager.GetCurrentLevelState() == FlappyColors.Runtime.Enums.LevelState.Completed)
                    startType = "replay";
            }
            
            data[EventParams.missionStartedType] = startType;

            return data;
        }

        private static Dictionary<string, object> AddMissionBase(this Dictionary<string, object> data)
        {
            data[EventParams.isTutorial] = false;

            return data.AddMissionInfo();
        }

        /// <summary>
        /// The time is sent in whole milliseconds, and the cast truncates: a start at 12.5 s and a
        /// current time of 47.2504 s give 34.7504 s, which is sent as 34750.
        /// </summary>
        private static Dictionary<string, object> AddMissionPlayTime(this Dictionary<string, object> data)
        {
            var startTime = MissionStartTime;
            var currentTime = Time.time;
            var totalTime = currentTime - startTime;
            
            data[EventParams.missionPlayTime] = (int)(totalTime * 1000);
            
            return data.AddMissionInfo();
        }

        /// <summary>
        /// In level mode, the ID and the name are both the last level played. In endless mode they
        /// come from two separate PlayerPrefs counters. totalSegmentNumber is only written in level
        /// mode.
        /// </summary>
        private static Dictionary<string, object> AddMissionInfo(this Dictionary<string, object> data)
        {
            var missionId = LevelDriver.Exists ? LevelManager.GetLastLevelPlayed() : EndlessRunCounter.RunCount;
            var missionName = LevelDriver.Exists ? LevelManager.GetLastLevelPlayed() : EndlessRunCounter.NewRunCount;
                
            data[EventParams.missionID] = missionId.ToString();
            data[EventParams.missionName] = missionName.ToString();
            data[EventParams.missionType] = LevelDriver.Exists ? "levels" : "endless";
            
            if(LevelDriver.Exists)
                data[EventParams.totalSegmentNumber] = LevelDriver.Instance.Segments.Count;

            data.AddLevelScoreXP();
                
            return data;
        }

        /// <summary>
        /// userLevel holds the highscore, and userXP holds the highest level reached.
        /// </summary>
        private static Dictionary<string, object> AddLevelScoreXP(this Dictionary<string, object> data)
        {
            data[EventParams.userLevel] = ScoreManager.GetHighscore();
            data[EventParams.userScore] = ScoreManager.GetLastScore();

            var lastXP = LevelManager.GetHighestLevelReached();

            data[EventParams.userXP] = lastXP;
            
            return data;
        }
        #endregion
    }
}
