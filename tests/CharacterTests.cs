/*
 * Drives the dog, dragon, horse and maf scenes and checks each character's mode, clip weights,
 * position, yaw and logged sounds. Each test builds a scene with Scene, which returns a Host, and
 * then feeds that Host more commands with Do. Run times add up, so each check sees the sum of all
 * earlier runs in its test. Weight and Yaw read the object named Character, and Times turns the
 * shared log into the times at which a given entry was written.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using Xunit;
using static Play;

public class CharacterTests
{
    /// <summary>
    /// Current blend weight of a clip on Character's Animation; the &gt; 0.9 checks pass only once
    /// a crossfade has nearly finished.
    /// </summary>
    static float Weight(string clip) { return Get("Character").animation[clip].weight; }
    /// <summary>
    /// Unity's euler yaw lies in 0..360, which is why the turn checks wrap their expected values
    /// with % 360.
    /// </summary>
    static float Yaw() { return Get("Character").transform.rotation.eulerAngles.y; }

    /// <summary>
    /// Collects, in log order, the time stamps of matching lines. Each matching line must start
    /// with a number before its first space, parsed with the invariant culture so a '.' decimal
    /// works on any locale: "12.5 audio: clip" gives 12.5, and a match without a leading number
    /// throws.
    /// </summary>
    static List<float> Times(string logged)
    {
        List<float> times = new List<float>();
        foreach (string line in Log.ToString().Split('\n'))
            if (line.Contains(logged)) times.Add(float.Parse(line.Split(' ')[0], CultureInfo.InvariantCulture));
        return times;
    }

    [Fact]
    public void DogWandersOnItsCycle()
    {
        // By total time run: stopped at 0.9 s, walking at 1.5 and 8.9 s, sitting at 9.1 s, stopped
        // at 17.1 and 24.9 s without moving, and walking again at 26.1 s.
        Host host = Scene("dog", "run 0.9");
        Assert.Equal(Mode.stop, RootMotionCharacterControlDOG._mode);
        Do(host, "run 0.6");
        Assert.Equal(Mode.walk, RootMotionCharacterControlDOG._mode);
        Assert.True(Vector3.Distance(Pos("Character"), Pos("Target")) < 9.8f);
        Assert.True(Weight("walk") > 0.9f);
        Do(host, "run 7.4");
        Assert.Equal(Mode.walk, RootMotionCharacterControlDOG._mode);
        Do(host, "run 0.2");
        Assert.Equal(Mode.sit, RootMotionCharacterControlDOG._mode);
        Do(host, "run 8");
        Assert.Equal(Mode.stop, RootMotionCharacterControlDOG._mode);
        Vector3 stopped = Pos("Character");
        Do(host, "run 7.8");
        Assert.Equal(Mode.stop, RootMotionCharacterControlDOG._mode);
        Assert.Equal(stopped, Pos("Character"));
        Do(host, "run 1.2");
        Assert.Equal(Mode.walk, RootMotionCharacterControlDOG._mode);
    }

    [Fact]
    public void DogPlaysAClipEveryTwoToNineteenSeconds()
    {
        Scene("dog", "run 120");
        // At least seven clips play in 120 s, the first at once and each later one 2 to 19 s after
        // the one before, with a little slack for frame steps.
        List<float> times = Times("audio: clip");
        Assert.True(times.Count >= 7);
        Assert.True(times[0] < 0.1f);
        for (int i = 1; i < times.Count; i++) Assert.InRange(times[i] - times[i - 1], 1.99f, 19.05f);
    }

    [Fact]
    public void DogComesToTheCameraPointAndSits()
    {
        // By 3.5 s the dog sits on x within 1 below to 0.5 above WalkToCam, and it is still
        // sitting a second later.
        Host host = Scene("dog", "run 0.5", "press btnCome", "run 3");
        Assert.Equal(Mode.sit, RootMotionCharacterControlDOG._mode);
        Assert.InRange(Pos("WalkToCam").x - Pos("Character").x, -0.5f, 1f);
        Assert.True(Weight("idle") > 0.9f);
        Do(host, "run 1");
        Assert.Equal(Mode.sit, RootMotionCharacterControlDOG._mode);
    }

    [Fact]
    public void DogPlayGrazesBarksAndAReleaseReturnsToWalkTwoSecondsLater()
    {
        // The first bark falls between 0.2 and 0.3 s after btnPlay, and two more presses add only
        // one bark. After the release, play lasts between 1.9 and 2.1 s before walk takes over.
        Host host = Scene("dog", "run 10", "press btnPlay", "run 0.2");
        Assert.Equal(Mode.play, RootMotionCharacterControlDOG._mode);
        Assert.True(Weight("grazing") > 0.9f);
        Assert.Empty(Times("audio: bark"));
        Do(host, "run 0.1");
        Assert.Single(Times("audio: bark"));
        Do(host, "press btnPlay", "run 0.1", "press btnPlay", "run 0.4");
        Assert.Equal(2, Times("audio: bark").Count);
        Do(host, "unpress btnPlay", "run 1.9");
        Assert.Equal(Mode.play, RootMotionCharacterControlDOG._mode);
        Do(host, "run 0.2");
        Assert.Equal(Mode.walk, RootMotionCharacterControlDOG._mode);
    }

    [Fact]
    public void DogOtherButtonsSetRunKickAndJump()
    {
        Host host = Scene("dog", "run 10");
        Vector3 walking = Pos("Character");
        Do(host, "press btnRun", "run 0.1");
        Assert.Equal(Mode.run, RootMotionCharacterControlDOG._mode);
        Assert.True(Vector3.Distance(walking, Pos("Character")) > 10);
        Do(host, "press btnSniff", "run 0.3");
        Assert.True(Weight("kick") > 0.9f);
        Do(host, "press btnSwipe", "run 0.3");
        Assert.True(Weight("jump") > 0.9f);
    }

    [Fact]
    public void DogTurnsWithAAndDAndCrossFadesWithNumberKeys()
    {
        // Holding A for 0.5 s turns 45 degrees left, and then holding D for 1 s ends 45 degrees
        // right of the start, so both keys turn at 90 degrees a second; adding 360 keeps the
        // expected yaw positive.
        Host host = Scene("dog", "tap 2", "run 0.05");
        Assert.True(Weight("sniff") > 0.2f);
        Do(host, "run 10");
        float yaw = Yaw();
        Do(host, "hold A", "run 0.5", "release A");
        Assert.Equal((yaw - 45 + 360) % 360, Yaw(), 1);
        Do(host, "hold D", "run 1", "release D");
        Assert.Equal((yaw + 45) % 360, Yaw(), 1);
    }

    [Fact]
    public void DogWalkingWithCanShakeStepsAndShakesTheCamera()
    {
        // With canShake set, 8 s of walking logs at least eight foot sounds and moves Main Camera
        // off (0, 0, -8), and 3 s later it is back there; a scene without the flag logs no foot
        // sound.
        Host host = Scene("dog", "set Character RootMotionCharacterControlDOG canShake true", "run 8");
        Assert.True(Times("audio: foot").Count >= 8);
        Assert.NotEqual(new Vector3(0, 0, -8), Pos("Main Camera"));
        Do(host, "run 3");
        Assert.Equal(new Vector3(0, 0, -8), Pos("Main Camera"));
        Scene("dog", "run 8");
        Assert.Empty(Times("audio: foot"));
    }

    [Fact]
    public void DragonWalksOnRootMotionAndRunsFaster()
    {
        // Root motion alone moves the walking dragon 0.5 to 1 unit in 3 s; after btnRun, one
        // second at full run covers 4 to 6 units.
        Host host = Scene("dragon", "run 3");
        Assert.True(Weight("walk") > 0.95f);
        float walked = Pos("Character").z;
        Assert.InRange(walked, 0.5f, 1f);
        Do(host, "press btnRun", "run 1");
        Assert.Equal(1f, Weight("run"));
        Assert.Equal(0f, Weight("walk"));
        Do(host, "run 1");
        Assert.InRange(Pos("Character").z - walked, 4f, 6f);
        Do(host, "press btnCome", "run 1");
        Assert.Equal(1f, Weight("walk"));
    }

    [Fact]
    public void DragonButtonsPlayAClipAndABarkAndSwipeBreathesFire()
    {
        // Fire appears between 1.2 and 1.35 s of held btnSwipe, after fireBreath is already up,
        // and it is gone by 2.7 s after the release.
        Host host = Scene("dragon", "run 3", "press btnPlay", "run 0.3");
        Assert.True(Weight("swooping") > 0.9f);
        Assert.Equal(2, Times("audio: clip").Count);
        Assert.Single(Times("audio: bark"));
        Do(host, "press btnSniff", "run 0.3");
        Assert.True(Weight("fly") > 0.9f);
        Do(host, "press btnSwipe", "run 1.2");
        Assert.True(Weight("fireBreath") > 0.9f);
        Assert.Null(Get("Fire"));
        Do(host, "run 0.15");
        Assert.NotNull(Get("Fire"));
        Do(host, "unpress btnSwipe", "run 0.1");
        Assert.Equal(Mode.walk, RootMotionCharacterControlDRAGON._mode);
        Do(host, "run 2.6");
        Assert.Null(Get("Fire"));
        Do(host, "press btnSwipe", "run 0.5", "unpress btnSwipe", "run 0.3", "press btnSwipe", "run 2.45");
        Assert.Null(Get("Fire"));
    }

    [Fact]
    public void DragonKeysTurnAndBlendWalkAndRun()
    {
        // Starting from yaw 0, holding A for 0.5 s ends at 315.
        Host host = Scene("dragon", "hold A", "run 0.5", "release A");
        Assert.Equal(315f, Yaw(), 1);
        Do(host, "hold W", "hold LeftShift", "run 1");
        Assert.Equal(1f, Weight("run"));
        Do(host, "release LeftShift", "run 1");
        Assert.Equal(1f, Weight("walk"));
        Assert.False(Get("Character").animation["run"].enabled);
    }

    [Fact]
    public void HorseWalksGallopsAndCrossFadesItsClips()
    {
        Host host = Scene("horse", "run 3");
        Assert.True(Weight("walk") > 0.95f);
        Do(host, "tap W", "run 0.1");
        Assert.DoesNotContain("error", Log.ToString());
        Assert.True(Pos("Character").z > 0.5f);
        Do(host, "press btnRun", "run 1");
        Assert.Equal(1f, Weight("gallop"));
        Do(host, "press btnPlay", "run 0.3");
        Assert.True(Weight("bucking") > 0.9f);
        Do(host, "unpress btnPlay", "run 0.1");
        // Number key n must bring up clips[n - 1]; the clip name doubles as the failure message.
        string[] clips = { "grazing", "kick", "rearing", "jump", "bucking" };
        for (int key = 1; key <= 5; key++)
        {
            Do(host, "tap " + key, "run 0.3");
            Assert.True(Weight(clips[key - 1]) > 0.9f, clips[key - 1]);
        }
    }

    [Fact]
    public void MafRoarsEatsSnapsAndShakesTheCameraWhileWalking()
    {
        Host host = Scene("maf", "run 3");
        Assert.Equal(Mode.walk, RootMotionCharacterControlMaf._mode);
        Assert.True(Times("audio: foot").Count >= 2);
        Assert.True(Weight("walk_loop") > 0.9f);
        Do(host, "tap W", "run 0.1");
        Assert.DoesNotContain("error", Log.ToString());
        Do(host, "press btnPlay", "run 0.3");
        Assert.True(Weight("Roar") > 0.9f);
        Assert.Single(Times("audio: bark"));
        Do(host, "press btnSniff", "run 0.3");
        Assert.True(Weight("Eat") > 0.9f);
        Do(host, "press btnSwipe", "run 0.3");
        Assert.True(Weight("Snap") > 0.9f);
        Do(host, "run 2");
        Assert.Equal(new Vector3(0, 0, -8), Pos("Main Camera"));
    }

    [Fact]
    public void RootMotionIsForwardOnlyForZAndSidewaysTooForXZ()
    {
        foreach (string scene in new[] { "dog", "horse" })
        {
            Host host = Scene(scene, "run 1");
            Animation animation = Get("Character").animation;
            // Builds a one-second clip that moves Hips from 0 to 1 on x, then plays it on layer 5
            // at full weight over the character's own clips. After 0.1 s only the horse's
            // RootMotionComputer reports a sideways delta above 0.001, because the dog keeps
            // forward motion only.
            AnimationClip side = new AnimationClip { name = "side" };
            side.SetCurve("Hips", typeof(Transform), "localPosition.x", AnimationCurve.Linear(0, 0, 1, 1));
            animation.AddClip(side, "side");
            animation["side"].layer = 5;
            animation.Blend("side", 1, 0);
            Do(host, "run 0.1");
            Assert.Equal(scene == "horse", Script<RootMotionComputer>("Character").deltaPosition.x > 0.001f);
        }
    }
}
