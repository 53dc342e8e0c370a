/*
 * Shared handle to two particle systems: suck emission starts off and is toggled on request, and
 * the shoot system plays a burst.
 */
using UnityEngine;

public class Particle_Control_Suck : MonoBehaviour
{
    [SerializeField] private ParticleSystem suckPS;
    [SerializeField] private ParticleSystem shootPS;
    public static Particle_Control_Suck instance;

    private void Awake()
    {
        instance = this;
        suckPS.enableEmission = false;
    }

    void Update()
    {

    }

  public void PlaySuckPS(bool active)
  {
    suckPS.enableEmission = active;
  }

  public void PlaySuckObjPS()
  {
    shootPS.Play();
  }
}
