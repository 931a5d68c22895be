/*
 * Holds the current play mode in a static field that starts as level mode.
 */
using UnityEngine;

public class GameMode
{

    public static int mode = MODE_LEVEL;

    public const  int MODE_LEVEL = 1;
    public const  int MODE_ENDLESS = 2;

}
