/*
 * Plain data classes for promoted-game ads, ad display settings and game version settings. The
 * three wrapper classes each pair a status flag with a payload: an array of GameAd, a single
 * GameAd, or an AdmobConfig. Of these classes, only AdmobConfig is marked serializable.
 */
using UnityEngine;

public class GameAdData
{
    public bool status;
    public GameAd[] data;
}

public class GameInfoData
{
    public bool status;
    public GameAd data;
}

public class AdmobConfigData
{
    public bool status;
    public AdmobConfig data;
}

[System.Serializable]
public class AdmobConfig
{
    public bool bannerShow;
    public bool interShow;
    public int showType;
    public int interNumberShow;
    public int interTimeShow;
    public string bannerId;
    public string interId;
}

public class GameConfig
{
    public int version;
    public bool forceUpdate;
    public string message;
    public string url;
}

public class GameAd
{
    public string _id;
    public string gameName;
    public string smallImageUrl;
    public string bigImageUrl;
    public string icon;
    public string url;
    public string gPlus;
    public GameConfig gameConfig;
    public bool adStatus;
    public bool isMoregame;
    public bool status;
    /// <summary>
    /// The texture fields hold images at runtime alongside the URL strings, and nothing in this
    /// file assigns them.
    /// </summary>
    public Texture2D textureAdSmall;
    public Texture2D textureAdFull;
}
