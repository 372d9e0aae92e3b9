/*
 * Plays the Game scene end to end by driving the engine's player loop: the constructor gives each
 * test an empty saved-values file, registers the scenes and loads Game, and the helpers find
 * objects by name, click buttons, wait simulated time or step frames until a condition holds.
 * ToGate is the central helper. It waits for the next visible gate after the last one judged,
 * clicks the colour or form button until the player does or does not match it, then runs until the
 * score changes or the game ends. It remembers that gate so the next call moves on. Console output
 * is captured so tests can check logged sounds and opened pages.
 */
using System;
using System.IO;
using System.Linq;
using GemMine.EasyEasing;
using UnityEngine;
using Xunit;

// The stand-in's scene is one shared world.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test plays the Game scene that start/ builds, through the player loop, with fresh saved values.</summary>
public class GameTests
{
    /// <summary>
    /// Each test gets its own empty temporary file, so HiScore, GamesPlayed and gems start from
    /// nothing; SavedValuesSurviveARestart reloads this same file to read back what the run wrote.
    /// </summary>
    readonly string prefsFile = Path.GetTempFileName();
    /// <summary>
    /// Collects everything written to Console once the constructor redirects it; tests search it
    /// for lines such as "sound: move", "sound: miss" or "leaderboard shown".
    /// </summary>
    readonly StringWriter output = new StringWriter();
    GameManager game;
    ScoreManager score;
    /// <summary>
    /// The gate ToGate judged last. While it is null, IndexOf gives -1, so Skip(0) starts from the
    /// first visible gate.
    /// </summary>
    WallManager lastGate;

    /// <summary>
    /// xUnit builds a new instance for every test, so this runs before each one. The order matters:
    /// Console is redirected before the scene can log, and PlayerPrefs is loaded before Game reads
    /// its saved figures. Engine.quit is static, and the Escape test leaves it true.
    /// </summary>
    public GameTests() {
        Console.SetOut(output);
        PlayerPrefs.Load(prefsFile);
        Scenes.Register();
        Engine.quit = false;
        Engine.LoadScene("Game");
        game = Find<GameManager>();
        score = Find<ScoreManager>();
    }

    static T Find<T>() where T : class { return UnityEngine.Object.FindObjectOfType<T>(); }

    static GameObject Named(string name) { return Engine.objects.First(o => o.name == name); }

    static bool Shown(string name) { return Named(name).activeInHierarchy; }

    /// <summary>
    /// Single throws unless exactly one of the named children is active, so this also asserts that
    /// only one shape is showing. It reads activeSelf, so it works even while the parent is hidden.
    /// </summary>
    static string ShownOf(Transform parent, params string[] names) {
        return names.Single(n => parent.Find(n).gameObject.activeSelf);
    }

    static Vector3 PlayerAt() { return Named("Player").transform.position; }

    /// <summary>
    /// Steps up to seconds * 60 frames (1800 for the default 30 s), stopping early once done holds.
    /// It returns a final check so callers can assert the condition was reached.
    /// </summary>
    static bool RunUntil(Func<bool> done, float seconds = 30) {
        for (int frame = 0; frame < seconds * 60 && !done(); frame++) Engine.Frame(Program.FrameTime);
        return done();
    }

    /// <summary>
    /// The 2 s wait matters: PlayDropsThePlayerOnTheTrackAndRidesIt shows that a Play click right
    /// after loading leaves the menu up. The 0.6 s afterwards covers the drop onto the track, which
    /// has settled by 0.55 s in that test.
    /// </summary>
    void Play() {
        Program.Wait(2);
        Program.Click("Play");
        Program.Wait(0.6f);
    }

