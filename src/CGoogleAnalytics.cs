/*
 * Holds Google Analytics settings set in the Inspector and creates one GoogleAnalyticsForApps
 * client lazily, either through Connect or on the first read of analytics when autoConnect is on.
 */
using UnityEngine;

public class CGoogleAnalytics : MonoBehaviour {

	public string appname;
	public string appversion = "0.0.1";
	public string profileId;
	
	public bool autoConnect = true;
	
	private GoogleAnalyticsForApps m_ga = null;
	
	public GoogleAnalyticsForApps analytics {
		get {
			if(m_ga == null){
				if(autoConnect){
					this.Connect();
				}
			}
			
			// Returns null if autoConnect is off and Connect was never called.
			return m_ga;
		}
	}
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void Connect(){
		if(m_ga == null){
			m_ga = new GoogleAnalyticsForApps(profileId, appname, appversion, this);
		}
	}
}
