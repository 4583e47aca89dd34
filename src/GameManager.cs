/*
 * Runs one pitch replay. RunProgram turns the command-line pitch data into metric start and target
 * states, sizes the strike zone, and hands the states to the ball, which it leaves disabled.
 * Update then counts down ballWaitTime on screen and enables the ball. Once the ball's z is no
 * greater than the strike zone's, Update drops a marker ball at the target point. After a further
 * endWaitTime seconds it shows the restart button, and pressing it calls RunProgram again.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class GameManager : MonoBehaviour
{
    public float ballWaitTime;
    public int endWaitTime;

    public Ball ball;
    public GameObject dupBall;
    public GameObject strikeZone;
    public TextMeshProUGUI tmp;
    public Button restartButton;
    private PitchData pitchData;

    private float ballWaitingFor;

    private Vector3 ballEndPos;

    private float endedFor;

    private bool isRunning = false;

    /// <summary>
    /// Needs pitchData from Awake. Every per-run timer and flag is reset here, so each call starts
    /// a fresh replay.
    /// </summary>
    public void RunProgram()
    {
        isRunning = true;
        ballWaitingFor = 0;
        endedFor = 0;
        dupBall.SetActive(false);
        restartButton.GetComponentInChildren<TextMeshProUGUI>().text = "Restart";
        restartButton.gameObject.SetActive(false);
        tmp.enabled = true;

        // Parse float values into instances of Vector3 (usable in Unity)
        float top = FtToM(pitchData.StrikeZoneTop);
        float bot = FtToM(pitchData.StrikeZoneBot);
        // Only the y scale and the height change, so the zone spans bot to top. For example, top
        // 3.5 ft and bot 1.5 ft become 1.067 m and 0.457 m, giving a height of 0.610 m centred at
        // 0.762 m.
        float newScaleY = top - bot;

        Transform strikeZoneTransform = strikeZone.GetComponent<MeshRenderer>().transform;
        Vector3 strikeZoneScaleOld = strikeZoneTransform.localScale;
        strikeZoneTransform.localScale = new Vector3(strikeZoneScaleOld.x, newScaleY, strikeZoneScaleOld.z);

        Vector3 strikeZonePosOld = strikeZoneTransform.position;
        strikeZoneTransform.position = new Vector3(strikeZonePosOld.x, bot + (newScaleY / 2), strikeZonePosOld.z);

        // The data's second and third axes are swapped, so its Z component fills Unity's y slot
        // and its Y fills z.
        Vector3 s50 = new(FtToM(pitchData.X50), FtToM(pitchData.Z50), FtToM(pitchData.Y50));
        Vector3 v50 = new(FtToM(pitchData.Vx50), FtToM(pitchData.Vz50), FtToM(pitchData.Vy50));
        Vector3 a50 = new(FtToM(pitchData.Ax50), FtToM(pitchData.Az50), FtToM(pitchData.Ay50));

        float z0 = FtToM(60.5f - pitchData.Extension);

        // 0 = 0.5 * a * t ^ 2 + v * t + (s50.z - z0)
        float a = 0.5f * a50.z;
        float b = v50.z;
        float c = s50.z - z0;

        float discriminant = b * b - 4 * a * c;

        float t;
        if (discriminant < 0)
        {
            t = Mathf.Infinity;
        }
        else
        {
            t = (-b - Mathf.Sqrt(discriminant)) / (2 * a);
        }

        // Extrapolates x, y and the velocity to the time t found for z0, which gives the state at
        // that depth.
        float x0 = s50.x + v50.x * t + 0.5f * a50.x * t * t;
        float y0 = s50.y + v50.y * t + 0.5f * a50.y * t * t;

        Vector3 s0 = new(x0, y0, z0);
        Vector3 v0 = v50 + a50 * t;

        ballEndPos = new(FtToM(pitchData.X0), FtToM(pitchData.Z0), FtToM(1.417f));

        ball.S0 = s0;
        ball.V0 = v0;
        ball.A = a50;
        ball.Sf = ballEndPos;
        ball.SpinDirection = pitchData.SpinDirection;

        // Placing the rigidbody and zeroing the ball's clock shows the ball at s0 during the
        // countdown. Disabling it stops FixedUpdate until Update enables it.
        ball.GetComponent<Rigidbody>().position = s0;
        ball.Restart();
        ball.enabled = false;
    }

    void Awake()
    {
        var args = System.Environment.GetCommandLineArgs();
        pitchData = new PitchData(args, 1);
    }

    void Update()
    {
        if (!isRunning)
        {
            return;
        }

        ballWaitingFor += Time.deltaTime;

        float timeRemaining = ballWaitTime - ballWaitingFor;

        if (ballWaitingFor >= ballWaitTime && endedFor <= endWaitTime)
        {
            ball.enabled = true;
            tmp.enabled = false;
            restartButton.gameObject.SetActive(false);
        }
        else
        {
            tmp.text = $"{timeRemaining:0.00}";
            return;
        }

        if (ball.transform.position.z > strikeZone.transform.position.z)
        {
            return;
        }

        if (!dupBall.activeSelf)
        {
            dupBall.SetActive(true);
            dupBall.transform.position = ballEndPos;
        }

        endedFor += Time.deltaTime;

        if (endedFor > endWaitTime)
        {
            restartButton.gameObject.SetActive(true);
            isRunning = false;
        }
    }

    private static float FtToM(float ft)
    {
        return ft / 3.28084f;
    }

    private static readonly int ColorPropertyId = Shader.PropertyToID("_Color");
}
