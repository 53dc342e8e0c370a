using UnityEngine;

public class ObjectProperties : MonoBehaviour
{

  float Weight;
  public Rigidbody rb;

  /// <summary>
  /// Only isSuckable2 starts true; isSuckable stays false unless set in the Inspector.
  /// </summary>
  public bool isSuckable, isSuckable2 = true;

  public virtual void Awake()
  {
    rb = GetComponent<Rigidbody>();
  }
  // Start is called before the first frame update
  void Start()
  {

  }

  // Update is called once per frame
  void Update()
  {

  }

  public virtual void BeSucked(Vector3 force)
  {
    if (rb != null)
    {
      rb.AddForce(force + new Vector3(0, 11, 0));
    }

  }



}
