/*
 * Moves a rigidbody along a constant-acceleration path that starts at S0 with velocity V0. Start
 * first corrects A into Ae so that the path reaches Sf. FixedUpdate then sets the position from
 * the closed-form formula on each physics step. Restart rewinds only the clock and leaves Ae as
 * Start computed it.
 */
using UnityEngine;

public class Ball : MonoBehaviour
{
    private Rigidbody _rb;

    private float _timeElapsed;

    public Vector3 S0 { get; set; }
    public Vector3 V0 { get; set; }
    public Vector3 A { get; set; }
    public float SpinDirection { get; set; }

    public Vector3 Sf { get; set; }
    public Vector3 Ae { get; set; }

    public float errorThreshold;
    public int maxIterations;

    private void Start()
    {
        _rb = gameObject.GetComponent<Rigidbody>();
        _rb.rotation = Quaternion.Euler(0, 0, SpinDirection);
        _rb.position = S0;

        Ae = A;
        Vector3 error = Vector3.positiveInfinity;

        // Each pass solves for the time when z reaches Sf.z and adds the whole miss at that time
        // to Ae. The loop stops early once the miss is under errorThreshold.
        for (int i = 0; i < maxIterations; i++)
        {
            float a = 0.5f * Ae.z;
            float b = V0.z;
            float c = S0.z - Sf.z;

            float discriminant = b * b - 4f * a * c;

            float t;
            if (discriminant < 0f)
            {
                t = float.PositiveInfinity;
            }
            else
            {
                t = (-b - Mathf.Sqrt(discriminant)) / (2 * a);
            }

            Vector3 s = S0 + V0 * t + 0.5f * Ae * t * t;

            error = Sf - s;
            Ae += error;

            if (error.magnitude < errorThreshold)
            {
                break;
            }
        }

        Debug.Log($"Error in ball's position when crossing home plate: {error.magnitude}");
    }

    private void FixedUpdate()
    {
        _timeElapsed += Time.deltaTime;

        _rb.position = S0 + V0 * _timeElapsed + Ae * (0.5f * _timeElapsed * _timeElapsed);
    }

    public void Restart()
    {
        _timeElapsed = 0;
    }
}
