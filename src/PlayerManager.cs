/*
 * Keeps the running score on a static instance and pushes each change to the on-screen label.
 */
using UnityEngine;

public class PlayerManager : MonoBehaviour
{
  public static PlayerManager instance;
  public int score;

  private void Awake()
  {
    instance = this;
  }

  public void AddScore(int amount)
  {
    score += amount;
    CanvasManager.instance.UpdateScoreText(score);
  }
}
