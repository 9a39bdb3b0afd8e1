/*
 * Holds user-facing message texts set on a scene object, reached through a lazily found static
 * instance that other code reads when building notifications.
 */
using UnityEngine;
public class MessageCustom : MonoBehaviour {

    static MessageCustom _instance;
    public static MessageCustom instance
    {
        get
        {
            // While no MessageCustom exists in the scene, the search repeats on every access and
            // the getter returns null.
            if (_instance == null) {
                _instance = FindObjectOfType<MessageCustom> ();
            }
            return _instance;
        }
    }

    void Awake(){
    }

    public string FACEBOOK_SUCCESS_SHARE_MSG;
    public string FACEBOOK_CANCEL_LOGIN_MSG;
    public string FACEBOOK_FAIL_SHARE_MSG;
    public string FACEBOOK_SHARED_TEXT;
    public string FACEBOOK_SHARING;
    public string STORE_CONNECTING;
    public string GOOGLEPLAY_LOGIN_FAIL;
    public string GAMECENTER_LOGIN_FAIL;
    public string INTERNET_CONNECTION_FAIL;
    public string INTERNET_CONNECTION_CHECKING;
    public string TRANSACTION_FAIL;
    public string TRANSACTION_SUCCESS;
    public string TRANSACTION_PROCESSING;
    public string UNITY_ADS_RESULT_FAIL;
    public string UNITY_ADS_RESULT_SKIP;
}
