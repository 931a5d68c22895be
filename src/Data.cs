/*
 * Persists progress and settings in PlayerPrefs under fixed keys. Each stage keeps its best score
 * only when a new one is lower, while the endless best is kept only when it is higher. Unlocked
 * stages live in one dot-separated string of stage numbers, and the selected stage and the two
 * sensitivity values are plain values with defaults.
 */
using UnityEngine;

public class Data
{
    private const string BEST_SCORE = "best_score";
    private const string BEST_SCORE_ENDLESS = "best_score_endless";
    private const string LAST_SCORE = "last_score";

    private const string LEVEL = "level";
    private const string LEVEL_CURRENT = "level_current";

    private const string SENSITIVE = "sensitive";
    private const string SENSITIVE_ENDLESS = "sensitive_endless"; 

    public static void saveBestScore(int index, float score)
    {
        string best_score = BEST_SCORE;

        // Stage 1 uses the bare key and higher stages append their number, so stage 3 maps to
        // "best_score3"; an index of 0 or below also uses the stage 1 key.
        if (index > 1)
        {
            best_score = BEST_SCORE + index;
        }

        float state_score = PlayerPrefs.GetFloat(best_score, 0f);

        // Lower is better here, and 0 means no record yet, so the first score is always stored;
        // after that, 12.5 replaces a stored 14.0 but not a stored 11.0.
        if (state_score == 0 || state_score > score)
        {
            PlayerPrefs.SetFloat(best_score, score);
        }
    }   

    public static float getBestScore(int index)
    {
        string best_score = BEST_SCORE;

        if (index > 1)
        {
            best_score = BEST_SCORE + index;
        }

        return PlayerPrefs.GetFloat(best_score, 0f);
    }

    public static void saveEndlessBestScore(float score)
    {
        float state_score = PlayerPrefs.GetFloat(BEST_SCORE_ENDLESS, 0f);

        // Unlike stage scores, the endless record keeps the higher value, and the default 0 lets
        // any positive first score through.
        if (state_score < score)
        {
            PlayerPrefs.SetFloat(BEST_SCORE_ENDLESS, score);
        }
    }

    public static float getEndlessBestScore()
    {
        return PlayerPrefs.GetFloat(BEST_SCORE_ENDLESS, 0f);
    }

    public static void saveLastScore(float score)
    {
        PlayerPrefs.SetFloat(LAST_SCORE, score);
    }

    public static float getLastScore()
    {
        return PlayerPrefs.GetFloat(LAST_SCORE, 0f);
    }


    public static int[] getLevel()
    {
        // Defaults to "1", so stage 1 counts as unlocked on a first run.
        string level = PlayerPrefs.GetString(LEVEL, "1");

        string[] split = level.Split('.');

        int[] result = new int[split.Length];

        for (int i = 0; i < split.Length; i++)
        {
            // Each segment must parse as an integer or int.Parse throws; "1.2.4" gives [1, 2, 4].
            result[i] = int.Parse(split[i]);
        }

        return result;
    }


    public static void saveLevel(int level)
    {
        string _level = PlayerPrefs.GetString(LEVEL, "1");

        string[] split = _level.Split('.');

        for (int i = 0; i < split.Length; i++)
        {

            // Comparing as strings keeps a stage that is already listed from being added twice.
            if (split[i] == level + string.Empty)
            {
                return;
            }
        }

        // Appends in unlock order rather than sorted order, so "1.2" plus 3 becomes "1.2.3".
        _level = _level + "." + level;

        PlayerPrefs.SetString(LEVEL, _level);

    }

    public static int getLevelCurrent()
    {
        return PlayerPrefs.GetInt(LEVEL_CURRENT, 1);
    }

    public static void saveLevelCurrent(int index)
    {
        PlayerPrefs.SetInt(LEVEL_CURRENT, index);
    }


    /// <summary>
    /// Stage mode and endless mode keep separate sensitivity values, defaulting to 0.5 and 0.8.
    /// </summary>
    public static float getSensitive()
    {
        return PlayerPrefs.GetFloat(SENSITIVE, 0.5f);
    }


    public static void saveSensitive(float sensitive)
    {
        PlayerPrefs.SetFloat(SENSITIVE, sensitive);
    }

    public static float getSensitiveEndless()
    {
        return PlayerPrefs.GetFloat(SENSITIVE_ENDLESS, 0.8f);
    }


    public static void saveSensitiveEndless(float sensitive)
    {
        PlayerPrefs.SetFloat(SENSITIVE_ENDLESS, sensitive);
    }

}
