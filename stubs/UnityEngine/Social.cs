// Stand-in for the platform's social service (Unity's Social API and UnityEngine.SocialPlatforms): a local user, with scores, player names and saved games kept in files under Application.persistentDataPath.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    /// <summary>
    /// Fewer members than Unity's IUserProfile, which also has isFriend and state.
    /// </summary>
    public interface IUserProfile
    {
        string userName { get; }
        string id { get; }
        Texture2D image { get; }
    }

    /// <summary>
    /// Fewer members than Unity's ILocalUser, which also has friends, underage, LoadFriends and an
    /// Authenticate overload whose callback also takes a string.
    /// </summary>
    public interface ILocalUser : IUserProfile
    {
        void Authenticate(Action<bool> callback);
        bool authenticated { get; }
    }

    /// <summary>
    /// Unity's IScore also has leaderboardID, date, formattedValue and ReportScore. This one has
    /// only value, userID and rank.
    /// </summary>
    public interface IScore
    {
        long value { get; set; }
        string userID { get; }
        int rank { get; }
    }

    /// <summary>
    /// Unity's ILeaderboard also has title, userScope, timeScope and SetUserFilter. In this stub a
    /// board is chosen by id and range alone.
    /// </summary>
    public interface ILeaderboard
    {
        void LoadScores(Action<bool> callback);
        bool loading { get; }
        string id { get; set; }
        Range range { get; set; }
        IScore localUserScore { get; }
        uint maxRange { get; }
        IScore[] scores { get; }
    }

    public struct Range
    {
        public int from;
        public int count;

        public Range(int fromValue, int valueCount)
        {
            from = fromValue;
            count = valueCount;
        }
    }
}

namespace UnityEngine
{
    public static class Social
    {
        internal const string LocalUserId = "local-user";

        static readonly LocalUser s_user = new LocalUser();

        // Engine.Reset (tests) signs the local user out.
        static Social() { FrameHook.AddReset(s_user.SignOut); }

        public static ILocalUser localUser { get { return s_user; } }

        static bool s_signInFails;

        // Stand-in hook, set by a test or by the host's --offline start: true signs the player out
        // and makes sign-in fail (as on a device without a network), so the remote jobs fail.
        public static void StandInSignInFails(bool fails)
        {
            s_signInFails = fails;
            if (fails) s_user.SignOut();
        }

        // Keeps the best score of the local user on that board.
        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            bool ok = s_user.authenticated && !string.IsNullOrEmpty(board);
            if (ok)
            {
                var all = ReadScores();
                Dictionary<string, long> entries;
                if (!all.TryGetValue(board, out entries)) all[board] = entries = new Dictionary<string, long>();
                long best;
                if (!entries.TryGetValue(LocalUserId, out best) || score > best) entries[LocalUserId] = score;
                ok = WriteScores(all);
            }
            if (callback != null) callback(ok);
        }

        public static ILeaderboard CreateLeaderboard() { return new Leaderboard(); }

        // The profiles of the listed ids that have a name in social-users.json ({"player id": "name"}),
        // and the local user's.
        public static void LoadUsers(string[] userIds, Action<IUserProfile[]> callback)
        {
            Dictionary<string, string> names = ReadFile<Dictionary<string, string>>("social-users.json");
            List<IUserProfile> users = new List<IUserProfile>();
            foreach (string id in userIds.Distinct())
            {
                string name;
                if (id == LocalUserId) users.Add(s_user);
                else if (names.TryGetValue(id, out name)) users.Add(new UserProfile(id, name));
            }
            if (callback != null) callback(users.ToArray());
        }

        // ---- saved games (the platform's cloud save) ----

