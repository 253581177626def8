using UnityEngine;

/// <summary>
/// Keeps the player's name and the endings reached in PlayerPrefs, so both last to the next launch.
/// Endings are kept by their deeplink.
/// </summary>
public class SaveManager {

    private const string PlayerNameKey = "PlayerName";
    private const string EndingKeyPrefix = "Ending:";

    private static SaveManager _instance;

    private SaveManager() { }

    public static SaveManager Instance {
        get {
            if (_instance == null) {
                _instance = new SaveManager();
            }
            return _instance;
        }
    }

    public void SetPlayerName(string name) {
        PlayerPrefs.SetString(PlayerNameKey, name);
    }

    public string GetPlayerName() {
        return PlayerPrefs.GetString(PlayerNameKey, string.Empty);
    }

    public void EndingReached(string endingType) {
        PlayerPrefs.SetString(EndingKeyPrefix + TalkManager.Instance.ComputeDeeplink(endingType), endingType);
    }

    public bool HasReachEnd(string deepLink) {
        return PlayerPrefs.HasKey(EndingKeyPrefix + deepLink);
    }
}
