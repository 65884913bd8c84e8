/*
 * Runs the movers scene and checks where its camera, light, ball, shadow, seeker, cube and Nav
 * texture end up after runs, clicks, touches, placements and screen sizes. Each test starts its
 * own scene, so no state carries over between tests.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using static Play;

public class MoversTests
{
    [Fact]
    public void CameraMovesAlongXAtItsSpeed()
    {
        Scene("movers", "run 2");
        Assert.Equal(1.0f, Pos("Main Camera").x, 3);
        Assert.Equal(10f, Pos("Main Camera").y, 3);
    }

    [Fact]
    public void LightStandsAtTheCameraLightDistanceLower()
    {
        // The light shares the camera's x and z and sits exactly lightDistance below it.
        Scene("movers", "set Light CameraLight lightDistance 2.5", "run 1");
        Vector3 cam = Pos("Main Camera"), light = Pos("Light");
        Assert.Equal(cam.x, light.x, 4);
        Assert.Equal(cam.y - 2.5f, light.y, 4);
        Assert.Equal(cam.z, light.z, 4);
    }

    [Fact]
    public void ShadowFollowsTheBall()
    {
        Scene("movers", "click 300 200", "run 0.5");
        Assert.NotEqual(0f, Pos("Ball").x);
        Assert.Equal(Pos("Ball").x, Pos("Shadow").x, 4);
        Assert.Equal(Pos("Ball").z, Pos("Shadow").z, 4);
    }

    [Fact]
    public void ClickTurnsTheBallAndItGlidesToThePointAtItsFixedHeight()
    {
        // Within 0.05 s the ball faces a yaw between 1 and 89 degrees and has moved into positive
        // x and z. By 5 s it holds the fixed height, and by 10 s its x no longer changes.
        Host host = Scene("movers", "click 900 500", "run 0.05");
        Vector3 early = Pos("Ball");
        float yaw = Get("Ball").transform.rotation.eulerAngles.y;
        Assert.InRange(yaw, 1f, 89f);
        Assert.True(early.x > 0 && early.z > 0);
        Do(host, "run 5");
        Vector3 end = Pos("Ball");
        Assert.True(end.x > early.x && end.z > early.z);
        Assert.Equal(-1.495814f, end.y);
        Do(host, "run 5");
        Assert.Equal(end.x, Pos("Ball").x, 3);
    }

    [Fact]
    public void BallHeightIsHeldWhereverItIsPut()
    {
        Scene("movers", "run 0.1", "place Ball 2 4 3", "run 0.02");
        Assert.Equal(-1.495814f, Pos("Ball").y);
    }

    [Fact]
    public void SeekerGlidesSlowlyToItsTargetAndTurnsToAClick()
    {
        // Equal x and z put the seeker on the diagonal, 2 to 3 units past -5 after 3 s; a click at
        // the screen's left edge turns it within one frame.
        Host host = Scene("movers", "run 3");
        Vector3 seeker = Pos("Seeker");
        Assert.InRange(seeker.x, -5f + 2f, -5f + 3f);
        Assert.Equal(seeker.x, seeker.z, 3);
        Assert.InRange(Get("Seeker").transform.rotation.eulerAngles.y, 30f, 45f);
        Do(host, "click 0 384", "run 0.017");
        float yaw = Get("Seeker").transform.rotation.eulerAngles.y;
        Assert.InRange(yaw, 180f, 360f);
    }

    [Fact]
    public void CubeJumpsToARandomSpotAndStaysFiveToSevenSeconds()
    {
        Host host = Scene("movers");
        // Samples every 0.1 s for 30 s and counts a jump whenever x or z changes. A jump can be
        // seen up to 0.1 s late, so the 5 to 7 s stays are widened to 4.95..7.15.
        List<float> jumps = new List<float>();
        Vector3 last = Pos("Cube");
        for (int i = 1; i <= 300; i++)
        {
            Do(host, "run 0.1");
            Vector3 now = Pos("Cube");
            if (now.x == last.x && now.z == last.z) continue;
            jumps.Add(i * 0.1f);
            Assert.InRange(now.x, -7f, -2f);
            Assert.InRange(now.z, 3f, 17f);
            Assert.Equal(0.5f, now.y);
            last = now;
        }
        Assert.True(jumps.Count >= 4);
        for (int i = 1; i < jumps.Count; i++) Assert.InRange(jumps[i] - jumps[i - 1], 4.95f, 7.15f);
    }

    [Fact]
    public void AMovedTouchDragsTheCube()
    {
        Host host = Scene("movers", "run 1");
        Vector3 before = Pos("Cube");
        // A touch delta of (60, 30) moves the cube by (1, 0.5), which is one unit per 60 pixels on
        // both axes.
        Do(host, "touch 0 Moved 100 100 60 30", "run 0.017");
        Assert.Equal(before.x + 1f, Pos("Cube").x, 3);
        Assert.Equal(before.y + 0.5f, Pos("Cube").y, 3);
    }

    [Fact]
    public void NavInsetIsSetOnlyOnScreensWiderThan480()
    {
        // A width of 480 is not wider than 480, so that screen gets the smaller inset.
        Scene("movers", "screen 1024 768", "run 0.1");
        Rect wide = Script<GUITexture>("Nav").pixelInset;
        Assert.Equal((925f, 18f, 64f, 64f), (wide.x, wide.y, wide.width, wide.height));
        Scene("movers", "screen 480 320", "run 0.1");
        Rect narrow = Script<GUITexture>("Nav").pixelInset;
        Assert.Equal((10f, 10f, 32f, 32f), (narrow.x, narrow.y, narrow.width, narrow.height));
    }
}
