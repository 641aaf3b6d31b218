using UnityEngine;
using Random = UnityEngine.Random;

public class MainMenuBallAutoShooter : MonoBehaviour
{
    private BallScript ballScript;
    private TrailRenderer trail;
    //times how long between auto shots are taken
    public float shootDelay = 3;
    //The amount of spread each shot can possibly be offset 
    public float offsetRange;
    public float rotOffsetRange;
    //the amount of force it can be hit at
    [Range(0f, 1f)]
    public float minShootForce;
    [Range(0f, 1f)]
    public float maxShotForce;
    private Vector3 startPos;
    private Vector3 startRot;
    private float time = 0;
    // Start is called before the first frame update
    void Start()
    {

        ballScript = GetComponent<BallScript>();
        trail = GetComponent<TrailRenderer>();
        startPos = transform.position;
        startRot = transform.rotation.eulerAngles;
    }

    // Update is called once per frame
    void Update()
    {
        time += Time.deltaTime;
        if (time > shootDelay)
        {
            ResetBall();
            Shootball();
            time = 0;
        }
    }
    /// <summary>
    /// Shoots the ball
    /// </summary>
    void Shootball()
    {
        ballScript.HitBall(Random.Range(minShootForce, maxShotForce));
    }
    /// <summary>
    /// Clears the trail and offset its position and Rot
    /// </summary>
    void ResetBall()
    {
        trail.Clear();
        transform.position = (startPos + (Random.Range(-offsetRange, offsetRange) * transform.right));
        transform.rotation = Quaternion.Euler(startRot + (Random.Range(-rotOffsetRange, rotOffsetRange) * Vector3.up));
        trail.Clear();
    }
}