        public static void SaveGameData(string name, string data, Action<bool> callback)
        {
            string file = CloudFile(name);
            bool ok = file != null;
            if (ok)
            {
                try
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(file));
                    File.WriteAllText(file, data ?? "");
                }
                catch (Exception) { ok = false; }
            }
            if (callback != null) callback(ok);
        }

        // A saved game that was never written loads as empty data, as the platform opens a new one.
        public static void LoadGameData(string name, Action<bool, string> callback)
        {
            string file = CloudFile(name);
            bool ok = file != null;
            string data = "";
            if (ok && File.Exists(file))
            {
                try { data = File.ReadAllText(file); } catch (Exception) { ok = false; }
            }
            if (callback != null) callback(ok, data);
        }

        public static void DeleteGameData(string name, Action<bool> callback)
        {
            string file = CloudFile(name);
            bool ok = file != null && File.Exists(file);
            if (ok)
            {
                try { File.Delete(file); } catch (Exception) { ok = false; }
            }
            if (callback != null) callback(ok);
        }

        // ---- files ----

        static string CloudFile(string name)
        {
            if (!s_user.authenticated || string.IsNullOrEmpty(name) || name == "." || name == "..") return null;
            char[] bad = Path.GetInvalidFileNameChars();
            char[] safe = name.Select(c => bad.Contains(c) || c == '/' || c == '\\' ? '_' : c).ToArray();
            return Path.Combine(Application.persistentDataPath, "cloud", new string(safe));
        }

        static string ScoresFile() { return Path.Combine(Application.persistentDataPath, "social-scores.json"); }

        static Dictionary<string, Dictionary<string, long>> ReadScores()
        {
            return ReadFile<Dictionary<string, Dictionary<string, long>>>("social-scores.json");
        }

        // The JSON file under the data path, or an empty T when there is none or it cannot be read.
        static T ReadFile<T>(string name) where T : new()
        {
            try
            {
                string file = Path.Combine(Application.persistentDataPath, name);
                if (File.Exists(file))
                {
                    T read = JsonSerializer.Deserialize<T>(File.ReadAllText(file));
                    if (read != null) return read;
                }
            }
            catch (Exception) { }
            return new T();
        }

        static bool WriteScores(Dictionary<string, Dictionary<string, long>> all)
        {
            try
            {
                string file = ScoresFile();
                Directory.CreateDirectory(Path.GetDirectoryName(file));
                File.WriteAllText(file, JsonSerializer.Serialize(all, new JsonSerializerOptions { WriteIndented = true }));
                return true;
            }
            catch (Exception) { return false; }
        }

        // The board's scores, best first, ranked from 1.
        internal static List<Score> Ranked(string board)
        {
            List<Score> list = new List<Score>();
            Dictionary<string, long> entries;
            if (string.IsNullOrEmpty(board) || !ReadScores().TryGetValue(board, out entries)) return list;
            int rank = 0;
            foreach (var kv in entries.OrderByDescending(e => e.Value).ThenBy(e => e.Key, StringComparer.Ordinal))
                list.Add(new Score(kv.Key, kv.Value, ++rank));
            return list;
        }

        class UserProfile : IUserProfile
        {
            Texture2D m_image;

            public UserProfile(string id, string userName)
            {
                this.id = id;
                this.userName = userName;
            }

            public string userName { get; private set; }
            public string id { get; private set; }

            // The avatar is art: a blank placeholder.
            public Texture2D image
            {
                get
                {
                    if (m_image == null) m_image = new Texture2D();
                    return m_image;
                }
            }
        }

        sealed class LocalUser : UserProfile, ILocalUser
        {
            public LocalUser() : base(LocalUserId, "Player") { }

            public bool authenticated { get; private set; }

            internal void SignOut() { authenticated = false; }

            public void Authenticate(Action<bool> callback)
            {
                authenticated = !s_signInFails;
                if (callback != null) callback(authenticated);
            }
        }

        internal sealed class Score : IScore
        {
            public Score(string user, long value, int rank)
            {
                userID = user;
                this.value = value;
                this.rank = rank;
            }

            public long value { get; set; }
            public string userID { get; private set; }
            public int rank { get; private set; }
        }

        sealed class Leaderboard : ILeaderboard
        {
            public bool loading { get; private set; }
            public string id { get; set; }
            public SocialPlatforms.Range range { get; set; } = new SocialPlatforms.Range(1, 10);
            public IScore localUserScore { get; private set; }
            public uint maxRange { get; private set; }
            public IScore[] scores { get; private set; } = new IScore[0];

            // Fills scores with the asked range (ranks from range.from, range.count of them).
            public void LoadScores(Action<bool> callback)
            {
                bool ok = s_user.authenticated && !string.IsNullOrEmpty(id);
                if (ok)
                {
                    loading = true;
                    List<Score> all = Ranked(id);
                    int from = Math.Max(1, range.from);
                    int count = Math.Max(0, range.count);
                    scores = all.Skip(from - 1).Take(count).Cast<IScore>().ToArray();
                    localUserScore = all.FirstOrDefault(s => s.userID == LocalUserId);
                    maxRange = (uint)all.Count;
                    loading = false;
                }
                if (callback != null) callback(ok);
            }
        }
    }
}
