// Stand-in for the Google Play Games sign-in plug-in, which can't be had here: signing in always succeeds as a
// local user, and the leaderboard is only printed.
using System;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform
    {
        private readonly PlayGamesLocalUser user = new PlayGamesLocalUser();

        public ILocalUser localUser { get { return user; } }

        /// <summary>Makes a new platform Social.Active.</summary>
        public static PlayGamesPlatform Activate() {
            PlayGamesPlatform platform = new PlayGamesPlatform();
            Social.Active = platform;
            return platform;
        }

        public void SignOut() { user.authenticated = false; }

        public void ShowLeaderboardUI() { Console.WriteLine("leaderboard shown"); }
    }

    public class PlayGamesLocalUser : ILocalUser
    {
        public bool authenticated { get; set; }
        public string userName { get { return "Player"; } }

        public void Authenticate(Action<bool> callback) {
            authenticated = true;
            callback(true);
        }
    }
}
