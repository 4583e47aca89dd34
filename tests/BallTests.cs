using System;
using UnityEngine;
using Xunit;

/// <summary>
/// The ball's flight, run through the stand-in engine's frames.
/// </summary>
public class BallTests
{
    [Fact]
    public void StartTunesThePathThroughSfAndFixedUpdateMovesAlongIt()
    {
        var ballObject = new GameObject();
        ballObject.AddComponent<Rigidbody>();
        Ball ball = ballObject.AddComponent<Ball>();
        // The measured acceleration alone misses Sf by about 0.3 m.
        ball.S0 = new Vector3(0.2f, 1.8f, 16.4f);
        ball.V0 = new Vector3(-0.8f, -0.9f, -37f);
        ball.A = new Vector3(1f, -9f, 7.6f);
        ball.Sf = new Vector3(-0.1f, 0.8f, 0.43f);
        ball.SpinDirection = 329;
        ball.errorThreshold = 0.001f;
        ball.maxIterations = 100;

        Engine.RunFrame(0.02f);
        Engine.RunFrame(0.02f);

        // The tuned path's first crossing of the plane z = Sf.z.
        Vector3 ae = ball.Ae;
        float crossing = (-ball.V0.z - MathF.Sqrt(ball.V0.z * ball.V0.z - 2 * ae.z * (ball.S0.z - ball.Sf.z))) / ae.z;
        Assert.True((PathAt(ball, crossing) - ball.Sf).magnitude < ball.errorThreshold);
        Assert.True((PathAt(ball, 0.04f) - ball.transform.position).magnitude < 1e-5f);
        Assert.Equal(Quaternion.Euler(0, 0, 329), ball.transform.rotation);
    }

    private static Vector3 PathAt(Ball ball, float t)
    {
        return ball.S0 + ball.V0 * t + 0.5f * ball.Ae * t * t;
    }
}
