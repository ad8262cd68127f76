/*
 * Flies this object forward along world Z every frame and steers a child flyer with the arrow
 * keys. Up and Down pitch the flyer on local X and move it vertically. Right and Left roll it on
 * local Z and move it sideways. Each movement is kept inside a small local box, and once the flyer
 * reaches an edge of that box, this object's own world position moves instead, within wider
 * bounds. When neither key of a pair is held, the matching angle eases back to zero, and the
 * contact handlers only write to the log.
 */
using UnityEngine;

public class PlayerMovement : MonoBehaviour
{
    /// <summary>
    /// World units per second added to z each frame. It is scaled by Time.deltaTime, so the speed
    /// does not depend on frame rate.
    /// </summary>
    private float moveSpeed = 80f;

    /// <summary>
    /// Child whose local position and rotation are steered. It must be assigned, since Update reads
    /// its transform every frame.
    /// </summary>
    public GameObject flyer;
    private float flyerHorizontalSpeed = 30;
    private float flyerVerticalSpeed = 10;
    /// <summary>
    /// Rotation speeds are degrees per second. The Min and Max pairs bound pitch and roll in signed
    /// degrees, so -40 to 40 allows 40 degrees of roll either way.
    /// </summary>
    private float flyerHorizontalRotateSpeed = 120;
    private float flyerHorizontalRotateMax = 40;
    private float flyerHorizontalRotateMin = -40;
    private float flyerVerticalRotateSpeed = 120;
    private float flyerVerticalRotateMax = 35;
    private float flyerVerticalRotateMin = -35;

    /// <summary>
    /// Bounds on the flyer's local position relative to this object, with x for horizontal and y
    /// for vertical.
    /// </summary>
    private float limitHorizontalMin = -10;
    private float limitHorizontalMax = 10;
    private float limitVerticalMax = 3f;
    private float limitVerticalMin = -2f;

    /// <summary>
    /// Bounds on this object's world x and y. They are only checked once the flyer has reached its
    /// local bound in the same direction.
    /// </summary>
    private float cameraLimitHorizontalMin = -150f;
    private float cameraLimitHorizontalMax = 150f;
    private float cameraLimitVerticalMax = 40f;
    private float cameraLimitVerticalMin = 10f;

    /// <summary>
    /// Scratch values for the return-to-level step, used only within one Update.
    /// </summary>
    private float newAngleX;
    private float newAngleZ;


    // Start is called before the first frame update
    void Start()
    {

    }

    /// <summary>
    /// Logging only; no game state changes on contact.
    /// </summary>
    void OnCollisionEnter(Collision collision)
    {
        Debug.Log("!!!");

    }

    void OnTriggerEnter(Collider collider)
    {
        Debug.Log("!!!");
        Debug.Log(collider.gameObject.name);

    }

    // Update is called once per frame
    void Update()
    {
        //Player forward straight
        transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.z + moveSpeed * Time.deltaTime);




        //flyer angle
        if (Input.GetKey(KeyCode.UpArrow))
        {
            // localEulerAngles reports angles from 0 to 360, so a value of 180 or more is a
            // negative tilt. For example, 350 is read as -10 by subtracting 360 before it is
            // compared with the signed limits.
            if (flyer.transform.localEulerAngles.x < 180)
            {
                // The limit is tested before the step. With a step of 12 (120 degrees per second
                // at 0.1 s), an angle of 30 ends at 42, one step past the 35 maximum.
                if (flyer.transform.localEulerAngles.x < flyerVerticalRotateMax)
                {
                    flyer.transform.localEulerAngles = new Vector3(flyer.transform.localEulerAngles.x + flyerVerticalRotateSpeed * Time.deltaTime, flyer.transform.localEulerAngles.y, flyer.transform.localEulerAngles.z);

                }
            }
            else
            {
                // Subtracting 360 keeps the rotation continuous. At 350 with a step of 6, the new
                // x is -4, which is written back as a 356-degree rotation.
                if (flyer.transform.localEulerAngles.x - 360 < flyerVerticalRotateMax)
                {
                    flyer.transform.localEulerAngles = new Vector3(flyer.transform.localEulerAngles.x - 360 + flyerVerticalRotateSpeed * Time.deltaTime, flyer.transform.localEulerAngles.y, flyer.transform.localEulerAngles.z);

                }
            }

            //flyer movement
            if (flyer.transform.localPosition.y < limitVerticalMax)
            {
                // The flyer rises inside its local box first. Only at the top edge does the else
                // branch lift the whole object instead.
                flyer.transform.localPosition = new Vector3(flyer.transform.localPosition.x, flyer.transform.localPosition.y + flyerVerticalSpeed * Time.deltaTime, flyer.transform.localPosition.z);
            }
            else
            {

                // World y is kept between 10 and 40. As with the angles, the bound is checked
                // before the step, so it may be passed by one frame's movement.
                if (transform.position.y < cameraLimitVerticalMax)
                {
                    transform.position = new Vector3(transform.position.x, transform.position.y + flyerVerticalSpeed * Time.deltaTime, transform.position.z);
                }
            }

        }

