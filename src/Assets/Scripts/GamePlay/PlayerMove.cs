/*
 * Controls the jelly player. Each frame the camera follows upward, the body is pressed onto
 * whichever wall it clings to, a tap jumps diagonally toward the other wall, and height becomes
 * score. Collision callbacks from JellySprite set the flags Update reads: _touchedWall when the
 * body reaches the wall its jump is heading for, _startingBase on the floor, and game over on
 * spikes. _rightJump flips with each jump, so jumps zigzag between the walls. Awake must fetch the
 * JellySprite and Start must find the scene objects before Update or a collision uses them.
 */
using UnityEngine;

[DisallowMultipleComponent]
public class PlayerMove : MonoBehaviour
{
    #region Variables
    private Camera _mainCamera;
    private WallController _wallController;
    private UIViewScore _uiViewScore;
    private UIViewCoin _uiViewCoin;
    private SlimeContainer _slimeContainer;
    private UIController _uiController;
    private JellySprite _jellyPhysics;
    /// <summary>
    /// Set only when the awaited wall is reached and cleared by every jump, so a tap in mid-air
    /// does nothing.
    /// </summary>
    private bool _touchedWall;
    /// <summary>
    /// Set by a Floor collision; a jump from the floor always goes right.
    /// </summary>
    private bool _startingBase;
    /// <summary>
    /// Captured in Start so the follow code keeps the camera's original depth.
    /// </summary>
    private float _initialCameraZ;

    /// <summary>
    /// Used on both axes of a jump, giving a 45-degree launch; the slide and attach forces act on
    /// every frame while clinging.
    /// </summary>
    [SerializeField] private float _jumpSpeed = 1f;
    [SerializeField] private float _slideForce = 1f;
    [SerializeField] private float _attachForce = 1f;
    /// <summary>
    /// True means the next jump goes right and the left wall is the one being awaited; it starts
    /// true so the first jump goes right.
    /// </summary>
    private bool _rightJump = true;
    #endregion

    #region MonoBehaviour
    private void Awake()
    {
        _jellyPhysics = GetComponent<JellySprite>();
    }

    private void Start()
    {
        _mainCamera = Camera.main;
        _wallController = FindObjectOfType<WallController>();
        _uiViewScore = FindObjectOfType<UIViewScore>();
        _uiViewCoin = FindObjectOfType<UIViewCoin>();
        _slimeContainer = FindObjectOfType<SlimeContainer>();
        _uiController = FindObjectOfType<UIController>();
        _initialCameraZ = _mainCamera.transform.position.z;
    }

    private void Update()
    {
        // Once a spike hit sets GameOver, camera follow, input and scoring all stop.
        if (SaveGameController.Instance.SaveGameData.GameOver)
        {
            return;
        }

        // Camera movement x and y.
        Vector3 difference = transform.position - _mainCamera.transform.position;
        Vector3 cameraPosition = transform.position;
        cameraPosition.z = _initialCameraZ;
        cameraPosition.y = transform.position.y + 1f; // Offset camera a bit.

        // The camera holds when the player is more than 1 below it, so its y never drops: with the
        // camera at 5, a player at 3.5 (difference -1.5) leaves it at 5, while a player at 4.5
        // moves it to 5.5.
        if (difference.y < -1f)
        {
            cameraPosition.y = _mainCamera.transform.position.y; // Stops the camera because jelly went down too low.
        }

        cameraPosition.x = 0f; // Because it is not needed.
        _mainCamera.transform.position = cameraPosition;

        // Player wall control inputs. Constantly apply some force mid air to make it easier to attach to wall.
        if (_rightJump && _touchedWall)
        {
            // Clinging to the left wall, the body is pushed left into it and down so it slides;
            // the right-wall case mirrors the x sign.
            _jellyPhysics.AddForce(new Vector2(-_attachForce, -_slideForce));
        }
        else if(_touchedWall)
        {
            _jellyPhysics.AddForce(new Vector2(_attachForce, -_slideForce));
        }

        // Player jump control inputs.
        if (_touchedWall || _startingBase)
        {
            // GetMouseButtonDown is true only on the frame of the press; the timeScale check
            // ignores taps while PauseGame has time stopped.
            if (Input.GetMouseButtonDown(0) && (Time.timeScale > 0f))
            {
                if (_rightJump || _startingBase) // If it is right jump here (this variable is set every jump) or the first base.
                {
                    // Jump right.
                    AudioController.Instance.PlayJumpSoundEffect();
                    // The sprite is unflipped for a right jump and flipped for a left one.
                    _jellyPhysics.SetFlipHorizontal(false);
                    _jellyPhysics.AddForce(new Vector2(_jumpSpeed, _jumpSpeed));
                    _rightJump = false;
                    _touchedWall = false;
                    // Only the right jump clears _startingBase, which is enough because a jump
                    // from the floor always takes this branch.
                    _startingBase = false;
                }
                else
                {
                    // Jump left.
                    AudioController.Instance.PlayJumpSoundEffect();
                    _jellyPhysics.SetFlipHorizontal(true);
                    _jellyPhysics.AddForce(new Vector2(-_jumpSpeed, _jumpSpeed));
                    _rightJump = true;
                    _touchedWall = false;
                }
            }
        }

        // Adding up score.
        float score = transform.position.y * 10;

        // Score is height times 10, truncated to an int and only ever raised: y 12.37 gives 123.7,
        // stored as 123.
        if (score > SaveGameController.Instance.SaveGameData.Score)
        {
            SaveGameController.Instance.SaveGameData.Score = (int)score;
            _uiViewScore.UpdateScoreText(0.25f);
        }
    }
    #endregion

