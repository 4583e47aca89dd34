using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Does the engine's part for the pitch on the command line: makes the scene's objects, presses the
/// button whenever it shows, twice in all, and runs frames until it shows again, printing what the
/// screen would show.
/// </summary>
public static class Program
{
    private const float Step = 0.02f;

    public static void Main()
    {
        // GameManager's Awake reads the pitch from the command line as soon as it is added.
        GameManager manager = new GameObject().AddComponent<GameManager>();

        var ballObject = new GameObject();
        ballObject.AddComponent<Rigidbody>();
        Ball ball = ballObject.AddComponent<Ball>();
        ball.enabled = false;
        ball.errorThreshold = 0.001f;
        ball.maxIterations = 100;

        var marker = new GameObject();

        // 0.43 m wide, standing at the plate's front, 1.417 ft from the plate origin.
        var strikeZone = new GameObject();
        strikeZone.AddComponent<MeshRenderer>();
        strikeZone.transform.localScale = new Vector3(0.43f, 1, 0.01f);
        strikeZone.transform.position = new Vector3(0, 0, 1.417f / 3.28084f);

        TextMeshProUGUI countdown = new GameObject().AddComponent<TextMeshProUGUI>();

        Button button = new GameObject().AddComponent<Button>();
        TextMeshProUGUI label = new GameObject().AddComponent<TextMeshProUGUI>();
        label.transform.SetParent(button.transform);
        label.text = "Start";
        RestartScene restartScene = button.gameObject.AddComponent<RestartScene>();
        restartScene.gameManager = manager;

        manager.ballWaitTime = 3;
        manager.endWaitTime = 2;
        manager.ball = ball;
        manager.dupBall = marker;
        manager.strikeZone = strikeZone;
        manager.tmp = countdown;
        manager.restartButton = button;

        for (int press = 0; press < 2; press++)
        {
            Console.WriteLine($"Press: {label.text}");
            restartScene.Restart();
            Console.WriteLine($"Strike zone scale {Show(strikeZone.transform.localScale)} position {Show(strikeZone.transform.position)}");

            for (int frame = 1; !button.gameObject.activeSelf; frame++)
            {
                Engine.RunFrame(Step);
                if (frame % 10 != 0 && !button.gameObject.activeSelf)
                {
                    continue;
                }

                string line = $"{frame * Step:0.00} s";
                if (countdown.enabled)
                {
                    line += $"  countdown {countdown.text}";
                }
                line += $"  ball {Show(ball.transform.position)}  marker {(marker.activeSelf ? Show(marker.transform.position) : "hidden")}";
                if (button.gameObject.activeSelf)
                {
                    line += $"  button {label.text}";
                }
                Console.WriteLine(line);
            }
        }
    }

    private static string Show(Vector3 v)
    {
        return $"({v.x:0.0000}, {v.y:0.0000}, {v.z:0.0000})";
    }
}
