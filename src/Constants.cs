/*
 * Loads shared sprites and fonts from a Resources folder into static fields, once, when the class
 * is first used, and holds two count limits; Resources.Load yields null for any path that doesn't
 * match an asset.
 */
using UnityEngine;
using Holoville.HOTween;

public class Constants : MonoBehaviour {
    //images
    public static Sprite sprEgg = Resources.Load<Sprite>("egg2");
    public static Sprite sprBtnRetry = Resources.Load<Sprite>("retry2");
    public static Sprite sprEggTime = Resources.Load<Sprite>("time2");
    public static Sprite sprBtnPlay = Resources.Load<Sprite>("play");
    public static Sprite sprBonusTime = Resources.Load<Sprite>("plustime");
    public static Sprite sprLeaderboard= Resources.Load<Sprite>("leaderboard");
    public static Sprite sprShare= Resources.Load<Sprite>("share");
    public static Sprite sprSettings= Resources.Load<Sprite>("settings");
    public static Sprite logoTitle = Resources.Load<Sprite>("titlelogo");
    public static Sprite sprSoundOn= Resources.Load<Sprite>("soundon");
    public static Sprite sprSoundOff= Resources.Load<Sprite>("soundoff");
    public static Sprite sprRemoveAd= Resources.Load<Sprite>("removead");
    public static Sprite sprRestorePurchase= Resources.Load<Sprite>("restorepurchase");
    public static Sprite sprMoreGames= Resources.Load<Sprite>("mroegames");
    public static Sprite sprBack = Resources.Load<Sprite>("back");
    //font
    public static Font fontname = Resources.Load<Font>("segoeuil");
    /// <summary>
    /// The path must match the asset name exactly, spaces included.
    /// </summary>
    public static Font boldfontname = Resources.Load<Font>("Tw Cen MT");

    /// <summary>
    /// These are plain static fields, not const, so other code can change them at runtime.
    /// </summary>
    public static int maxEggCount = 7;
    public static int maxTimeEggCount = 4;
}
