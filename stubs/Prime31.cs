// Stand-in for the Prime31 Play Games plug-in (namespace Prime31), which is not on these machines:
// only the members this project calls. The player signs in at once, the best score of each
// leaderboard is kept, and the achievements are the ones a caller has put in achievementIds and
// achievementStates (0 unlocked, 1 revealed, 2 hidden), empty until then.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Prime31 {

	public enum GPGToastPlacement { Bottom }

	public class GPGAchievementMetadata {
		public string achievementId;
		public int state;
	}

	public static class GPGManager {
		public static event Action<string> authenticationSucceededEvent;
		public static event Action<string> authenticationFailedEvent;

		internal static void Authenticated(bool success, string message) {
			var handler = success ? authenticationSucceededEvent : authenticationFailedEvent;
			if (handler != null) {
				handler(message);
			}
		}

		internal static void Reset() {
			authenticationSucceededEvent = null;
			authenticationFailedEvent = null;
		}
	}

	public static class PlayGameServices {
		public static string[] achievementIds = new string[0];
		public static int[] achievementStates = new int[0];
		public static Dictionary<string, long> scores = new Dictionary<string, long>();
		private static bool signedIn;

		public static void Reset() {
			GPGManager.Reset();
			achievementIds = new string[0];
			achievementStates = new int[0];
			scores.Clear();
			signedIn = false;
		}

		public static void init(string clientId, bool requestAppStateScope, bool fetchMetadataAfterAuthentication, bool pauseUnityWhileShowingFullScreenViews) {
		}

		public static void setToastSettings(GPGToastPlacement placement) {
		}

		public static void authenticate() {
			signedIn = true;
			GPGManager.Authenticated(true, "signed in");
		}

		public static bool isSignedIn() {
			return signedIn;
		}

		public static void showLeaderboards() {
			Engine.Log("Play Games leaderboards: " + string.Join(", ", scores.Select(s => s.Key + " " + s.Value)));
		}

		public static void showAchievements() {
			Engine.Log("Play Games achievements: " + string.Join(", ", achievementIds.Select((id, i) => id + " " + achievementStates[i])));
		}

		public static void submitScore(string leaderboardId, long score, string tag) {
			long best;
			if (!scores.TryGetValue(leaderboardId, out best) || score > best) {
				scores[leaderboardId] = score;
			}
		}

		public static List<GPGAchievementMetadata> getAllAchievementMetadata() {
			return achievementIds.Select((id, i) => new GPGAchievementMetadata { achievementId = id, state = achievementStates[i] }).ToList();
		}

		public static void unlockAchievement(string achievementId, bool showsCompletionNotification) {
			var i = Array.IndexOf(achievementIds, achievementId);
			if (i != -1) {
				achievementStates[i] = 0;
				Engine.Log("Play Games achievement unlocked: " + achievementId);
			}
		}
	}
}
