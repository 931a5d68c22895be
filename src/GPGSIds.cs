/*
 * Holds the Play Games leaderboard and achievement id strings that are passed to
 * Social.ReportScore.
 */
using UnityEngine;

public static class GPGSIds
{

    public const string leaderboard_endless = "YOUR_LEADERBOARD_ENDLESS_ID";
    public const string achievement_unhuman = "YOUR_ACHIEVEMENT_UNHUMAN_ID";
    public const string achievement_happy_capsule = "YOUR_ACHIEVEMENT_HAPPY_CAPSULE_ID";
    public const string leaderboard_stage_5 = "YOUR_LEADERBOARD_STAGE_5_ID";
    public const string achievement_speed_capsule = "YOUR_ACHIEVEMENT_SPEED_CAPSULE_ID";
    public const string achievement_capsule_from_mars = "YOUR_ACHIEVEMENT_CAPSULE_FROM_MARS_ID";
    /// <summary>
    /// The six stage leaderboard ids are placed in stage order in an array by StartController and
    /// matched to stages 1 to 6.
    /// </summary>
    public const string leaderboard_stage_1 = "YOUR_LEADERBOARD_STAGE_1_ID";
    public const string leaderboard_stage_2 = "YOUR_LEADERBOARD_STAGE_2_ID";
    public const string leaderboard_stage_3 = "YOUR_LEADERBOARD_STAGE_3_ID";
    public const string leaderboard_stage_4 = "YOUR_LEADERBOARD_STAGE_4_ID";
    public const string achievement_brave_capsule = "YOUR_ACHIEVEMENT_BRAVE_CAPSULE_ID";
    public const string leaderboard_stage_6 = "YOUR_LEADERBOARD_STAGE_6_ID";

}
