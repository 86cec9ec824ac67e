/*
 * Keeps one GameManager alive across scenes and stores level progress, a lives counter that
 * refills over time, and a one-hour timer in PlayerPrefs. It also loads level and world-border
 * assets from Resources. Awake keeps the first instance, starts Firebase and Facebook, and
 * schedules RebuildLives once a second. ReduceLives and RebuildLives share the "lives_reducestamp"
 * timestamp, which marks when the current refill interval began. Level progress is stored under
 * each level's LevelKey, and whether a level is locked depends on its predecessor in the sorted
 * Levels array.
 */
using System;
using Facebook.Unity;
using Firebase;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour {
    #region Static Variables

    /// <summary>
    /// Set by the first Awake only. Later instances neither replace it nor schedule RebuildLives.
    /// </summary>
    private static GameManager singleton;
    public static Level CurrentStartedLevel;

    private static Level[] resourceLevelCache;
    private static WorldBorder[] resourceWorldBorderCache;

    #endregion

    #region Struct

    public struct LevelProcess {
        public bool Won;
        public bool Locked;
        public int UsedLines;
        public Level level;

        /// <summary>
        /// Example: MaximalCustomLines 3 and UsedLines 2 give 3 - 2 + 1 = 2. UsedLines 0 gives 4,
        /// clamped to 3. With no level the rating is 2.
        /// </summary>
        public int Rating {
            get {
                if (level == null)
                    return 2;
                return Mathf.Clamp(level.MaximalCustomLines - UsedLines + 1, 1, 3);
            }
        }
    }

    #endregion

    #region Public Properties

    public static string NextLiveGenerationTime {
        get {
            try {
                var startDate = DateTime.Parse(PlayerPrefs.GetString("lives_reducestamp"));
                var diff = DateTime.Now - startDate;
                // Time left in the current refill interval, shown as unpadded minutes and padded
                // seconds; the hour part is dropped. With no stored stamp, GetString returns an
                // empty string, Parse throws, and the result is empty.
                diff = new TimeSpan(0, Constants.SmaragdRegenerationMins, 0) - diff;
                return diff.Minutes + ":" + diff.Seconds.ToString("00");
            }
            catch {
                return "";
            }
        }
    }

    public static Level[] Levels {
        get {
            // Outside play mode the cache is ignored, so assets are reloaded and renumbered on
            // every access.
            if (resourceLevelCache != null && Application.isPlaying) return resourceLevelCache;
            var levels = Resources.LoadAll<Level>("Stages");
            // The sort is not stable, so levels with equal SortOrder have no fixed relative
            // order. Number is then reassigned from 1 in sorted order.
            Array.Sort(levels, (a, b) => a.SortOrder.CompareTo(b.SortOrder));
            for (var i = 0; i < levels.Length; i++) levels[i].Number = i + 1;
            resourceLevelCache = levels;
            return levels;
        }
    }

    /// <summary>
    /// RuntimeLocked is reset to false on every access, whether the array is new or cached.
    /// </summary>
    public static WorldBorder[] WorldBorders {
        get {
            if (resourceWorldBorderCache == null) {
                var borders = Resources.LoadAll<WorldBorder>("WorldBorders");
                foreach (var border in borders) border.RuntimeLocked = false;
                resourceWorldBorderCache = borders;
                return borders;
            }

            foreach (var border in resourceWorldBorderCache) border.RuntimeLocked = false;

            return resourceWorldBorderCache;
        }
    }

    #endregion

    #region Unity Events

    private void Awake() {
        if (singleton == null) {
            singleton = this;
            DontDestroyOnLoad(gameObject);
            Application.targetFrameRate = 250;

            InitFirebase();
            InitFB();
        }

        // Runs immediately and then every second, only on the kept instance.
        if (singleton == this) InvokeRepeating("RebuildLives", 0, 1);

        // Clamps a negative stored count to zero. This check runs for every instance, not just the
        // singleton.
        if (GetLives() < 0) SetLives(0);
    }

    /// <summary>
    /// On first use, ActivateApp runs in the Init callback once the SDK is ready.
    /// OnApplicationPause calls this again each time the app resumes.
    /// </summary>
    private void InitFB() {
        if (!FB.IsInitialized)
            FB.Init(() => {
                        FB.ActivateApp();
                    });
        else
            FB.ActivateApp();
    }

    private void OnApplicationPause(bool pause) {
        if(!pause)
            InitFB();
    }

    private void InitFirebase() {
        FirebaseApp.CheckAndFixDependenciesAsync().ContinueWith(
            task => {
                // The continuation only logs when dependencies are unavailable; startup does not
                // wait for it.
                var dependencyStatus = task.Result;
                if (dependencyStatus != DependencyStatus.Available) {
                    Debug.LogError(string.Format(
                                                 "Could not resolve all Firebase dependencies: {0}",
                                                 dependencyStatus));
                }
            });
    }

    #endregion

    #region Public Methods

    #region Progress

    /// <summary>
    ///     Startet ein Level
    /// </summary>
    public static void StartLevel(Level level) {
        CurrentStartedLevel = level;
        SceneManager.LoadScene(1);
    }

    /// <summary>
    /// Nothing is written for a null level or an empty key. The won flag is stored as 1 or 0 next
    /// to the line count.
    /// </summary>
    public static void SaveLevelProcess(LevelProcess process) {
        if (process.level == null)
            return;

        if (process.level.LevelKey.Length == 0) {
            Debug.LogError("Level " + process.level.Number + " besitzt keinen Levelkey!");
            return;
        }

        PlayerPrefs.SetInt("Level_" + process.level.LevelKey + "_won", process.Won ? 1 : 0);
        PlayerPrefs.SetInt("Level_" + process.level.LevelKey + "_lines", process.UsedLines);

        PlayerPrefs.Save();
    }

    public static string GetOHFSRemainTimeString() {
        // Returns empty when no timer was set or its hour has run out.
        if (!PlayerPrefs.HasKey("OHFS_date") || !(GetOHFSRemainTime() > 0)) return "";
        var startDate = PlayerPrefs.GetString("OHFS_date");
        try {
            var date = DateTime.Parse(startDate);
            var diff = DateTime.Now - date;
            // One hour minus the time elapsed since SetOHFS, formatted as mm:ss.
            diff = new TimeSpan(1, 0, 0) - diff;
            return diff.Minutes.ToString("00") + ":" + diff.Seconds.ToString("00");
        }
        catch { }

        return "";
    }

    /// <summary>
    /// Returns the remaining seconds, or 0 when the stamp is missing, unparsable or expired.
    /// </summary>
    public static double GetOHFSRemainTime() {
        if (PlayerPrefs.HasKey("OHFS_date")) {
            var startDate = PlayerPrefs.GetString("OHFS_date");
            try {
                var date = DateTime.Parse(startDate);
                var diff = DateTime.Now - date;
                diff = new TimeSpan(1, 0, 0) - diff;
                var secs = diff.TotalSeconds;
                if (secs > 0) return secs;
            }
            catch { }
        }

        return 0;
    }
    public static void SetOHFS() {
        var date = DateTime.Now;
        // Written with the current culture's DateTime.ToString and read back with DateTime.Parse,
        // so both must use the same culture.
        PlayerPrefs.SetString("OHFS_date", date.ToString());
    }

    public static LevelProcess GetLevelprocess(Level level) {
        if (level == null)
            return new LevelProcess();

        // A level with no predecessor, including one not found in Levels, counts as first.
        var first = GetPrevLevel(level) == null;

        var process = new LevelProcess() {
            Won = PlayerPrefs.HasKey("Level_" + level.LevelKey + "_won") && PlayerPrefs.GetInt("Level_" + level.LevelKey +
                                                                                               "_won") == 1
        };

        // A level is unlocked if it has been won, its predecessor has been won, or it is first.
        process.Locked = !((process.Won || HasPrevWon(GetPrevLevel(level))) | first);

        process.level = level;
        process.UsedLines = PlayerPrefs.HasKey("Level_" + level.LevelKey + "_lines")
            ? PlayerPrefs.GetInt("Level_" + level.LevelKey + "_lines")
            : 0;

        return process;
    }

    /// <summary>
    /// A null predecessor counts as won.
    /// </summary>
    private static bool HasPrevWon(Level level) {
        if (level == null)
            return true;

        return PlayerPrefs.HasKey("Level_" + level.LevelKey + "_won") && PlayerPrefs.GetInt("Level_" + level.LevelKey +
                                                                                            "_won") == 1;
    }

    public static Level GetPrevLevel(Level level) {
        // IndexOf returns -1 when the level is not in the array, and that case returns null just
        // like the first level.
        var id = Array.IndexOf(Levels, level);
        if (id <= 0)
            return null;
        return Levels[id - 1];
    }

    /// <summary>
    /// A player with no stored count starts with StartSmaragd.
    /// </summary>
    public static int GetLives() {
        if (!PlayerPrefs.HasKey("lives"))
            return Constants.StartSmaragd;

        return PlayerPrefs.GetInt("lives");
    }

    private static void SetLives(int lives) {
        PlayerPrefs.SetInt("lives", lives);
    }

    /// <summary>
    /// There is no upper cap here, so purchases or rewards can exceed the count RebuildLives
    /// refills to.
    /// </summary>
    public static void AddLives(int amount) {
        if (PlayerPrefs.HasKey("lives")) {
            var lives = GetLives();
            PlayerPrefs.SetInt("lives", lives + amount);
        }
        else {
            PlayerPrefs.SetInt("lives", Constants.StartSmaragd + amount);
        }
    }

    /// <summary>
    /// Returns the count before the decrement. With no stored count it writes StartSmaragd - 1 and
    /// returns StartSmaragd.
    /// </summary>
    public static int ReduceLives() {
        // At zero lives nothing is written and 0 is returned.
        if (PlayerPrefs.HasKey("lives")) {
            var lives = PlayerPrefs.GetInt("lives");
            if (lives > 0) {
                PlayerPrefs.SetInt("lives", lives - 1);
                try {
                    var oldDate = DateTime.Parse(PlayerPrefs.GetString("lives_reducestamp"));
                    var date = DateTime.Now;
                    var diff = date - oldDate;
                    var mins = (int) diff.TotalMinutes;
                    var rest = mins % Constants.SmaragdRegenerationMins;
                    // Example with a 30-minute interval and 75 minutes since the stamp: rest is
                    // 15, so the stamp moves to now minus 15. If less than one interval has
                    // passed, the stamp is left unchanged. A missing stamp parses as empty, throws
                    // FormatException, and resets the stamp to now.
                    if (mins >= Constants.SmaragdRegenerationMins) {
                        var newDate = date.AddMinutes(-rest);
                        PlayerPrefs.SetString("lives_reducestamp", newDate.ToString());
                    }
                }
                catch (FormatException) {
                    PlayerPrefs.SetString("lives_reducestamp", DateTime.Now.ToString());
                }
            }

            return lives;
        }

        PlayerPrefs.SetInt("lives", Constants.StartSmaragd - 1);
        PlayerPrefs.SetString("lives_reducestamp", DateTime.Now.ToString());
        return Constants.StartSmaragd;
    }

    /// <summary>
    /// Refills only while the count is below 5, a cap that is fixed here and separate from
    /// StartSmaragd.
    /// </summary>
    private void RebuildLives() {
        if (PlayerPrefs.HasKey("lives_reducestamp")) {
            if (GetLives() < 5) {
                // An unparsable stamp starts the regeneration clock now, as in ReduceLives.
                if (!DateTime.TryParse(PlayerPrefs.GetString("lives_reducestamp"), out var oldDate)) {
                    PlayerPrefs.SetString("lives_reducestamp", DateTime.Now.ToString());
                    return;
                }
                var date = DateTime.Now;
                var diff = date - oldDate;
                var mins = (int) diff.TotalMinutes;
                var rest = mins % Constants.SmaragdRegenerationMins;
                if (mins >= Constants.SmaragdRegenerationMins) {
                    // Moving the stamp to now minus the remainder carries partial progress into
                    // the next interval, so no minutes are lost.
                    var newDate = date.AddMinutes(-rest);
                    PlayerPrefs.SetString("lives_reducestamp", newDate.ToString());
                }

                // Adds one life per full interval elapsed. Example with a 30-minute interval and
                // mins of 75: current takes the values 45 and 15, giving two increments, and it
                // stops early once the count reaches 5.
                for (var current = mins - Constants.SmaragdRegenerationMins; current >= 0; current -=
                         Constants.SmaragdRegenerationMins)
                    if (GetLives() < 5)
                        SetLives(GetLives() + 1);
            }
        }
    }

    /// <summary>
    /// Only the won flag and line count are saved, so this clears both; Locked is recomputed on the
    /// next read.
    /// </summary>
    public static void DeleteLevelProcess(Level level) {
        var process = GetLevelprocess(level);
        process.Won = false;
        process.UsedLines = 0;
        SaveLevelProcess(process);
    }

    public static LevelProcess SetLevelWon(Level level, int lines, bool forcedsave = false) {
        var process = GetLevelprocess(level);

        // Keeps the lowest line count, since 0 means no count is recorded yet. forcedsave
        // overwrites the count even if it is higher.
        if (lines < process.UsedLines || process.UsedLines == 0 || forcedsave)
            process.UsedLines = lines;

        process.Won = true;

        process.level = level;

        SaveLevelProcess(process);

        return process;
    }

    #endregion

    #endregion
}
