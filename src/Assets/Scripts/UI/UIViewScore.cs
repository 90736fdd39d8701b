/*
 * Shows the saved score and animates it toward a new value by counting frame by frame over a given
 * duration.
 */
using System.Collections;
using UnityEngine;
using TMPro;

[DisallowMultipleComponent]
public class UIViewScore : MonoBehaviour
{
    [SerializeField]
    private TextMeshProUGUI _scoreText = null;

    private int _scoreAmount = 0;

    private void Awake()
    {

    }

    private void Start()
    {
        _scoreText.text = $"{SaveGameController.Instance.SaveGameData.Score:n0}";
        _scoreAmount = SaveGameController.Instance.SaveGameData.Score;
    }

    public void UpdateScoreText(float duration)
    {
        StopCoroutine(ScoreCountToTarget(SaveGameController.Instance.SaveGameData.Score, duration));
        StartCoroutine(ScoreCountToTarget(SaveGameController.Instance.SaveGameData.Score, duration));
    }

    /// <summary>
    /// Interpolates from _scoreAmount to the target by elapsed time, for example 0 to 200 over 1
    /// second shows 100 at 0.5 seconds. After the loop it writes the exact target, and a duration
    /// of 0 jumps straight to it.
    /// </summary>
    private IEnumerator ScoreCountToTarget(int targetAmount, float duration)
    {
        int startAmount = _scoreAmount;
        float timer = 0;

        while (timer < duration)
        {
            float progress = timer / duration;

            _scoreAmount = (int)Mathf.Lerp(startAmount, targetAmount, progress);
            _scoreText.text = $"{_scoreAmount:n0}";

            yield return null;

            timer += Time.deltaTime;
        }

        _scoreAmount = targetAmount;
        _scoreText.text = $"{_scoreAmount:n0}";
    }
}
