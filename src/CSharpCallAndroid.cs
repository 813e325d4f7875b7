/*
 * Bridges Unity to the Android activity: Start looks up the current activity through the
 * UnityPlayer class and keeps it, and each Show or Is method makes one named Java call on it. The
 * reward-ad callback takes a string id and sends it to game code based on its number. Calls on the
 * activity need Start to have run first.
 */
using UnityEngine;

public class CSharpCallAndroid : MonoBehaviour
{
    public static CSharpCallAndroid Instance;
    private AndroidJavaClass aj;
    /// <summary>
    /// Set in Start and used by every call below, so calling any of these methods before Start runs
    /// hits a null reference.
    /// </summary>
    private AndroidJavaObject ao;
    private void Awake()
    {
        Instance = this;
    }
    private void Start()
    {
        aj = new AndroidJavaClass( "com.unity3d.player.UnityPlayer" );
        ao = aj.GetStatic<AndroidJavaObject>( "currentActivity" );
    }

    public void ShowPrivacy()
    {
        ao.Call( "showPrivacy" );
    }

    /// <summary>
    /// Gets the int the Java method returns.
    /// </summary>
    public int IsSkip()
    {
       return ao.Call<int>( "isSkip" );
    }

    public int IsHideReward()
    {
        return ao.Call<int>( "isHideReward" );
    }

    public void ShowRewardAd( string videoId )
    {
        ao.Call( "showRewardAd" ,videoId);
    }
    public void ShowInterAd()
    {
       ao.Call( "showInterAd" );
    } 
    public void ShowFullAd()
    {
       ao.Call( "showFullAd" );
    }
    public void ShowNextAd()
    {
       ao.Call( "showNextAd" );
    } 
    public void ShowReplayAd()
    {
       ao.Call( "showReplayAd" );
    }

    /// <summary>
    /// A string that does not parse leaves x at 0, which matches no case, so nothing happens. For
    /// example, "3" hides the revive dialog if one exists.
    /// </summary>
    public void ShowRewardAdCallBack( string videoId )
    {
        int x = 0;
        int.TryParse( videoId,out x );
        switch ( x )
        {
                case 1:
                    SpinController.Instance.StartSpin();
                    break;
                case 2:
                    Debug.Log( "商店回调" );
                    // Unlocks whichever player item the manager has marked as current.
                    PlayersManager player = Singleton<PlayersManager>.Instance;
                    player.Unlock( player.currItemPlayerId );
                    break;
                case 3:
                    Debug.Log( "游戏关卡失败时" );
                    if ( Dialog<UIRevive>.Instance != null )
                    {
                        Dialog<UIRevive>.Instance.Hide();
                    }
                    break;
                case 4:
                    Debug.Log( "右上角观看视频增加金币的回调" );
                    Singleton<Inventory>.Instance.Collect( 1000 );
                    break;
        }
    }
    public void ShowNextAdCallBack()
    {
       Dialog<UIWin>.Instance.NextCallBack();
    }
}