        // Mirrors the Up branch: pitch decreases toward -35, and descent moves the flyer and then
        // this object downward.
        if (Input.GetKey(KeyCode.DownArrow))
        {
            if (flyer.transform.localEulerAngles.x < 180)
            {
                if (flyer.transform.localEulerAngles.x > flyerVerticalRotateMin)
                {
                    flyer.transform.localEulerAngles = new Vector3(flyer.transform.localEulerAngles.x - flyerVerticalRotateSpeed * Time.deltaTime, flyer.transform.localEulerAngles.y, flyer.transform.localEulerAngles.z);

                }
            }
            else
            {
                if (flyer.transform.localEulerAngles.x - 360 > flyerVerticalRotateMin)
                {
                    flyer.transform.localEulerAngles = new Vector3(flyer.transform.localEulerAngles.x - 360 - flyerVerticalRotateSpeed * Time.deltaTime, flyer.transform.localEulerAngles.y, flyer.transform.localEulerAngles.z);

                }
            }
            //flyer movement
            if (flyer.transform.localPosition.y > limitVerticalMin)
            {
                flyer.transform.localPosition = new Vector3(flyer.transform.localPosition.x, flyer.transform.localPosition.y - flyerVerticalSpeed * Time.deltaTime, flyer.transform.localPosition.z);
            }
            else
            {
                if (transform.position.y > cameraLimitVerticalMin)
                {
                    transform.position = new Vector3(transform.position.x, transform.position.y - flyerVerticalSpeed * Time.deltaTime, transform.position.z);
                }
            }
        }

        // Right rolls positive on z and shifts right, using the same 0 to 360 unwrapping as for
        // pitch.
        if (Input.GetKey(KeyCode.RightArrow))
        {
            if (flyer.transform.localEulerAngles.z < 180)
            {
                if (flyer.transform.localEulerAngles.z < flyerHorizontalRotateMax)
                {
                    flyer.transform.localEulerAngles = new Vector3(flyer.transform.localEulerAngles.x, flyer.transform.localEulerAngles.y, flyer.transform.localEulerAngles.z + flyerHorizontalRotateSpeed * Time.deltaTime);
                }
            }
            else
            {
                if (flyer.transform.localEulerAngles.z - 360 < flyerHorizontalRotateMax)
                {
                    flyer.transform.localEulerAngles = new Vector3(flyer.transform.localEulerAngles.x, flyer.transform.localEulerAngles.y, flyer.transform.localEulerAngles.z - 360 + flyerHorizontalRotateSpeed * Time.deltaTime);

                }
            }
            //flyer movement
            if (flyer.transform.localPosition.x < limitHorizontalMax)
            {
                flyer.transform.localPosition = new Vector3(flyer.transform.localPosition.x + flyerHorizontalSpeed * Time.deltaTime, flyer.transform.localPosition.y, flyer.transform.localPosition.z);

            }
            else
            {
                if (transform.position.x < cameraLimitHorizontalMax)
                {
                    transform.position = new Vector3(transform.position.x + flyerHorizontalSpeed * Time.deltaTime, transform.position.y, transform.position.z);
                }
            }


        }

