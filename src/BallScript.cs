/*
 * Drives a golf ball's shot cycle. While the ball is at rest it turns to face the orbit camera's
 * yaw; a power-bar fire event then calls HitBall, which plays a sound graded by power and starts a
 * coroutine that applies the impulse when that clip reaches its loudest sample. Update watches the
 * ball's speed, and once the ball has stayed slow for a second of game time, StopBall freezes it,
 * shows the aimer and asks GameScript about remaining shots or failure. Start must run first: it
 * caches the clip delays, the GameScript and the Rigidbody, and LateStart enables movement one
 * second later.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;

public class BallScript : MonoBehaviour
{
    [Header("Effects")] public GameObject BallHitEffect;

    public GameObject wallHitEffect;
    public ForceMode forceMode;
    public Rigidbody rb;
    public float ballPower;
    public bl_CameraOrbit cam;
    public bool enableAimer;
    public GameObject AimingObject;

    /// <summary>
    /// Found once in Start; in main-menu scenes StopBall and HitBall never touch it.
    /// </summary>
    GameScript m_gameScript = null;
    /// <summary>
    /// Stays false until LateStart's one-second wait ends, so Update does nothing before then.
    /// </summary>
    bool canMove = false;
    /// <summary>
    /// Rotation recorded at the moment of launch; only getBallRotation reads it.
    /// </summary>
    Quaternion m_ballRotation;
    /// <summary>
    /// Where the last shot began, set in HitBall; Respawn moves the ball back here.
    /// </summary>
    Vector3 m_deafultPos;
    /// <summary>
    /// Rotation at the last shot start; StopBall restores it, so the ball always settles upright in
    /// that heading.
    /// </summary>
    Quaternion m_deafultRot;

    [Space]
    [Header("Hit Settings")]
    public AudioClip wallHitAC;
    [Space]
    public AudioClip fullPowerClip;
    public AudioClip halfPowerClip;
    public AudioClip lowPowerClip;
    public AudioClip hitObjHard;
    public AudioClip hitObjMedium;
    public AudioClip hitObjSoft;
    public AudioClip bounceSound;
    public AudioClip zoomSound;

    [Space]
    float fullPowerShotDelay;
    float halfPOwerShotDelay;
    float lowPowerShotDelay;
    /// <summary>
    /// True between HitBall starting DoDelayedShot and the impulse being applied.
    /// </summary>
    bool isShotInProgress = false;

    /// <summary>
    /// Seconds of game time the ball must stay slow before it is stopped; reset to 1 whenever it
    /// speeds up.
    /// </summary>
    public float stopCoolDownTimer = 1;
    public bool moving = false;
    public AudioSource audioSource;

    bool isInMainMenu = false;

    // Use this for initialization
    public void Start()
    {
        // Substring match, so any scene whose name contains MainMenu counts as the main menu.
        isInMainMenu = SceneManager.GetActiveScene().name.Contains("MainMenu");

        audioSource = GetComponent<AudioSource>();
        // A null clip gives a delay of 0, so that shot fires at once.
        fullPowerShotDelay = GetAudioSamplePeak(fullPowerClip);
        halfPOwerShotDelay = GetAudioSamplePeak(halfPowerClip);
        lowPowerShotDelay = GetAudioSamplePeak(lowPowerClip);
        Debug.Log("Shot Delay full=" + fullPowerShotDelay + " half" + halfPOwerShotDelay + " low=" + lowPowerShotDelay);

        //Position at level start
        m_deafultPos = transform.position;
        m_deafultRot = transform.rotation;

        //Track game script
        m_gameScript = (GameScript)FindObjectOfType(typeof(GameScript));

        //Track RB
        rb = GetComponent<Rigidbody>();

        //Make sure the ball is stopped
        StopBall();
        Debug.Log("In The Ball Script Start");
        // Subscribing to the power bar waits a second here instead of happening in Start.
        StartCoroutine(LateStart());

        CreateAimer();
    }

    /// <summary>
    /// Sets the launch heading; once LateStart finds the camera, Update replaces the yaw while the
    /// ball is at rest.
    /// </summary>
    public void Setup()
    {

        if (SceneManager.GetActiveScene().name.Contains("TownBuilder"))
        {
            Debug.Log("BallScript: Sertting bal direction");
            transform.forward = FindObjectOfType<StartTrackTagger>().gameObject.transform.forward;
        }
        else
        {
            transform.forward = GameObject.FindWithTag("BallPosition").transform.forward;
        }
    }

    public void CreateAimer()
    {
        // The instance replaces the AimingObject field below, so later ToggleAimer calls act on
        // this child and not on the prefab.
        var displayObj = Instantiate(AimingObject, transform.position, Quaternion.identity);
        displayObj.transform.parent = transform;
        displayObj.transform.forward = -transform.forward;
        // Moves the aimer 12 units along its local z, relative to the ball it is now parented to.
        displayObj.transform.localPosition = new Vector3(displayObj.transform.localPosition.x, displayObj.transform.localPosition.y, displayObj.transform.localPosition.z + 12f);
        displayObj.name = "Trail";
        AimingObject = displayObj;
    }

    public void ToggleAimer(bool value)
    {
        enableAimer = value;
        AimingObject.SetActive(value);
    }

    public IEnumerator LateStart()
    {
        //Wait for the script to start
        //Subscribe to the fire button
        yield return new WaitForSeconds(1f);
        Debug.Log("Found the " + FindObjectOfType<PowerBarController>());

        // The main menu never subscribes, so the power bar cannot fire shots there.
        if (!isInMainMenu)
            m_gameScript.powerBar.onFireBall += HitBall;
        Debug.Log("Subing");

        //Track the camera
        cam = FindObjectOfType<bl_CameraOrbit>();

        //Allow movement
        canMove = true;
        Debug.Log("The Ball Can Now Move");
    }

    public bool IsInAir()
    {
        Vector3 fwd = transform.TransformDirection(Vector3.down);

        if (Physics.Raycast(transform.position, fwd, out hit, 5))
            print("We are on the floor");

        Debug.DrawLine(transform.position, hit.point, Color.red, 100f);
        return true;
    }

    RaycastHit hit;
    // Update is called once per frame
    public void Update()
    {
        if (canMove)
        {
            //Rotate the ball direction with the camera when not up
            if ((cam != null) && (!moving))
            {
                // Only yaw follows the camera, so transform.forward, which is the shot direction,
                // points where the camera looks.
                transform.eulerAngles = new Vector3(transform.eulerAngles.x, cam.transform.eulerAngles.y, transform.eulerAngles.z);
            }

            //If speed reduces to 0, stop the ball
            if (rb.velocity.magnitude <= 1.75f && moving)
            {
                // Uses scaled time: under SlowMo's 0.2 time scale the one-second countdown takes
                // five real seconds.
                stopCoolDownTimer -= 1 * Time.deltaTime;

                if (stopCoolDownTimer <= 0)
                {
                    StopBall();
                }
            }
            else
            {
                // Any frame above 1.75, or any frame while the ball is not moving, refills the
                // timer.
                stopCoolDownTimer = 1;
            }
        }
    }

    /// <summary>
    /// Public entry point for other objects that need to stop the ball.
    /// </summary>
    public void DoStopBall()
    {
        StopBall();
    }

    private void StopBall()
    {
        rb.velocity = Vector3.zero;
        rb.angularVelocity = Vector3.zero;
        transform.rotation = m_deafultRot;
        // Freezing every axis keeps the resting ball fixed until DoDelayedShot clears the
        // constraints.
        rb.constraints = RigidbodyConstraints.FreezeAll;

        // Reset cool down
        stopCoolDownTimer = 1;

        Debug.Log("Stop Ball");
        ToggleAimer(true);
        moving = false;

        if (isInMainMenu)
            return;

        // Checked only at exactly 2 allowed shots, so the extra-shots offer appears once as the
        // count passes that value.
        if (m_gameScript.shotsAllowed == 2 && !m_gameScript.isLevelComplete)
        {
            Debug.Log("We should show the option for more moves.");
            DoozyUI.UIManager.ShowUiElement("ExtraShotsMenu", "LevelMenu");
            DoozyUI.UIManager.HideUiElement("PlayMenu", "LevelMenu");
        }

        // The level fails only when the ball has come to rest with no shots left and the level is
        // not complete.
        if (m_gameScript.shotsAllowed <= 0 && !m_gameScript.isLevelComplete)
        {
            m_gameScript.LevelFailed();
        }
    }

    public Quaternion getBallRotation()
    {
        return m_ballRotation;
    }

    public void HitBall(float currentForce)
    {
        // Power below 0.01 is treated as no shot and changes nothing.
        if (currentForce < 0.01f)
            return;

        // Rejects input while the ball is rolling or a delayed shot is pending, so one press
        // launches at most one shot.
        if (!moving && !isShotInProgress)
        {
            //Update deafult position
            m_deafultPos = transform.position;
            m_deafultRot = transform.rotation;

            moving = true;

            if (!isInMainMenu)
            {
                //Do Scoring stuff
                m_gameScript.currentNumberOfStrokes += 1;
                m_gameScript.UpdateShotsLeft();
            }

            //Play Sound
            var delay = 0f;
            if (GetComponent<AudioSource>() != null)
            {
                Debug.Log("Play Sound");
                // Bands are exclusive from the top, e.g. 0.6 gives the half-power clip and its
                // delay; 0.2 plays no clip and fires with no delay.
                if (currentForce > 0.85f)
                {
                    GetComponent<AudioSource>().PlayOneShot(fullPowerClip);
                    delay = fullPowerShotDelay;
                }
                else if (currentForce > 0.5)
                {
                    GetComponent<AudioSource>().PlayOneShot(halfPowerClip);
                    delay = halfPOwerShotDelay;
                }
                else if (currentForce > 0.25)
                {
                    GetComponent<AudioSource>().PlayOneShot(lowPowerClip);
                    delay = lowPowerShotDelay;
                }
            }


            //Spawn a hit effect if one is set
            if (BallHitEffect != null)
            {
                Instantiate(BallHitEffect, transform.position, Quaternion.identity);
            }

            StartCoroutine(DoDelayedShot(delay, currentForce));

            ToggleAimer(false);
        }
    }

    /// <summary>
    /// Waits until the clip's peak, then applies the impulse; isShotInProgress stays set until
    /// then, so HitBall ignores new shots meanwhile.
    /// </summary>
    IEnumerator DoDelayedShot(float delay, float currentForce)
    {
        isShotInProgress = true;
        yield return new WaitForSeconds(delay);

        // Impulse size is power times ballPower, e.g. 0.6 with a ballPower of 50 gives 30 along
        // the facing direction.
        rb.AddForce(this.transform.forward * currentForce * ballPower, ForceMode.Impulse);

        //Track ball rotation
        m_ballRotation = this.transform.rotation;

        //Unfreeze the ball
        rb.constraints = RigidbodyConstraints.None;
        // The stop timer ran down while the ball waited still; it starts again with the shot.
        stopCoolDownTimer = 1;

        isShotInProgress = false;
    }

    public void Respawn(string respawnReason)
    {
        // An unknown reason plays no effect, but the ball is still stopped and returned below.
        switch (respawnReason)
        {
            case ("water"):
                {
                    Instantiate(m_gameScript.splashSound, transform.position, Quaternion.identity);
                    m_gameScript.waterHazard.SetActive(true);
                    // Pops the water overlay to full size over 0.75 s, then shrinks it back to
                    // zero over another 0.75 s.
                    m_gameScript.waterHazard.transform.DOScale(1, .75f).SetEase(Ease.InBack).OnComplete(
                        () => { m_gameScript.waterHazard.transform.DOScale(0, .75f).SetEase(Ease.InBack); });
                    break;
                }
            case ("OutOfBounds"):
                {
                    Instantiate(m_gameScript.outOfBoundsSound, transform.position, Quaternion.identity);
                    m_gameScript.outOfBounds.SetActive(true);
                    m_gameScript.outOfBounds.transform.DOScale(1, .75f).SetEase(Ease.InBack).OnComplete(
                        () => { m_gameScript.outOfBounds.transform.DOScale(0, .75f).SetEase(Ease.InBack); });
                    break;
                }
        }

        // StopBall runs first so the ball is frozen and rotated back before it is moved to the
        // shot start.
        StopBall();
        transform.position = m_deafultPos;
        Debug.LogWarning(" Moving the ball to " + m_deafultPos);
    }

    public void Victory()
    {
        if (m_gameScript)
            m_gameScript.Victory();

        // A kinematic ball is left alone; otherwise the ball is stopped, which also runs the
        // shot-count checks.
        if (!rb.isKinematic)
            StopBall();
    }

    private float GetAudioSamplePeak(AudioClip clip)
    {
        float offset = 0;

        if (clip != null)
        {
            // Samples are interleaved by channel, so this holds every channel of the whole clip.
            var data = new float[clip.samples * clip.channels];
            var maxSampleValue = 0f;
            clip.GetData(data, 0);
            for (var c = 0; c < clip.channels; c++)
            {
                for (var i = c; i < data.Length; i += clip.channels)
                {
                    if (data[i] > maxSampleValue)
                    {
                        maxSampleValue = data[i];
                        // Integer division gives the frame index, and length over samples gives
                        // seconds per frame: a stereo clip at 44100 Hz peaking at i = 88200 gives
                        // frame 44100, which is 1 s.
                        offset = i / clip.channels * clip.length / clip.samples;
                    }
                }
            }
        }

        // A null clip, or one with no sample above zero, gives 0.
        return offset;
    }

    public void SlowMo()
    {
        Debug.Log("Our current speed is " + rb.velocity.magnitude);
        // If we are near the hole and going faster than 15, slow time down
        if (Vector3.Distance(transform.position, FindObjectOfType<HoleTagger>().transform.position) < 10)
        {
            if (rb.velocity.magnitude > 15)
            {
                Time.timeScale = 0.2f;
                Debug.Log("Slow MO!");
            }
        }


    }

    public void StopSlowMo()
    {
        Time.timeScale = 1;
    }

    void OnCollisionEnter(Collision collision)
    {
        foreach (ContactPoint contact in collision.contacts)
        {
            // Only a contact the ball is moving into or away from counts, and the break means each
            // collision plays at most one impact sound.
            if (Mathf.Abs(Vector3.Dot(rb.velocity, contact.normal)) > 0.5f)
            {
                // Relative speed picks the clip: above 45 hard, above 25 medium, otherwise no
                // impact sound.
                if (collision.relativeVelocity.magnitude > 45)
                {
                    audioSource.PlayOneShot(hitObjHard);
                }
                else if (collision.relativeVelocity.magnitude > 25)
                {
                    audioSource.PlayOneShot(hitObjMedium);
                }

                break;
            }
        }

        // Checked separately, so a FullBounce surface can add a bounce sound on top of an impact
        // sound.
        if (collision.collider.sharedMaterial != null && collision.collider.sharedMaterial.name.Contains("FullBounce"))
        {
            audioSource.PlayOneShot(bounceSound);
        }
    }

    public void PlayZoomSound()
    {
        audioSource.PlayOneShot(zoomSound);
    }
}
