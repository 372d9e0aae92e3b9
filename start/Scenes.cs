// The Logo and Game scenes, built in code as the Unity scenes hold them. The art is blank placeholders: shapes are
// Renderers with a colour, sounds are named clips.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Each builder runs inside Engine.LoadScene after it has emptied Engine.objects. Every GameObject
/// made here joins the scene through its constructor, so prefabs are taken back out with
/// Engine.KeepOutOfScene.
/// </summary>
public static class Scenes
{
    /// <summary>The colours the scenes use, by name; "blank" is the placeholder art's.</summary>
    public static readonly Dictionary<string, Color> palette = new Dictionary<string, Color> {
        { "red", new Color(1, 0, 0) }, { "green", new Color(0, 1, 0) }, { "blue", new Color(0, 0, 1) },
        { "white", new Color(1, 1, 1) }, { "grey", new Color(0.5f, 0.5f, 0.5f) }, { "blank", new Color() },
    };

    /// <summary>
    /// Must run before the first Engine.LoadScene, which looks the name up in Engine.scenes and
    /// throws KeyNotFoundException for a name that was never registered.
    /// </summary>
    public static void Register() {
        Engine.scenes["Logo"] = BuildLogo;
        Engine.scenes["Game"] = BuildGame;
    }

    static void BuildLogo() {
        LogoAppears logo = new GameObject("Logo").AddComponent<LogoAppears>();
        // "Game" is the key Register gives BuildGame.
        logo.loadScene = "Game";
        logo.timeToLoad = 2;
    }

    static void BuildGame() {
        GameManager game = new GameObject("GameManager").AddComponent<GameManager>();
        // Kept in COLOR order, so (int)COLOR indexes this array; WallManager draws a gate colour
        // from 0 up to colors.Length, excluded.
        game.colors = new[] { palette["red"], palette["green"], palette["blue"] };
        game.checkGateColor = palette["white"];
        game.playerFormColor = palette["grey"];
        // The particle is taken out of the scene as a prefab. ColorizeGate instantiates copies
        // into the scene, and each copy gets its own Material that keeps the white.
        GameObject particle = new GameObject("Particle");
        particle.AddComponent<particleScript>();
        particle.AddComponent<Renderer>().material.color = palette["white"];
        Engine.KeepOutOfScene(particle);
        // Only the straight tile carries a gate.
        game.wallObject = Wall("Wall", particle, true);
        game.wallCurveObject = Wall("WallCurve", particle, false);
        game.swipeInput = new GameObject("SwipeInput").AddComponent<SwipeInput>();
        new GameObject("ScoreManager").AddComponent<ScoreManager>();

        SoundManager sound = new GameObject("SoundManager").AddComponent<SoundManager>();
        sound.effectsSource = sound.gameObject.AddComponent<AudioSource>();
        sound.musicSource = sound.gameObject.AddComponent<AudioSource>();
        sound.moveSound = new AudioClip { name = "move" };
        sound.missSound = new AudioClip { name = "miss" };
        sound.menuMusic = new AudioClip { name = "menu music" };
        sound.gameMusic = new AudioClip { name = "game music" };

        GameObject camera = new GameObject("Main Camera");
        // A field of view of 40 is the value CameraManager.resetCamera restores, and its Awake
        // records this position as the start.
        camera.transform.position = new Vector3(4, 8, -4);
        camera.AddComponent<Camera>().fieldOfView = 40;
        camera.AddComponent<CameraManager>();

        GameObject player = new GameObject("Player");
        player.AddComponent<PlayerManager>();
        // Against the gate's 0.2 by 1 by 0.2 box, the trigger fires while the centres lie within
        // 0.2 on x and z and within 0.6 on y, which is half the summed sizes.
        player.AddComponent<Collider>().size = new Vector3(0.2f, 0.2f, 0.2f);
        foreach (string shape in new[] { "PlayerAvatarCube", "PlayerAvatarSphere", "PlayerAvatarTetra" }) {
            // The avatar shapes are children placed at the player's origin, so they follow its
            // position.
            Child(shape, player).AddComponent<Renderer>();
        }

        // Program.Click only finds a button while it and every parent are active, so each panel's
        // buttons work only while that panel is shown.
        GameObject canvas = new GameObject("Canvas");
        game.menuPanel = Child("MenuPanel", canvas);
        game.bestScoreText = TextIn(game.menuPanel, "BestScore");
        game.gamesPlayedText = TextIn(game.menuPanel, "GamesPlayed");
        ButtonIn(game.menuPanel, "Play", game.OnClickGameStart);
        ButtonIn(game.menuPanel, "PlayColor", game.OnPlayColorClicked);
        ButtonIn(game.menuPanel, "PlayForm", game.OnPlayFormClicked);
        ButtonIn(game.menuPanel, "MoreGames", game.OnClickMoreGame);
        ButtonIn(game.menuPanel, "Ranking", game.OnClickRanking);
        ButtonIn(game.menuPanel, "GoogleLogin", game.OnClickGoogleLogin);
        game.gameUI = Child("GameUI", canvas);
        game.scoreText = TextIn(game.gameUI, "Score");
        game.gemsText = TextIn(game.gameUI, "Gems");
        game.btnColorChange = ButtonIn(game.gameUI, "btnColorChange", game.OnClickColorChange);
        game.btnFormChange = ButtonIn(game.gameUI, "btnFormChange", game.OnClickFormChange);
        game.gameOverPanel = Child("GameOverPanel", canvas);
        game.txtScore = TextIn(game.gameOverPanel, "GameOverScore");
        game.gameOverBestScoreText = TextIn(game.gameOverPanel, "GameOverBestScore");
        game.btnContinue = ButtonIn(game.gameOverPanel, "btnContinue", game.OnClickContinue);
        ButtonIn(game.gameOverPanel, "Replay", game.OnReplayClicked);
        // With no handler, clicking it only runs a frame.
        game.btnNotContinue = ButtonIn(game.gameOverPanel, "btnNotContinue", null);
    }

    /// <summary>A tile prefab; the straight one carries a hidden gate with a trigger and its three shapes.</summary>
    static GameObject Wall(string name, GameObject particle, bool withGate) {
        GameObject wall = new GameObject(name);
        wall.AddComponent<Renderer>();
        wall.AddComponent<WallManager>().particle = particle;
        if (withGate) {
            GameObject gate = Child("Gate", wall);
            // Set after parenting, so the gate sits 0.7 above the tile wherever the tile is.
            gate.transform.localPosition = new Vector3(0, 0.7f, 0);
            gate.AddComponent<Collider>().size = new Vector3(0.2f, 1, 0.2f);
            // While hidden, its collider is skipped by trigger checks and Show leaves out its
            // shapes, until WallManager.Activate turns it on.
            gate.SetActive(false);
            foreach (string shape in new[] { "GateCube", "GateSphere", "GateTetra" }) {
                Child(shape, gate).AddComponent<Renderer>();
            }
        }
        return Engine.KeepOutOfScene(wall);
    }

    static GameObject Child(string name, GameObject parent) {
        GameObject child = new GameObject(name);
        // A new object starts at the origin, and setting parent keeps its world position, so the
        // next line is needed to put it on the parent.
        child.transform.parent = parent.transform;
        child.transform.localPosition = Vector3.zero;
        return child;
    }

    static Text TextIn(GameObject panel, string name) {
        return Child(name, panel).AddComponent<Text>();
    }

    static GameObject ButtonIn(GameObject panel, string name, Action onClick) {
        GameObject button = Child(name, panel);
        // Returns the GameObject, not the Button.
        button.AddComponent<Button>().onClick = onClick;
        return button;
    }
}
