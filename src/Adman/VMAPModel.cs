/*
 * Declares the callback delegates, state and tag enums, and the source interface for ads. An
 * IAdmanSource is asked to Request an ad and then reports back through OnSuccess with AdmanData or
 * through OnFail with a message string.
 */
using UnityEngine;


namespace Adman
{		
	public delegate void StateChangedDelegate( AdmanState state);
	
	//	objects download
	public delegate void OnSuccessDelegate(AdmanData data);
	public delegate void OnErrorDelegate(string msg);
	
	//	banner impression
	public delegate void BannerEmptyDelegate();
	public delegate void BannerStringDelegate(string val);
	
	/// <summary>
	/// Numbers are explicit and grouped by stage, from Initial at 0 to Error at 17, so stored or
	/// compared values depend on them.
	/// </summary>
	public enum AdmanState
	{		
		//	sdk state
		Initial	= 0,
		
		//	adman states
		FetchingInfo	= 1,
		FirstQuartile	= 2,
		Midpoint		= 3,
		SecondQuartile	= 4,
		ThirdQuartile	= 5,
		
		//	player states
		ReadyForPlayback	= 6,
		MissingAd			= 7,
		PlaybackAction		= 8,
		Playing				= 9,
		Rewind				= 10,
		Paused				= 11,
		Impression 			= 12,
		PlaybackStarted		= 13,
		PlaybackResumed		= 14,
		PlaybackStopped		= 15,
		PlaybackCompleted	= 16,
		
		Error				= 17
	}
	
	public delegate void ChangeProgressDelegate( float position, float length );

	public enum TagName
	{
		CompanionAds,
		Duration,
		Impression,
		Creative,
		TrackingEvents,
		StaticResource,
		MediaFiles,
		Extensions,
	}

	

	public interface IAdmanSource
	{	
		void Request( AdmanId id, UserId userId, string preview );
	
		event OnErrorDelegate OnFail;
		event OnSuccessDelegate OnSuccess;	
	}
	
} // namespace adman
