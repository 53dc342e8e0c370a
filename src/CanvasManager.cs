/*
 * Keeps a static reference to the last awakened instance and writes the score into a label as
 * "Score : n".
 */
using UnityEngine;
using UnityEngine.UI;

public class CanvasManager : MonoBehaviour
{
  public static CanvasManager instance;

  [SerializeField] public Text scoretext;

  public void Awake()
  {
    instance = this;
  }

  public void UpdateScoreText(int number)
  {
    scoretext.text = "Score : " + number;
  }
}
