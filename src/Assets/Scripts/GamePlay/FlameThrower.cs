/*
 * Switches three flamethrowers and their colliders on and off in turn. Each on or off phase lasts
 * the same wait time, picked once in Start between 1.5 and 2.5 seconds. During the last half
 * second of an off phase, three laser indicators slide to local x -5.25 as a warning. When the
 * flames go off, the indicators slide back to -5.5. Every switch also resets the indicators'
 * scale.
 */
using UnityEngine;
using DG.Tweening;

[DisallowMultipleComponent]
public class FlameThrower : MonoBehaviour
{
    #region Variables
    [SerializeField] private GameObject _flamethrowerOneGameObject;
    [SerializeField] private GameObject _flamethrowerTwoGameObject;
    [SerializeField] private GameObject _flamethrowerThreeGameObject;

    [SerializeField] private GameObject _flamethrowerColliderOneGameObject;
    [SerializeField] private GameObject _flamethrowerColliderTwoGameObject;
    [SerializeField] private GameObject _flamethrowerColliderThreeGameObject;

    [SerializeField] private GameObject _laserIndicatorOneGameObject;
    [SerializeField] private GameObject _laserIndicatorTwoGameObject;
    [SerializeField] private GameObject _laserIndicatorThreeGameObject;

    private bool _isOn;
    /// <summary>
    /// This starts at 0, so the first Update makes it negative and turns the flames on at once.
    /// </summary>
    private float _timer;
    /// <summary>
    /// Both phases use this one value. With 2 s, the flames are on for 2 s and then off for 2 s,
    /// for as long as the object lives.
    /// </summary>
    private float _waitTime;
    #endregion

    #region Properties
    #endregion

    #region MonoBehaviour
    private void Start()
    {
        _waitTime = Random.Range(1.5f, 2.5f);
    }

    private void Update()
    {
        _timer -= Time.deltaTime;

        // The phase is over, so flip the state and restart the countdown from the full wait time.
        if(_timer < 0)
        {
            if(_isOn)
            {
                _flamethrowerOneGameObject.SetActive(false);
                _flamethrowerTwoGameObject.SetActive(false);
                _flamethrowerThreeGameObject.SetActive(false);

                _flamethrowerColliderOneGameObject.SetActive(false);
                _flamethrowerColliderTwoGameObject.SetActive(false);
                _flamethrowerColliderThreeGameObject.SetActive(false);

                // This 0.1 s tween pulls the warning indicators back out as soon as the flames
                // stop.
                _laserIndicatorOneGameObject.transform.DOLocalMoveX(-5.5f, 0.1f);
                _laserIndicatorTwoGameObject.transform.DOLocalMoveX(-5.5f, 0.1f);
                _laserIndicatorThreeGameObject.transform.DOLocalMoveX(-5.5f, 0.1f);

                _isOn = false;
                _timer = _waitTime;
            }
            else
            {
                _flamethrowerOneGameObject.SetActive(true);
                _flamethrowerTwoGameObject.SetActive(true);
                _flamethrowerThreeGameObject.SetActive(true);

                _flamethrowerColliderOneGameObject.SetActive(true);
                _flamethrowerColliderTwoGameObject.SetActive(true);
                _flamethrowerColliderThreeGameObject.SetActive(true);

                _isOn = true;
                _timer = _waitTime;
            }

            // Each switch sets the indicators' y scale to 0.1, thin but still visible.
            _laserIndicatorOneGameObject.transform.localScale = new Vector3(1f, 0.1f, 1f);
            _laserIndicatorTwoGameObject.transform.localScale = new Vector3(1f, 0.1f, 1f);
            _laserIndicatorThreeGameObject.transform.localScale = new Vector3(1f, 0.1f, 1f);
        }
        else if(_timer < 0.5f && !_isOn)
        {
            // This branch runs only while the flames are off. It repeats every frame from 0.5 s
            // before the switch, each time starting a fresh 0.1 s tween toward -5.25. With a 2 s
            // wait, the warning covers 1.5 s to 2 s into the off phase.
            _laserIndicatorOneGameObject.transform.DOLocalMoveX(-5.25f, 0.1f);
            _laserIndicatorTwoGameObject.transform.DOLocalMoveX(-5.25f, 0.1f);
            _laserIndicatorThreeGameObject.transform.DOLocalMoveX(-5.25f, 0.1f);
        }
    }
    #endregion

    #region Public
    #endregion

    #region Private
    #endregion

    #region Events
    #endregion
}
