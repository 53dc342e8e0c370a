/*
 * Moves and aims the player in FixedUpdate. Vertical mouse motion tilts the camera and vacuum, and
 * horizontal motion turns the body. WASD accelerates a velocity that is capped or decayed and then
 * added to the position. Footsteps play while any movement key is held and stop otherwise.
 */
using UnityEngine;

public class PlayerMovement : MonoBehaviour
{
  [SerializeField] private float maxSpeed;
  [SerializeField] private float walkForce;
  [SerializeField] private Camera camera;
  [SerializeField] private GameObject vacuum, vacuum2;

  [SerializeField] private Vector2 rotateSpeed;
  public Vector3 speed;

  public static PlayerMovement instance;

  private void Awake()
  {
    instance = this;
    Cursor.lockState = CursorLockMode.Locked;
    Cursor.visible = false;
  }

  void Start()
  {

  }

  void Update()
  {


  }

  private void FixedUpdate()
  {
    // The camera pitches about its own position at three quarters of the rate at which the vacuum
    // swings around the player.
    camera.transform.RotateAround(camera.transform.position, transform.right, -Input.GetAxis("Mouse Y") * rotateSpeed.y * 0.75f * Time.fixedDeltaTime);
    vacuum2.transform.RotateAround(transform.position, transform.right, -Input.GetAxis("Mouse Y") * rotateSpeed.y * Time.fixedDeltaTime);

    transform.Rotate(new Vector3(0, Input.GetAxis("Mouse X"), 0) * Time.fixedDeltaTime * rotateSpeed.x);


    Vector3 moveVectorLocal = new Vector3();
    if (Input.GetKey(KeyCode.W))
    {
      moveVectorLocal += transform.forward;
    }
    if (Input.GetKey(KeyCode.A))
    {
      moveVectorLocal += -transform.right;
    }
    if (Input.GetKey(KeyCode.S))
    {
      moveVectorLocal += -transform.forward;
    }
    if (Input.GetKey(KeyCode.D))
    {
      moveVectorLocal += transform.right;
    }

    // Voice
    #region voice
    if (Input.GetKey(KeyCode.W) || Input.GetKey(KeyCode.A) || Input.GetKey(KeyCode.S) || Input.GetKey(KeyCode.D))
    {
      SoundManager.instance.PlayFootStepVoid();
    }
    else
    {
      SoundManager.instance.StopFootStep();
    }
    #endregion

    // Dropping the vertical part before normalizing keeps diagonal input as fast as straight
    // input; with no keys the zero vector stays zero.
    moveVectorLocal = new Vector3(moveVectorLocal.x, 0, moveVectorLocal.z);
    moveVectorLocal = moveVectorLocal.normalized * walkForce * Time.fixedDeltaTime;

    // Only one branch below runs each step: at the cap speed is not decayed, below it shrinks 5%
    // per step, and under about 0.03 it snaps to zero.
    speed += moveVectorLocal;

    // Cap speed
    if (speed.sqrMagnitude > maxSpeed * maxSpeed)
    {
      speed = speed / speed.magnitude * maxSpeed;
    }
    else if (speed.sqrMagnitude < 0.001f)
    {
      speed = new Vector3();
    }
    else
    {
      speed *= 0.95f;
    }
    transform.position += speed * Time.fixedDeltaTime;
  }


}
