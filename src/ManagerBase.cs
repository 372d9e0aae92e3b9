/*
 * Gives each manager subclass lazy access to the other managers in the scene. Each property runs
 * FindObjectOfType on first use, which returns the first active object of that type, and caches it
 * in its backing field so later calls skip the scene search.
 */
using UnityEngine;
using UnityEngine.UI;

public class ManagerBase : MonoBehaviour {
    
    private GameManager _gameManager;
    public GameManager gameManager {
        get {
            // Unity's overloaded null check also treats a destroyed component as null, so a
            // destroyed manager causes a fresh search. If none is found, the property returns null
            // and searches again on the next call.
            if (_gameManager == null) {
                _gameManager = FindObjectOfType<GameManager>();
            }
            return _gameManager;
        }
    }

    private PlayerManager _playerManager;
    public PlayerManager playerManager {
        get {
            if (_playerManager == null) {
                _playerManager = FindObjectOfType<PlayerManager>();
            }
            return _playerManager;
        }
    }

    private SoundManager _soundManager;
    public SoundManager soundManager {
        get {
            if (_soundManager == null) {
                _soundManager = FindObjectOfType<SoundManager>();
            }
            return _soundManager;
        }
    }

    private ScoreManager _scoreManager;
    public ScoreManager scoreManager {
        get {
            if (_scoreManager == null) {
                _scoreManager = FindObjectOfType<ScoreManager>();
            }
            return _scoreManager;
        }
    }

    private CameraManager _cameraManager;
    public CameraManager cameraManager {
        get {
            if (_cameraManager == null) {
                _cameraManager = FindObjectOfType<CameraManager>();
            }
            return _cameraManager;
        }
    }

    private WallManager _wallManager;
    public WallManager wallManager {
        get {
            if (_wallManager == null) {
                _wallManager = FindObjectOfType<WallManager>();
            }
            return _wallManager;
        }
    }

}
