// Stand-in for the Google Play Games plug-in, which can't be had here: sign-in and leaderboards, kept
// in memory. A sign-in takes half a second (30 frames) and succeeds unless the environment variable
// PLAYGAMES_SIGNIN is "fail".
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GooglePlayGames {
	public class PlayGamesPlatform : ISocialPlatform {
		private readonly Dictionary<string, long> best = new Dictionary<string, long>();
		public ILocalUser localUser { get; } = new BasicApi.LocalUser();

		// Makes Play Games the Social platform; a second call keeps the one signed in
		public static void Activate() {
			if (!(Social.Active is PlayGamesPlatform))
				Social.Active = new PlayGamesPlatform();
		}

		// Keeps each leaderboard's best score
		public void ReportScore(long score, string board, Action<bool> callback) {
			bool ok = localUser.authenticated;
			if (ok && (!best.ContainsKey(board) || score > best[board]))
				best[board] = score;
			callback(ok);
		}

		public void ShowAchievementsUI() { Console.WriteLine("Play Games: achievements"); }

		public void ShowLeaderboardUI(string board) {
			Console.WriteLine("Play Games: leaderboard " + board + ", best " + (best.TryGetValue(board, out long s) ? s.ToString() : "none"));
		}
	}
}

namespace GooglePlayGames.BasicApi {
	public class LocalUser : ILocalUser {
		public bool authenticated { get; private set; }

		public void Authenticate(Action<bool> callback) {
			Engine.Later(30, () => {
				authenticated = Environment.GetEnvironmentVariable("PLAYGAMES_SIGNIN") != "fail";
				callback(authenticated);
			});
		}
	}
}
