/*
 * Groups the game's fixed values into nested classes: object tag names, display string prefixes,
 * ground and stage numbers, and scene names.
 */
using UnityEngine;

public class Constants
{

    public class Tag
    {

        public const string TAG_GROUND = "Ground";
        public const string TAG_MAIN_CAMERA = "MainCamera";
        public const string TAG_OBSTACLE = "Obstacle";
        public const string TAG_SUCCESS = "Success";
        public const string TAG_PLAYER = "Player";

    }



    public class String
    {
        /// <summary>
        /// Used as a prefix with a stage number appended, so stage 2 shows as "STAGE 2".
        /// </summary>
        public const string STAGE = "STAGE ";
        public const string CONGRATULATIONS = "YOU WIN ";
    }

    public class Value
    {
        public static readonly float[] GROUND_WIDTH = new float[] { 1.0f, 15f };
        public static readonly float[] GROUND_GAP = new float[] { 2.5f, 8f };
        public static readonly float GROUND_RANDG_Y = 3f;

        /// <summary>
        /// StartController loops over stages 1 to this count and indexes six leaderboard ids by i -
        /// 1.
        /// </summary>
        public const int STAGE_COUNT = 6;
        public const int ads_show_onfail_count = 2;
    }

    public class Scene
    {
        /// <summary>
        /// A stage number is appended to this name, so stage 3 loads "SceneGame3".
        /// </summary>
        public const string GAME = "SceneGame";
        public const string GAME_ENDLESS = "SceneGameEndless";
        public const string START = "SceneStart";
    }
}