    #region Events
    // This is when jelly physics collided with some object.
    private void OnJellyCollisionEnter2D(JellySprite.JellyCollision2D collision)
    {
        // Touching wall.
        if (collision.Collision2D.gameObject.CompareTag("Wall Left") && _rightJump && !_touchedWall)
        {
            // An attach counts only for the wall the current jump heads to (left while _rightJump
            // is true, right while false) and only once. It plays sounds, leaves a splat and
            // zeroes the centre body's velocity so the jelly stops on the wall.
            _touchedWall = true;
            AudioController.Instance.PlayHitWallSoundEffect();
            AudioController.Instance.PlaySplatSoundEffect();
            _jellyPhysics.CentralPoint.Body2D.velocity = Vector2.zero;
            GameObject splat = null;

            // Splat x depends on the player's side of 0: on a Wall Left hit, x > 0 gives 0.5,
            // otherwise -2.5; the Wall Right branches mirror these values and rotate 180 degrees
            // about y.
            if (transform.position.x > 0)
            {
                splat = Instantiate(AssetController.Instance.PlayerAsset.PlayerDictionary[SaveGameController.Instance.SaveGameData.PlayerType].SplatPrefab, new Vector3(0.5f, transform.position.y, transform.position.z), Quaternion.Euler(new Vector3(0, 0, 0)), _slimeContainer.transform);
            }
            else
            {
                splat = Instantiate(AssetController.Instance.PlayerAsset.PlayerDictionary[SaveGameController.Instance.SaveGameData.PlayerType].SplatPrefab, new Vector3(-2.5f, transform.position.y, transform.position.z), Quaternion.Euler(new Vector3(0, 0, 0)), _slimeContainer.transform);
            }
        }
        else if (collision.Collision2D.gameObject.CompareTag("Wall Right") && !_rightJump && !_touchedWall)
        {
            AudioController.Instance.PlayHitWallSoundEffect();
            AudioController.Instance.PlaySplatSoundEffect();
            _touchedWall = true;
            _jellyPhysics.CentralPoint.Body2D.velocity = Vector2.zero;
            GameObject splat = null;

            if (transform.position.x < 0)
            {
                splat = Instantiate(AssetController.Instance.PlayerAsset.PlayerDictionary[SaveGameController.Instance.SaveGameData.PlayerType].SplatPrefab, new Vector3(-0.5f, transform.position.y, transform.position.z), Quaternion.Euler(new Vector3(0, 180, 0)), _slimeContainer.transform);
            }
            else
            {
                splat = Instantiate(AssetController.Instance.PlayerAsset.PlayerDictionary[SaveGameController.Instance.SaveGameData.PlayerType].SplatPrefab, new Vector3(2.5f, transform.position.y, transform.position.z), Quaternion.Euler(new Vector3(0, 180, 0)), _slimeContainer.transform);
            }
        }
        else if (collision.Collision2D.gameObject.CompareTag("Wall Left"))
        {
            // Touching a wall that is not awaited, or touching again while attached, only leaves a
            // splat: no sound, flag change or velocity reset.
            GameObject splat = null;

            if (transform.position.x > 0)
            {
                splat = Instantiate(AssetController.Instance.PlayerAsset.PlayerDictionary[SaveGameController.Instance.SaveGameData.PlayerType].SplatPrefab, new Vector3(0.5f, transform.position.y, transform.position.z), Quaternion.Euler(new Vector3(0, 0, 0)), _slimeContainer.transform);
            }
            else
            {
                splat = Instantiate(AssetController.Instance.PlayerAsset.PlayerDictionary[SaveGameController.Instance.SaveGameData.PlayerType].SplatPrefab, new Vector3(-2.5f, transform.position.y, transform.position.z), Quaternion.Euler(new Vector3(0, 0, 0)), _slimeContainer.transform);
            }
        }
        else if (collision.Collision2D.gameObject.CompareTag("Wall Right"))
        {
            GameObject splat = null;

            if (transform.position.x < 0)
            {
                splat = Instantiate(AssetController.Instance.PlayerAsset.PlayerDictionary[SaveGameController.Instance.SaveGameData.PlayerType].SplatPrefab, new Vector3(-0.5f, transform.position.y, transform.position.z), Quaternion.Euler(new Vector3(0, 180, 0)), _slimeContainer.transform);
            }
            else
            {
                splat = Instantiate(AssetController.Instance.PlayerAsset.PlayerDictionary[SaveGameController.Instance.SaveGameData.PlayerType].SplatPrefab, new Vector3(2.5f, transform.position.y, transform.position.z), Quaternion.Euler(new Vector3(0, 180, 0)), _slimeContainer.transform);
            }
        }
        else if(collision.Collision2D.gameObject.CompareTag("Floor"))
        {
            AudioController.Instance.PlaySplatSoundEffect();
            // Landing on the floor enables a jump whatever _touchedWall holds; the splat sits 0.3
            // below, rotated 90 degrees about z.
            _startingBase = true;
            _jellyPhysics.CentralPoint.Body2D.velocity = Vector2.zero;
            GameObject splat = Instantiate(AssetController.Instance.PlayerAsset.PlayerDictionary[SaveGameController.Instance.SaveGameData.PlayerType].SplatPrefab, transform.position + (Vector3.down * 0.3f), Quaternion.Euler(new Vector3(0, 0, 90)), _slimeContainer.transform);
        }

        // This check runs after the wall and floor branches, not instead of them; the GameOver
        // test makes a death run only once even if spikes are touched again.
        if (!SaveGameController.Instance.SaveGameData.GameOver && collision.Collision2D.gameObject.CompareTag("Spikes"))
        {
            AudioController.Instance.PlayDeathSoundEffect();
            GameController.Instance.Vibrate();

            // Make sure to change the 'Untagged' Spikes tag to whatever tag you give the object that touching it should kill you.
            GameController.Instance.ShakeCamera(0.3f, 0.25f, 15, 90); // Calling the method to shake the camera.
            // The death effect is parented under the first child of WallController's transform, so
            // that child must exist.
            GameObject splat = Instantiate(AssetController.Instance.PlayerAsset.PlayerDictionary[SaveGameController.Instance.SaveGameData.PlayerType].DeathPrefab, transform.position, Quaternion.identity, _wallController.transform.GetChild(0));

            _jellyPhysics.SetPosition(new Vector3(0.0f, -10f), true); // Teleports the jelly offscreen to avoid physics lag when it's dead.
            SaveGameController.Instance.SaveGameData.GameOver = true; // Setting the bool data to stop the player from moving.
            WorldController.Instance.GameOver();
        }
    }
    #endregion
}
