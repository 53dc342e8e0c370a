/*
 * Makes suck and shoot set open and close flags on a parent Animator instead of applying forces.
 */
using UnityEngine;

public class OpenObjectProperties : ObjectProperties
{
  private Animator animator;
  public string clipName;

  /// <summary>
  /// Replaces the base Awake without calling it, so rb is not fetched here.
  /// </summary>
  public override void Awake()
  {
    animator = GetComponentInParent<Animator>();
  }

  public override void BeSucked(Vector3 force)
  {
    animator.SetBool("open", true);
    animator.SetBool("close", false);
  }

  public void BeShoot()
  {
    animator.SetBool("close", true);
    animator.SetBool("open", false);
  }
}
