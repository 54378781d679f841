/*
 * A component whose Awake runs when it loads and does nothing.
 */
using UnityEngine.SocialPlatforms;
using UnityEngine;

public class GameCenterInit : MonoBehaviour {    

	void Awake ()
	{       
	}
	  
      
}
