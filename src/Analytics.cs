/*
 * Logs gameplay events to Flurry and sends the same events, plus screen views, as Google Analytics
 * measurement hits over HTTP. The static entry points start coroutines on a single MonoBehaviour
 * from GetInstance, which is created on demand and kept across scene loads. Every event label
 * records the game mode and difficulty, and the device ID identifies the client in both services.
 */
using UnityEngine;
using System.Collections;

public class Analytics : MonoBehaviour {
	[System.NonSerialized]
	static public Analytics s_instance;

	[System.NonSerialized]
	public static string[] s_tracking_ID = new string [] {"UA-XXXXXXXX-1", "AirAttack_HD"};
	[System.NonSerialized]
	public static string[] s_tracking_ID_piracy = new string [] {"UA-XXXXXXXX-2", "AirAttack_HD_piracy"};
	[System.NonSerialized]
	public static string[] s_tracking_ID_lite = new string [] {"UA-XXXXXXXX-3", "AirAttack_HD_Lite"};

	public void Awake(){
		s_instance = this;

		DontDestroyOnLoad(this.gameObject);

		// Uses the device ID as the Flurry user ID, which is the same value sent as the Analytics
		// client id.
		FlurryAndroid.Instance.SetFlurryUserId(PlatformUtils.GetDeviceID());
	}

	public static Analytics GetInstance(){
		// A destroyed Unity object also tests false here, so a new host object is created in that
		// case too.
		if(!s_instance){
			GameObject go = new GameObject("0_Analytics");
			s_instance = (Analytics)go.AddComponent(typeof(Analytics));
		}
		return s_instance;
	}



  public static void  PostMissionEvent(string _event_action, int _event_value, int _mission_ix) {
    // Mission numbers are 1-based in the category, so _mission_ix 0 becomes "Mission_1".
    PostEvent("Mission_" + (_mission_ix + 1), _event_action, _event_value);
  }

  public static void PostMissionEvent(string _event_action, int _event_value){
    PostMissionEvent(_event_action, _event_value, globals.s_mission_ix);
  }

  public static void  PostMissionEventGroupBy(string _event_action, int _event_value, int _group_size, bool _create_zero_group,bool _post_normal_event) {
    if(_post_normal_event)
      PostMissionEvent(_event_action, _event_value);

    // A group size of zero or less sends no grouped event, and this also prevents a division by
    // zero.
    if(_group_size <= 0) return;

    int grup_value = 0;
    if(_event_value > 0 || !_create_zero_group){
      // Rounds up to the next multiple. For value 23 and size 10, (2+1)*10 = 30. For value 30 the
      // result is 40, not 30. When the zero group is not requested, value 0 goes to group 10.
      grup_value = (((_event_value / _group_size) + 1)*_group_size);
    }

    PostMissionEvent(_event_action + "_Group_" + grup_value, _event_value);
  }

  public static void PostEvent(string _event_category, string _event_action, int _event_value){
  	Analytics.GetInstance().StartCoroutine(Analytics.GetInstance().PostEventCR(_event_category, _event_action, _event_value));
  }

	public  IEnumerator PostEventCR(string _event_category, string _event_action, int _event_value){
		// For example, mode 1 with difficulty 4 gives "Survival_" plus s_difficulty_texts[1] plus
		// "_1". Difficulties 0 to 2 get no suffix.
		string game_type_difficulty = "" 
			+ (globals.s_game_mode == 0 ? "Arcade" : "Survival") + "_"
			+ gui_main_menu.s_difficulty_texts[globals.s_difficulty % 3] 
			+ (globals.s_difficulty/3 == 0 
				? string.Empty 
			  : "_" + (globals.s_difficulty/3).ToString()
			  );

		FlurryAndroid.Instance.FlurryLogEvent(_event_category, _event_action, game_type_difficulty, _event_value.ToString());

    // tracking
    string www_request = 
      "http://www.google-analytics.com/collect?payload_data&v=1" 
      + "&tid=" + s_tracking_ID[0] 
      + "&cid=" + PlatformUtils.GetDeviceID() 
      + "&an=" + s_tracking_ID[1]
      + "&t=event" 
      + "&ec=" + _event_category 
      + "&ea=" + _event_action 
      + "&el=" + game_type_difficulty
      + "&ev=" + _event_value
      ;

    // The request starts here, and the coroutine waits for it to finish. The response is never
    // read.
    WWW www_game_stats = new WWW(www_request);

    yield return www_game_stats;
  }

  public static  void PostScreen(string _screen_name){
  	Analytics.GetInstance().StartCoroutine(Analytics.GetInstance().PostScreenCR(_screen_name));
  }

	/// <summary>
	/// Sends an appview hit with the screen name, using the same tracking ID and client ID as the
	/// events.
	/// </summary>
	public  IEnumerator PostScreenCR(string _screen_name){
    // tracking
    string www_request = 
      "http://www.google-analytics.com/collect?payload_data&v=1" 
      + "&tid=" + s_tracking_ID[0] 
      + "&cid=" + PlatformUtils.GetDeviceID() 
      + "&an=" + s_tracking_ID[1]
      + "&av=1_8_1&t=appview" 
      + "&cd=" + _screen_name 
      ;

    WWW www_game_stats = new WWW(www_request);

    yield return www_game_stats;
  }
}
