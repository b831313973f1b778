// Stand-in for Google Play Games (GooglePlayGames), the sign-in and leaderboard service, which can't
// be had here. A plain replacement: sign-in always succeeds, the best score posted to each
// leaderboard is kept for this run, and showing a leaderboard prints it.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
	public class PlayGamesPlatform : ISocialPlatform, ILocalUser
	{
		readonly Dictionary<string,long> bestScores = new Dictionary<string,long>();

		/// <summary>
		/// Makes a new platform Social.Active.
		/// </summary>
		public static PlayGamesPlatform Activate(){
			PlayGamesPlatform platform = new PlayGamesPlatform();
			Social.Active = platform;
			return platform;
		}

		public ILocalUser localUser { get { return this; } }

		public void Authenticate(Action<bool> callback){
			callback(true);
		}

		public void ReportScore(long score, string board, Action<bool> callback){
			long best;
			if(!bestScores.TryGetValue(board, out best) || score > best){
				bestScores[board] = score;
			}
			callback(true);
		}

		public void ShowLeaderboardUI(string board){
			long best;
			Console.WriteLine("leaderboard " + board + ": " + (bestScores.TryGetValue(board, out best) ? "best " + best : "no score posted"));
		}
	}
}
