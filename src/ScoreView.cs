/*
 * Shows the score as plain decimal text in the assigned label.
 */
using TMPro;
using UnityEngine;

public class ScoreView : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI _scoreText;

    public void SetScore(int score)
    {
        _scoreText.text = score.ToString();
    }
}
