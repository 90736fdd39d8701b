/*
 * Shows the saved coin total and animates it toward a new value by counting frame by frame over a
 * given duration.
 */
using System.Collections;
using UnityEngine;
using TMPro;

[DisallowMultipleComponent]
public class UIViewCoin : MonoBehaviour
{
    [SerializeField]
    private TextMeshProUGUI     _coinText = null;

    /// <summary>
    /// Value currently on screen; each new count starts from here, so an interrupted count carries
    /// on from what is shown.
    /// </summary>
    private int _coinAmount = 0;
    private Coroutine _coinCountToTarget;

    private void Awake()
    {
        
    }

    private void Start()
    {
        _coinText.text = $"{SaveGameController.Instance.SaveGameData.Coin:n0}";
        _coinAmount = SaveGameController.Instance.SaveGameData.Coin;
    }

    /// <summary>
    /// Stops any count still running before starting another, so two coroutines never write the
    /// text at once. The target is read from the save data at call time.
    /// </summary>
    public void UpdateCoinText(float duration)
    {
        if (_coinCountToTarget != null)
        {
            StopCoroutine(_coinCountToTarget);
        }
        _coinCountToTarget = StartCoroutine(CoinCountToTarget(SaveGameController.Instance.SaveGameData.Coin, duration));
    }

    private IEnumerator CoinCountToTarget(int targetAmount, float duration)
    {
        int         startAmount = _coinAmount;
        float       timer = 0;

        while(timer < duration)
        {
            float progress = timer / duration;

            // Mathf.Lerp clamps progress to 0..1 and the cast truncates. For example, going from
            // 100 to 40 over 0.25 seconds, at 0.125 seconds it shows 70. A duration of 0 skips the
            // loop and jumps straight to the target.
            _coinAmount = (int)Mathf.Lerp(startAmount, targetAmount ,progress);
            _coinText.text = $"{_coinAmount:n0}";

            yield return null;

            timer += Time.deltaTime;
        }

        _coinAmount = targetAmount;
        _coinText.text = $"{_coinAmount:n0}";
    }
}
