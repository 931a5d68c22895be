/*
 * Measures the world width and height seen by the main camera, by converting the screen's
 * bottom-left and top-right pixel corners to world points and subtracting them.
 */
using UnityEngine;


public class Util {

    /// <summary>
    /// 获取屏幕的世界尺寸
    /// </summary>
    /// <returns>The screen size in world.</returns>
    public static Vector2 getScreenSizeInWorld()
    {
        Vector2 max = Camera.main.ScreenToWorldPoint(
            new Vector2(Screen.width, Screen.height));
        Vector2 min = Camera.main.ScreenToWorldPoint(
            Vector2.zero);

        Vector2 range = Vector2.zero;
        range.x = max.x - min.x;
        range.y = max.y - min.y;

        return range;
    }
    
}
