using System.Collections.Generic;
using UnityEngine;

public class JarProperties : ObjectProperties
{
  // Start is called before the first frame update
  void Start()
  {

  }

  // Update is called once per frame
  void Update()
  {

  }

  public int JarMaxContainSize = 5;
  /// <summary>
  /// Objects packed into this jar, parented under it with their bodies removed.
  /// </summary>
  public List<ObjectProperties> objectsContain = new List<ObjectProperties>();
}
