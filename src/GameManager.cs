using UnityEngine;

public class GameManager : MonoBehaviour
{
  [SerializeField] private GameObject cube;
  // Start is called before the first frame update
  void Start()
  {
    // Places 200 copies at height 5. Integer Range makes x and z run from -20 to 19.
    for (int i = 0; i < 200; i++)
    {
      GameObject currentCube = Instantiate(cube);
      currentCube.transform.position = new Vector3(Random.Range(-20, 20), 5, Random.Range(-20, 20));
    }

  }

  // Update is called once per frame
  void Update()
  {

  }
}
