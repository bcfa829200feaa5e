/*
 * Holds achievement and leaderboard ID strings and three helpers that report progress, increments
 * or scores to Google Play Games. The helpers send only when NetworkConnector reports a logged-in
 * session whose LoginType is exactly "Google"; otherwise each call does nothing. The report
 * callbacks ignore their success flag, so callers never learn whether a report failed.
 */
using UnityEngine;
using GooglePlayGames;
using System;

public static class GPGSIds
{
    // 업적 달성
    public const string achievement_up_to_10_battle_level = "ACHIEVEMENT_UP_TO_10_BATTLE_LEVEL_ID";
    /// <summary>
    /// Each ID is a compile-time constant passed as the key argument of ProgressAchievement,
    /// IncreaseAchievement or SetScore.
    /// </summary>
    public const string achievement_up_to_5_rank = "ACHIEVEMENT_UP_TO_5_RANK_ID";
    public const string achievement_kill_1000_monsters = "ACHIEVEMENT_KILL_1000_MONSTERS_ID";
    public const string achievement_gain_1000000_gold = "ACHIEVEMENT_GAIN_1000000_GOLD_ID";
    public const string achievement_gain_100000_gold = "ACHIEVEMENT_GAIN_100000_GOLD_ID";
    public const string achievement_up_to_120_battle_level = "ACHIEVEMENT_UP_TO_120_BATTLE_LEVEL_ID";
    public const string achievement_enhance_60_equipments = "ACHIEVEMENT_ENHANCE_60_EQUIPMENTS_ID";
    public const string achievement_achieve_lv_10 = "ACHIEVEMENT_ACHIEVE_LV_10_ID";
    public const string achievement_enhance_30_equipments = "ACHIEVEMENT_ENHANCE_30_EQUIPMENTS_ID";
    public const string achievement_pillage_100_times = "ACHIEVEMENT_PILLAGE_100_TIMES_ID";
    public const string achievement_kill_100000_monsters = "ACHIEVEMENT_KILL_100000_MONSTERS_ID";
    public const string achievement_enhance_20_pets = "ACHIEVEMENT_ENHANCE_20_PETS_ID";
    public const string achievement_achieve_lv_50 = "ACHIEVEMENT_ACHIEVE_LV_50_ID";
    public const string achievement_pillage_10_times = "ACHIEVEMENT_PILLAGE_10_TIMES_ID";
    public const string achievement_pillage_50_times = "ACHIEVEMENT_PILLAGE_50_TIMES_ID";
    public const string achievement_up_to_80_battle_level = "ACHIEVEMENT_UP_TO_80_BATTLE_LEVEL_ID";
    public const string achievement_clear_chapter_1 = "ACHIEVEMENT_CLEAR_CHAPTER_1_ID";
    public const string achievement_clear_chapter_4 = "ACHIEVEMENT_CLEAR_CHAPTER_4_ID";
    public const string achievement_achieve_lv_100 = "ACHIEVEMENT_ACHIEVE_LV_100_ID";
    public const string achievement_clear_chapter_8 = "ACHIEVEMENT_CLEAR_CHAPTER_8_ID";
    public const string achievement_kill_10000_monsters = "ACHIEVEMENT_KILL_10000_MONSTERS_ID";
    public const string achievement_enhance_40_pets = "ACHIEVEMENT_ENHANCE_40_PETS_ID";
    public const string achievement_kill_100_monsters = "ACHIEVEMENT_KILL_100_MONSTERS_ID";
    public const string achievement_enhance_10_pets = "ACHIEVEMENT_ENHANCE_10_PETS_ID";
    public const string achievement_gain_10000_gold = "ACHIEVEMENT_GAIN_10000_GOLD_ID";
    public const string achievement_achieve_lv_30 = "ACHIEVEMENT_ACHIEVE_LV_30_ID";
    public const string achievement_enhance_10_equipments = "ACHIEVEMENT_ENHANCE_10_EQUIPMENTS_ID";
    public const string achievement_up_to_10_rank = "ACHIEVEMENT_UP_TO_10_RANK_ID";
    public const string achievement_up_to_40_battle_level = "ACHIEVEMENT_UP_TO_40_BATTLE_LEVEL_ID";

    // 리더보드
    public const string leaderboard_dice_point = "LEADERBOARD_DICE_POINT_ID";

    // 도전 업적 진행상황 보고
    static System.Action<bool> successCallback = (success) =>
    {
    };

    /// <summary>
    /// value is forwarded to Unity's Social.ReportProgress, which reads it as a percentage of
    /// completion, so 50 reports half done and 100 unlocks the achievement.
    /// </summary>
    public static void ProgressAchievement(string key, float value)
    {
        // The comparison with "Google" is an exact, case-sensitive string match; a session of any
        // other type sends nothing.
        if (NetworkConnector.IsLogin && NetworkConnector.LoginType == "Google")
        {
            //NOTE: 지정된 업적에 대한 진행 상황을 특정 양만큼 보고. 
            Social.ReportProgress(key, value, successCallback);
        }
    }

    // 완료되는 업적
    public static void IncreaseAchievement(string key, int value)
    {
        // Unity's Social interface has no increment call, so this goes through
        // PlayGamesPlatform.Instance; value is the number of steps added, not a running total.
        if (NetworkConnector.IsLogin && NetworkConnector.LoginType == "Google")
        {
            //NOTE: 지정된 업적에 대한 진행 상황을 특정 양만큼 보고. 
            PlayGamesPlatform.Instance.IncrementAchievement(key, value, successCallback);
        }
    }

    /// <summary>
    /// Shared callback for score reports; like successCallback, it discards the result.
    /// </summary>
    static System.Action<bool> onScoreCallback = (success) =>
    {
    };

    public static void SetScore(string key, int value)
    {
        if (NetworkConnector.IsLogin && NetworkConnector.LoginType == "Google")
        {
            // ReportScore takes the score before the leaderboard ID, the reverse of SetScore's own
            // parameter order.
            Social.ReportScore(value, key, onScoreCallback);
        }
    }
}