    /// <summary>Plays on to the next gate, with the player's colour (form in form mode) matching it or not.</summary>
    WallManager ToGate(bool match) {
        WallManager gate = null;
        RunUntil(() => {
            // Gates are taken in Engine.objects order and mapped to their parent WallManager, so
            // "next" means the next in that list.
            var gates = Engine.objects.Where(o => o.name == "Gate" && o.activeInHierarchy).Select(o => o.transform.parent.GetComponent<WallManager>()).ToList();
            // The assignment inside the lambda keeps the gate that was found, for use after
            // RunUntil returns.
            return (gate = gates.Skip(gates.IndexOf(lastGate) + 1).FirstOrDefault()) != null;
        });
        // Only FORM_CHANGE compares forms; any other mode compares colours.
        bool byForm = game.GetGameMode() == GlobalDefine.GAMEMODE.FORM_CHANGE;
        Transform player = Named("Player").transform, shapes = gate.transform.Find("Gate");
        // The form check pairs names by suffix: "GateSphere".Substring(4) is "Sphere", so the
        // player matches when "PlayerAvatarSphere" is the shown avatar.
        Func<bool> matches = () => byForm
            ? ShownOf(player, "PlayerAvatarCube", "PlayerAvatarSphere", "PlayerAvatarTetra") == "PlayerAvatar" + ShownOf(shapes, "GateCube", "GateSphere", "GateTetra").Substring(4)
            : player.Find("PlayerAvatarCube").GetComponent<Renderer>().material.color.Equals(game.getColor((int)gate.getColor()));
        while (matches() != match) Program.Click(byForm ? "btnFormChange" : "btnColorChange");
        // A changed score means the gate was passed; GameState.over means it was missed. The
        // assert fails if neither happens within 30 s.
        int before = score.getScore();
        Assert.True(RunUntil(() => score.getScore() != before || game.gameState == GameManager.GameState.over));
        return lastGate = gate;
    }

    /// <summary>
    /// After a miss, 1.1 s lets the camera zoom finish and the game-over panel appear, as
    /// GameOverOffersContinueTwiceAGame times it (0.3 + 0.8).
    /// </summary>
    void GameOver() {
        ToGate(false);
        Program.Wait(1.1f);
    }

    [Fact]
    public void LogoLoadsTheGameMenu() {
        // Replaces the Game scene the constructor loaded; the checks below show Logo hands over to
        // Game between 1.9 s and 2.1 s.
        Engine.LoadScene("Logo");
        Program.Wait(1.9f);
        Assert.Equal("Logo", Engine.loadedScene);
        Program.Wait(0.2f);
        Assert.Equal("Game", Engine.loadedScene);
        Assert.True(Shown("Play"));
        Assert.False(Shown("GameOverPanel"));
    }

    [Fact]
    public void MenuShowsSavedFiguresAndEscapeQuits() {
        // The values are written after Game has loaded, so the 0.1 s wait shows the menu
        // refreshing from PlayerPrefs. The text pads to three digits: 7 becomes "007".
        PlayerPrefs.SetInt("HiScore", 7);
        PlayerPrefs.SetInt("GamesPlayed", 12);
        Program.Wait(0.1f);
        Assert.Equal("007", game.bestScoreText.text);
        Assert.Equal("012", game.gamesPlayedText.text);
        Program.Key("Escape");
        Assert.True(Engine.quit);
    }

