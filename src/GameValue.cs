/*
 * Records in a static flag whether Play Games sign-in succeeded.
 */
using UnityEngine;

public class GameValue {

    public static bool login = false;

}