        // Mirrors the Right branch, rolling negative and moving toward x of -10 locally, then -150
        // in world space.
        if (Input.GetKey(KeyCode.LeftArrow))
        {
            if (flyer.transform.localEulerAngles.z < 180)
            {
                if (flyer.transform.localEulerAngles.z > flyerHorizontalRotateMin)
                {
                    flyer.transform.localEulerAngles = new Vector3(flyer.transform.localEulerAngles.x, flyer.transform.localEulerAngles.y, flyer.transform.localEulerAngles.z - flyerHorizontalRotateSpeed * Time.deltaTime);

                }
            }
            else
            {
                if (flyer.transform.localEulerAngles.z - 360 > flyerHorizontalRotateMin)
                {
                    flyer.transform.localEulerAngles = new Vector3(flyer.transform.localEulerAngles.x, flyer.transform.localEulerAngles.y, flyer.transform.localEulerAngles.z - 360 - flyerHorizontalRotateSpeed * Time.deltaTime);

                }
            }
            //flyer movement
            if (flyer.transform.localPosition.x > limitHorizontalMin)
            {
                flyer.transform.localPosition = new Vector3(flyer.transform.localPosition.x - flyerHorizontalSpeed * Time.deltaTime, flyer.transform.localPosition.y, flyer.transform.localPosition.z);

            }
            else
            {
                if (transform.position.x > cameraLimitHorizontalMin)
                {
                    transform.position = new Vector3(transform.position.x - flyerHorizontalSpeed * Time.deltaTime, transform.position.y, transform.position.z);
                }
            }

        }

        // With no vertical key held, pitch eases back toward level, using
        // flyerHorizontalRotateSpeed as its rate.
        if (!Input.GetKey(KeyCode.UpArrow) && !Input.GetKey(KeyCode.DownArrow))
        {
            // An exact comparison works here because the clamps below write exactly 0 once level
            // is reached.
            if (flyer.transform.localEulerAngles.x != 0)
            {
                if (flyer.transform.localEulerAngles.x < 180)
                {
                    // A positive tilt steps down and clamps at 0. For example, 5 minus a step of 6
                    // would be -1 and becomes 0.
                    newAngleX = flyer.transform.localEulerAngles.x - flyerHorizontalRotateSpeed * Time.deltaTime;
                    if (newAngleX < 0) newAngleX = 0;
                }
                else
                {
                    // A negative tilt, stored as 180 to 360, steps up toward 360 and snaps to 0
                    // once past it. For example, 355 plus 6 is 361, which becomes 0.
                    newAngleX = flyer.transform.localEulerAngles.x + flyerHorizontalRotateSpeed * Time.deltaTime;
                    if (newAngleX > 360) newAngleX = 0;
                }

                flyer.transform.localEulerAngles = new Vector3(newAngleX, flyer.transform.localEulerAngles.y, flyer.transform.localEulerAngles.z);

            }
        }

        // Roll gets the same easing when neither Left nor Right is held.
        if (!Input.GetKey(KeyCode.RightArrow) && !Input.GetKey(KeyCode.LeftArrow))
        {

            if (flyer.transform.localEulerAngles.z != 0)
            {
                if (flyer.transform.localEulerAngles.z < 180)
                {
                    newAngleZ = flyer.transform.localEulerAngles.z - flyerHorizontalRotateSpeed * Time.deltaTime;
                    // Same clamp as for pitch: a roll of 3 with a step of 6 lands on 0 instead of
                    // -3.
                    if (newAngleZ < 0) newAngleZ = 0;
                }
                else
                {
                    newAngleZ = flyer.transform.localEulerAngles.z + flyerHorizontalRotateSpeed * Time.deltaTime;
                    if (newAngleZ > 360) newAngleZ = 0;
                }

                // Only z is replaced, so the pitch set earlier in this frame is kept.
                flyer.transform.localEulerAngles = new Vector3(flyer.transform.localEulerAngles.x, flyer.transform.localEulerAngles.y, newAngleZ);

            }
        }
    }
}
