/*
 * Chooses the displayed strings, watermark image path and jump thresholds from the device's system
 * language. A static constructor fills all the fields once, before any of them is first read, so
 * callers just read the static fields.
 */
using UnityEngine;

public class LanguageInfo
{

    public static string title;
    public static string tips;
    public static string disable_tips;
    public static string water_mask_path;

    public static int Jump_threshold_range;
    public static int Jump_threshold_init;

    /// <summary>
    /// Runs only once per process, so a change of system language takes effect only after a
    /// restart.
    /// </summary>
    static LanguageInfo()
    {

        // Matches on the enum name as text; any language not listed falls to the English default
        // branch.
        switch (Application.systemLanguage.ToString())
        {
            // "Chinese" and "ChineseSimplified" share the simplified-character strings.
            case "ChineseSimplified":
            case "Chinese":

                title = "八分音符 - 吼吼胶囊";
                tips = "小声嘘嘘慢慢移动角色，魔性大吼使角色跳起来，带上耳机有不一样的体验哦。";
                disable_tips = "如果无法移动或跳跃，请尝试使用耳机哦。";
                // A Resources path with no extension, loaded as a Sprite by water_mask.
                water_mask_path = "Images/shuiyin_jianti";
                Jump_threshold_range = 50;
                Jump_threshold_init = 90;

                break;
            case "ChineseTraditional":

                title = "八分音符 - 吼吼膠囊";
                tips = "小聲噓噓慢慢移動角色，魔性大吼使角色跳起來，帶上耳機有不一樣的體驗哦。";
                disable_tips = "如果無法移動或跳躍，請嘗試使用耳機哦。";
                water_mask_path = "Images/shuiyin_fanti";
                Jump_threshold_range = 50;
                Jump_threshold_init = 90;

                break;
            case "Korean":

                // Korean, Vietnamese and Thai keep the English title but get localized tips.
                title = "Eighth Note - Crazy Capsule";
                tips = "캡슐 8 분 음표의 움직임을 제어하기 위해 당신의 목소리를 사용합니다.";
                disable_tips = "이동하거나 점프 할 수없는 경우, 헤드폰을 사용해보십시오.";
                water_mask_path = "Images/shuiyin_ko";
                Jump_threshold_range = 50;
                Jump_threshold_init = 90;
                break;
            case "Vietnamese":

                title = "Eighth Note - Crazy Capsule";
                tips = "Sử dụng giọng nói của bạn để kiểm soát sự chuyển động của các lưu ý thứ tám viên nang.";
                disable_tips = "Nếu bạn không thể di chuyển hoặc nhảy, cố gắng sử dụng tai nghe oh.";
                water_mask_path = "Images/shuiyin_vn";
                Jump_threshold_range = 50;
                // Jump_threshold_range is 50 in every branch, while Jump_threshold_init is 80 for
                // Vietnamese and Thai and 90 for every other language.
                Jump_threshold_init = 80;

                break;
            case "Thai":

                title = "Eighth Note - Crazy Capsule";
                tips = "ใช้เสียงในการควบคุมการเคลื่อนไหวของแคปซูลทราบแปด";
                disable_tips = "ถ้าคุณไม่สามารถย้ายหรือกระโดดลองใช้หูฟังโอ้";
                water_mask_path = "Images/shuiyin_th";
                Jump_threshold_range = 50;
                Jump_threshold_init = 80;

                break;

            default:

                title = "Eighth Note - Crazy Capsule";
                tips = "Keep walking with small voice. Jump with loud voice. ";
                disable_tips = "If you couldn't jump, please try to use headphones.";
                water_mask_path = "Images/shuiyin_eng";
                Jump_threshold_range = 50;
                Jump_threshold_init = 90;

                break; 
        }
    }
}