    [Fact]
    public void TrackZigzagsWithOneGateOnEachStraightAfterATurn() {
        Program.Wait(2);
        // Reads the private wallTiles list by reflection; it holds the tiles laid ahead, 10 right
        // after loading.
        var queue = (System.Collections.Generic.List<GameObject>)typeof(GameManager)
            .GetField("wallTiles", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(game);
        Assert.Equal(10, queue.Count);
        var laid = queue.ToList();
        // Removing the front tile lets the generator lay one more within 0.2 s, and the newest
        // tile is at the end.
        while (laid.Count < 60) {   // take tiles off as the player does, and let the generator lay more
            queue.RemoveAt(0);
            Program.Wait(0.2f);
            laid.Add(queue.Last());
        }
        Assert.Equal(new Vector3(0, 0, 0), laid[0].transform.position);
        // Turns each tile into "|" for a curve, "G" for a tile with an active gate and "-" for a
        // plain one, then splits on curves to get the straights.
        var straights = string.Concat(laid.Select(t => t.name == "WallCurve" ? "|" : t.transform.Find("Gate").gameObject.activeSelf ? "G" : "-")).Split('|');
        // The first straight has 5 to 8 plain tiles and no gate. Each middle straight has 4 to 7
        // tiles with exactly one gate. The last straight is skipped because it may be unfinished.
        Assert.Matches("^-{5,8}$", straights[0]);
        foreach (string straight in straights.Skip(1).Take(straights.Length - 2)) Assert.Matches("^(?=.{4,7}$)-*G-*$", straight);
        for (int i = 1; i < laid.Count; i++) {
            Vector3 step = laid[i].transform.position - laid[i - 1].transform.position;
            // An odd count of curves so far means the track runs +z, otherwise -x. For example,
            // the tile after the first curve sits one unit further along z.
            bool turnedUp = laid.Take(i).Count(t => t.name == "WallCurve") % 2 == 1;
            Assert.Equal(turnedUp ? new Vector3(0, 0, 1) : new Vector3(-1, 0, 0), step);
        }
    }

    [Fact]
    public void PlayDropsThePlayerOnTheTrackAndRidesIt() {
        Program.Click("Play");
        Assert.Equal(GameManager.GameState.menu, game.gameState);
        Program.Wait(2);
        // The camera's offset from the player's resting point at height 0.7, measured before the
        // run starts.
        Vector3 cameraOffset = Camera.main.transform.position - new Vector3(0, 0.7f, 0);
        var laid = Engine.objects.Where(o => o.name == "Wall").ToList();
        Program.Click("Play");
        Assert.Equal(1, score.getGamesPlayed());
        Assert.Equal("game music", Find<SoundManager>().musicSource.clip.name);
        Program.Wait(0.25f);
        // The player falls from above and lands at height 0.7 within 0.55 s of Play.
        Assert.True(PlayerAt().y > 0.7f);
        Program.Wait(0.3f);
        Assert.Equal(0.7f, PlayerAt().y, 3);
        Program.Wait(1.5f);
        Assert.True(PlayerAt().x < -4);
        // The camera keeps its starting offset from the player to within 0.1 summed over the axes.
        Vector3 lag = Camera.main.transform.position - PlayerAt() - cameraOffset;
        Assert.True(Math.Abs(lag.x) + Math.Abs(lag.y) + Math.Abs(lag.z) < 0.1f);
        // The first tile is gone once passed, and tiles not present at the start have been added.
        Assert.DoesNotContain(laid[0], Engine.objects);
        Assert.Contains(Engine.objects, o => o.name.StartsWith("Wall") && !laid.Contains(o));
    }

    [Fact]
    public void ColorAndFormButtonsStepThePlayer() {
        Play();
        Renderer cube = Named("PlayerAvatarCube").GetComponent<Renderer>();
        // The colour button cycles from the starting red through green and blue and back to red.
        foreach (string color in new[] { "green", "blue", "red" }) {
            Program.Click("btnColorChange");
            Assert.Equal(Scenes.palette[color], cube.material.color);
        }
        // Three points switch to form mode, which shows the form button; the form cycles cube,
        // sphere, tetra and back to cube.
        for (int i = 0; i < 3; i++) score.addScore();
        Program.Wait(0.1f);
        foreach (string form in new[] { "PlayerAvatarSphere", "PlayerAvatarTetra", "PlayerAvatarCube" }) {
            Program.Click("btnFormChange");
            Assert.Equal(form, ShownOf(Named("Player").transform, "PlayerAvatarCube", "PlayerAvatarSphere", "PlayerAvatarTetra"));
        }
    }

    [Fact]
    public void MatchingGateScoresAndWrongGateEndsTheRun() {
        Play();
        WallManager passed = ToGate(true);
        Assert.Equal(1, score.getScore());
        Assert.Equal(1, score.getHiScore());
        Assert.Contains("sound: move", output.ToString());
        Transform gate = passed.transform.Find("Gate");
        // The passed gate's shown shape takes the checked colour.
        Assert.Equal(game.getCheckedColor(), gate.Find(ShownOf(gate, "GateCube", "GateSphere", "GateTetra")).GetComponent<Renderer>().material.color);
        Assert.True(Shown("Particle"));
        Program.Wait(1.1f);
        Assert.DoesNotContain(Engine.objects, o => o.name == "Particle");
        ToGate(false);
        Assert.Equal(GameManager.GameState.over, game.gameState);
        // A miss ends the run without touching the score.
        Assert.Equal(1, score.getScore());
    }

    [Fact]
    public void ModesAndTheirButtonsFollowTheScore() {
        Play();
        // (score, mode, colour button shown, form button shown)
        var steps = new[] { (2, GlobalDefine.GAMEMODE.COLOR_CHANGE, true, false), (3, GlobalDefine.GAMEMODE.FORM_CHANGE, false, true),
            (5, GlobalDefine.GAMEMODE.FORM_CHANGE, false, true), (6, GlobalDefine.GAMEMODE.DUAL_CHANGE, true, true) };
        foreach (var (points, mode, colorButton, formButton) in steps) {
            while (score.getScore() < points) score.addScore();
            Program.Wait(0.05f);
            Assert.Equal(mode, game.GetGameMode());
            Assert.Equal(colorButton, Shown("btnColorChange"));
            Assert.Equal(formButton, Shown("btnFormChange"));
        }
    }

    [Fact]
    public void EachModeJudgesItsOwnMatch() {
        // (points that set the mode, colour matches, form matches, passes)
        foreach (var (points, colorMatches, formMatches, passes) in new[] { (0, true, false, true), (0, false, true, false),
            (3, false, true, true), (3, true, false, false), (6, true, false, false), (6, true, true, true) }) {
            // Each case reloads Game so that score and mode start fresh.
            Engine.LoadScene("Game");
            game = Find<GameManager>();
            score = Find<ScoreManager>();
            Play();
            while (score.getScore() < points) score.addScore();
            Program.Wait(0.05f);
            // Placed off the track so only the direct trigger call below judges it.
            WallManager wall = UnityEngine.Object.Instantiate(game.wallObject, new Vector3(9, 0, 9), Quaternion.identity).GetComponent<WallManager>();
            wall.Activate();
            PlayerManager player = Find<PlayerManager>();
            // Adding 1 mod 3 picks a different one of the three colours or forms, so "false" is a
            // sure mismatch.
            player.setPlayerColor(colorMatches ? wall.getColor() : (COLOR)(((int)wall.getColor() + 1) % 3));
            player.setPlayerForm(formMatches ? wall.getForm() : (FORM)(((int)wall.getForm() + 1) % 3));
            player.OnTriggerEnter(wall.transform.Find("Gate").GetComponent<Collider>());
            Assert.Equal(passes ? points + 1 : points, score.getScore());
            Assert.Equal(passes, game.gameState == GameManager.GameState.game);
        }
    }

    [Fact]
    public void GameOverOffersContinueTwiceAGame() {
        Play();
        ToGate(false);
        Assert.Contains("sound: miss", output.ToString());
        Assert.Equal("menu music", Find<SoundManager>().musicSource.clip.name);
        Program.Wait(0.3f);
        Assert.InRange(Camera.main.fieldOfView, 15.01f, 40);
        Assert.False(Shown("GameOverPanel"));
        Program.Wait(0.8f);
        Assert.Equal(15, Camera.main.fieldOfView);
        Assert.True(Shown("GameOverPanel"));
        Assert.False(Shown("GameUI"));
        Assert.Equal("0", game.txtScore.text);
        Assert.Equal("0", game.gameOverBestScoreText.text);
        // Continue is offered after the first two misses; on the third only btnNotContinue shows.
        foreach (bool offered in new[] { true, true, false }) {
            Assert.Equal(offered, Shown("btnContinue"));
            Assert.Equal(!offered, Shown("btnNotContinue"));
            if (offered) {
                Program.Click("btnContinue");
                GameOver();
            }
        }
    }

    [Fact]
    public void ContinueGoesOnFromWhereTheRunStopped() {
        Play();
        GameOver();
        Vector3 stopped = PlayerAt();
        Program.Click("btnContinue");
        Assert.Equal(1, score.getScore());
        Assert.Equal(GameManager.GameState.game, game.gameState);
        Assert.Equal(40, Camera.main.fieldOfView);
        Program.Wait(1);
        // After continuing, the player covers more than 1.5 units in a second and the run is still
        // going.
        Assert.True(Math.Abs(PlayerAt().x - stopped.x) + Math.Abs(PlayerAt().z - stopped.z) > 1.5f);
        Assert.Equal(GameManager.GameState.game, game.gameState);
    }

    [Fact]
    public void ReplayResetsToTheMenuAndLaysTheTrackAnew() {
        Vector3 cameraStart = Camera.main.transform.position;
        Play();
        // Three points reach form mode before the loss, so the checks below show Replay resets the
        // mode's state too.
        for (int i = 0; i < 3; i++) score.addScore();
        Program.Wait(0.05f);
        GameOver();
        Program.Click("Replay");
        Assert.True(Shown("MenuPanel"));
        Assert.False(Shown("GameOverPanel"));
        Assert.Equal(0, score.getScore());
        Assert.Equal(new Vector3(0, 0.7f, 0), PlayerAt());
        Assert.Equal(cameraStart, Camera.main.transform.position);
        Assert.Equal(40, Camera.main.fieldOfView);
        Program.Wait(2);
        Assert.Equal(new Vector3(0, 0, 0), Engine.objects.First(o => o.name == "Wall" && o.transform.position.y == 0).transform.position);
        Program.Click("Play");
        Assert.Equal(2, score.getGamesPlayed());
        // A replayed run starts red again.
        Assert.Equal(Scenes.palette["red"], Named("PlayerAvatarCube").GetComponent<Renderer>().material.color);
    }

    [Fact]
    public void SwipeSetsTheMoveDirectionAndATapNone() {
        // The larger axis decides the direction and positive dy means up; a short movement such as
        // (10, -5) gives none.
        var swipes = new[] { (100f, 10f, GameManager.Direction.right), (-80f, 30f, GameManager.Direction.left),
            (20f, 90f, GameManager.Direction.up), (0f, -60f, GameManager.Direction.down), (10f, -5f, GameManager.Direction.none) };
        foreach (var (dx, dy, direction) in swipes) {
            Program.Swipe(dx, dy);
            Assert.Equal(direction, game.moveDir);
        }
    }

    [Fact]
    public void SignInOpensTheRanking() {
        // Ranking logs nothing before sign-in; the same button signs in and then signs out.
        Program.Click("Ranking");
        Assert.DoesNotContain("leaderboard shown", output.ToString());
        Program.Click("GoogleLogin");
        Assert.True(Social.localUser.authenticated);
        Program.Click("Ranking");
        Assert.Contains("leaderboard shown", output.ToString());
        Program.Click("GoogleLogin");
        Assert.False(Social.localUser.authenticated);
    }

    [Fact]
    public void MoreGamesOpensTheDevelopersPage() {
        Program.Click("MoreGames");
        Assert.Contains("open https://play.google.com/store/apps/dev?id=", output.ToString());
    }

    [Fact]
    public void SavedValuesSurviveARestart() {
        Play();
        ToGate(true);
        // Reloading the same file shows that score, games played and gems were written out, each
        // now 1.
        score.addGems();
        PlayerPrefs.Load(prefsFile);
        Engine.LoadScene("Game");
        Program.Wait(0.05f);
        Assert.Equal("001", Find<GameManager>().bestScoreText.text);
        Assert.Equal("001", Find<GameManager>().gamesPlayedText.text);
        Assert.Equal(1, Find<ScoreManager>().getGemsCollected());
    }

    [Fact]
    public void UsingGemsNeedsEnoughOfThem() {
        Program.Wait(0.05f);
        score.addGems();
        score.addGems();
        // A failed use leaves the count unchanged; killGems empties it.
        Assert.False(score.useGems(3));
        Assert.Equal(2, score.getGemsCollected());
        Assert.True(score.useGems(2));
        Assert.Equal(0, score.getGemsCollected());
        score.addGems();
        score.killGems();
        Assert.False(score.useGems(1));
        Assert.Equal(0, score.getGemsCollected());
    }

    [Fact]
    public void MoveTimeFallsAHundredthPerFivePoints() {
        Play();
        // The duration drops 0.01 per five points (5 gives 0.29, 10 gives 0.28) but bottoms out at
        // 0.16 by 150 points rather than reaching zero. The 0.35 s wait is longer than one 0.3 s
        // move, so the new duration is in use.
        foreach (var (points, seconds) in new[] { (4, 0.3f), (5, 0.29f), (10, 0.28f), (150, 0.16f) }) {
            while (score.getScore() < points) score.addScore();
            Program.Wait(0.35f);
            Assert.Equal(seconds, Named("Player").GetComponent<Tween>().duration, 4);
        }
    }
}
