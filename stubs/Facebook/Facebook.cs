// Stand-in for the Facebook SDK for Unity (Facebook.Unity): the result types the game names and
// the one feed-share call SocialPlatform makes. A share is logged and succeeds (Error null) when
// the host's network is reachable, and fails with an error text when it is not. Callbacks are
// synchronous. FacebookDelegate<T> and the other types src/Facebook/Unity/FacebookTypes.cs
// declares are not repeated here.
using System;

namespace Facebook.Unity
{
	public interface IResult
	{
		string Error { get; }
	}

	public interface IShareResult : IResult { }

	public class AccessToken { }

	public static class FB
	{
		class ShareResult : IShareResult
		{
			public string Error { get; set; }
		}

		/// <summary>Posts a feed story on the player's wall (toId empty) and answers at once.</summary>
		public static void FeedShare(string toId, Uri link, string linkName, string linkCaption, string linkDescription,
			Uri picture, string mediaSource, Action<IShareResult> callback)
		{
			ShareResult result = new ShareResult();
			if (UnityEngine.Application.internetReachability == UnityEngine.NetworkReachability.NotReachable)
			{
				result.Error = "Network not reachable";
				UnityEngine.Debug.Log("Facebook: share failed: " + result.Error);
			}
			else
				UnityEngine.Debug.Log("Facebook: shared '" + linkName + "' (" + linkCaption + ") \"" + linkDescription
					+ "\" link " + link + " picture " + picture);
			if (callback != null) callback(result);
		}
	}
}
