// Stand-in for the Facebook SDK for Unity (Facebook.Unity): the result types the game names and
// the one feed-share call SocialPlatform makes. A share is logged and succeeds (Error null) when
// the host's network is reachable, and fails with an error text when it is not. Callbacks are
// synchronous. FacebookDelegate<T> and the other types src/Facebook/Unity/FacebookTypes.cs
// declares are not repeated here.
using System;
using System.Collections.Generic;

namespace Facebook.Unity
{
	public interface IResult
	{
		string Error { get; }
		IDictionary<string, object> ResultDictionary { get; }
		string RawResult { get; }
		bool Cancelled { get; }
	}

	public interface IShareResult : IResult
	{
		string PostId { get; }
	}

	public class AccessToken { }

	public static class FB
	{
		class ShareResult : IShareResult
		{
			public string Error { get; set; }
			public IDictionary<string, object> ResultDictionary { get; set; }
			public string RawResult { get; set; }
			public bool Cancelled { get { return false; } }
			public string PostId { get; set; }
		}

		static int postCount;

		/// <summary>Posts a feed story on the player's wall (toId empty) and answers at once.</summary>
		public static void FeedShare(string toId, Uri link, string linkName, string linkCaption, string linkDescription,
			Uri picture, string mediaSource, Action<IShareResult> callback)
		{
			ShareResult result = new ShareResult();
			if (UnityEngine.Application.internetReachability == UnityEngine.NetworkReachability.NotReachable)
			{
				result.Error = "Network not reachable";
				result.RawResult = "{\"error\":\"" + result.Error + "\"}";
				result.ResultDictionary = new Dictionary<string, object> { { "error", result.Error } };
				UnityEngine.Debug.Log("Facebook: share failed: " + result.Error);
			}
			else
			{
				postCount++;
				result.PostId = "post_" + postCount;
				result.RawResult = "{\"id\":\"" + result.PostId + "\"}";
				result.ResultDictionary = new Dictionary<string, object> { { "id", result.PostId } };
				UnityEngine.Debug.Log("Facebook: shared '" + linkName + "' (" + linkCaption + ") \"" + linkDescription
					+ "\" link " + link + " picture " + picture + " as " + result.PostId);
			}
			if (callback != null) callback(result);
		}
	}
}
