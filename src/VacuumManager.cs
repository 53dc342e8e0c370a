/*
 * Holding the left button sucks, releasing it stops, and a right click shoots. VacuumTriggerer
 * keeps vaccumObjectList, which counts trigger contacts per object in range, and FixedUpdate pulls
 * those objects toward the mouth while sucking. VacuumTriggerer2 feeds objects at the mouth to
 * HideObject, which stores them deactivated in objectInVacuum or packs them into a stored jar.
 * shootEach fires the stored objects one by one, and isShooting blocks input and physics until it
 * ends.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

enum VacuumAction { None, Suck, Shoot};

public class VacuumManager : MonoBehaviour
{
	/// <summary>
	/// An object leaves the map only when its last touching trigger exits.
	/// </summary>
	public Dictionary<ObjectProperties, int> vaccumObjectList = new Dictionary<ObjectProperties, int>();
    public List<ObjectProperties> objectInVacuum = new List<ObjectProperties>();
    float sphereSize = 0.3f;
    public ParticleSystem spark;
    public static VacuumManager instance;
    VacuumAnimatorController VAC;

    [SerializeField] private GameObject vacuumMouth;
    [SerializeField] private GameObject InstantiatePos;

    private VacuumAction vacuumAction;


  float lastShoot;

  private void Awake()
  {
    VAC = GetComponent<VacuumAnimatorController>();
    instance = this;
  }

  // Start is called before the first frame update
  void Start()
    {
  
    }

    bool isShooting = false;

    void Update()
    {
        if (isShooting)
            return;

        if (Input.GetMouseButton(0))
        {
            Particle_Control_Suck.instance.PlaySuckPS(true);
            SoundManager.instance.PlayVacuum();
            VAC.Suck();

            vacuumAction = VacuumAction.Suck;
        }
        else if (Input.GetMouseButtonUp(0))
        {
            Particle_Control_Suck.instance.PlaySuckPS(false);
            VAC.StopSuck();
            SoundManager.instance.StopVacuum();
            vacuumAction = VacuumAction.None;

        }
    else if (Input.GetMouseButtonDown(1) && Time.realtimeSinceStartup > lastShoot + 0.5f)
        {
            
            // A right click counts only when the left button is neither held nor just released,
            // and at least 0.5 seconds after the last shot.
            VAC.Shoot();
            vacuumAction = VacuumAction.Shoot;

      lastShoot = Time.realtimeSinceStartup;

    }
  }

  private void FixedUpdate()
  {
    if (isShooting)
      return;

    switch (vacuumAction)
    {
        case VacuumAction.Suck:
          foreach (var pair in vaccumObjectList)
          {
            ObjectProperties currentObject = pair.Key;
            Vector3 forceToMouth = vacuumMouth.transform.position - currentObject.transform.position;
            float distance = forceToMouth.sqrMagnitude;

                    // The pull's size is 50 divided by the distance: 2 units away gives 50 × 2 / 4
                    // = 25. The 0.25 floor caps it at 100 within half a unit.
                    distance = (distance < 0.25f) ? 0.25f : distance;
            

            currentObject.BeSucked(forceToMouth / distance * 50);
          }
          break;
        case VacuumAction.Shoot:
          foreach (var pair in vaccumObjectList)
          {
            ObjectProperties currentObject = pair.Key;
            if(currentObject is OpenObjectProperties openObject)
            {
              openObject.BeShoot();
            }
            
          }
          // Starting the coroutine sets isShooting at once, so later physics steps return early
          // until shootEach resets vacuumAction.
          StartCoroutine(shootEach());
          break;

      default:
            break;
    }
  }

  IEnumerator shootEach()
  {
    isShooting = true;

    // Walking from the end fires the newest stored object first, one every 0.05 seconds.
    for (int i = objectInVacuum.Count - 1; i >= 0; --i)
    {
      ObjectProperties currentObj = objectInVacuum[i];

      VAC.Shoot();
      SoundManager.instance.PlayShootSound();
      lastShoot = Time.realtimeSinceStartup;
      currentObj.gameObject.SetActive(true);
      currentObj.transform.position = InstantiatePos.transform.position;

            if (currentObj.rb != null)
            {
                currentObj.rb.AddForce(this.transform.forward * 6 + new Vector3(0, 3, 0), ForceMode.Impulse);
                // The player's current speed is added as a velocity change, so shots carry the
                // player's motion.
                currentObj.rb.AddForce(PlayerMovement.instance.speed, ForceMode.VelocityChange);
            }
      

      yield return new WaitForSeconds(0.05f);
    }

    // vacuumAction returns to None so the next physics step does not start another volley.
    objectInVacuum = new List<ObjectProperties>();
    vacuumAction = VacuumAction.None;
    isShooting = false;
  }

	public void AddObject(ObjectProperties other)
	{
        // Objects whose isSuckable2 is cleared, as the bin does, are never tracked.
        if (other == null || !other.isSuckable2)
            return;

		if(vaccumObjectList.ContainsKey(other))
		{
			vaccumObjectList[other]++;
		}
		else
		{
			vaccumObjectList.Add(other, 1);
		}
	}

	public void RemoveObject(ObjectProperties other)
	{
		if (other == null || !vaccumObjectList.ContainsKey(other))
			return;

		vaccumObjectList[other]--;
		if(vaccumObjectList[other] <= 0)
			vaccumObjectList.Remove(other);
	}

	public void SuckObject(ObjectProperties other)
	{
		HideObject(other);
	}

	
	IEnumerator SuckObjectWait(ObjectProperties other)
	{
        float finishTime = Time.realtimeSinceStartup + 5f;

		other.transform.SetParent(vacuumMouth.transform);
		Destroy(other.rb);
		
        while(Time.realtimeSinceStartup < finishTime)
        {
            yield return new WaitForFixedUpdate();
            if (vacuumAction != VacuumAction.Suck)
            {
                yield return null;
            }
        }

        HideObject(other);
	}

  public void HideObject(ObjectProperties other)
  {

    // OnTriggerStay calls this every physics step, so these checks make repeats harmless: only
    // while sucking, only suckable objects, never one already stored.
    if (other == null || vacuumAction != VacuumAction.Suck || !other.isSuckable ||objectInVacuum.Contains(other))
    {
      return;
    }

    // play vocal
    SoundManager.instance.PlaySuckSound();
    Particle_Control_Suck.instance.PlaySuckObjPS();

    // A jar with room absorbs stored non-jar objects for a point each before being stored itself;
    // a size-5 jar holding 3 takes two and then recurses.
    if (other is JarProperties jar && jar.objectsContain.Count < jar.JarMaxContainSize)
    {
      // A copy is iterated because the loop removes entries from objectInVacuum.
      List<ObjectProperties> storedObjects = new List<ObjectProperties>(objectInVacuum);
      foreach ( ObjectProperties storedObject in storedObjects)
      {
        if(storedObject is JarProperties)
        {
          continue;
        }

        PlayerManager.instance.AddScore(1);


        objectInVacuum.Remove(storedObject);

        storedObject.gameObject.SetActive(true);
        jar.objectsContain.Add(storedObject);
        storedObject.transform.SetParent(jar.transform);
        // Random offset within ±0.3 per axis inside the jar; removing the rigidbody lets it ride
        // with the jar.
        storedObject.transform.localPosition = new Vector3(Random.Range(-sphereSize, sphereSize), Random.Range(-sphereSize, sphereSize), Random.Range(-sphereSize, sphereSize));
        Destroy(storedObject.rb);

        // Once the jar is full the recursive call takes the else branch and stores the jar like
        // any object.
        if (jar.objectsContain.Count >= jar.JarMaxContainSize)
        {
          HideObject(other);
          return;
        }
      }

      objectInVacuum.Add(jar);
      other.gameObject.SetActive(false);
      other.rb.velocity = new Vector3();
      other.rb.angularVelocity = new Vector3();

      if (vaccumObjectList.ContainsKey(other))
        vaccumObjectList.Remove(other);
    }
    else
    {
      bool isAdded = false;
            // A plain object goes into the first stored jar with room for a point; a jar, or an
            // object with no room anywhere, is stored and deactivated.
            if (!(other is JarProperties))
            {
                foreach ( ObjectProperties storedObject in objectInVacuum)
                {
                    if(storedObject is JarProperties storedJar)
                    {
                        if(storedJar.objectsContain.Count < storedJar.JarMaxContainSize)
                        {
                            isAdded = true;

                            storedJar.objectsContain.Add(other);
                            other.transform.SetParent(storedJar.transform);
                            other.transform.localPosition = new Vector3(Random.Range(-sphereSize, sphereSize), Random.Range(-sphereSize, sphereSize), Random.Range(-sphereSize, sphereSize));
                            Destroy(other.rb);
                            PlayerManager.instance.AddScore(1);

                            break;
                        }
                        
                    }
                }
            }

            if (!isAdded)
            {
                objectInVacuum.Add(other);
                other.gameObject.SetActive(false);
                other.rb.velocity = new Vector3();
                other.rb.angularVelocity = new Vector3();
            }
            // Removing stored objects from the in-range map stops FixedUpdate from pulling them.
            if (vaccumObjectList.ContainsKey(other))
				vaccumObjectList.Remove(other);
		} 
    }
}
