/*
 * Runs the boxes and sticks scenes. Boxes spawns Path clones that each carry a BoxA or BoxB child
 * and scrolls a belt texture, while sticks turns touches into player movement, body yaw and head
 * pitch. Paths scans Engine.Objects by clone name, so each call sees only the paths that exist at
 * that moment.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using static Play;

public class SceneryTests
{
    static List<GameObject> Paths()
    {
        List<GameObject> paths = new List<GameObject>();
        foreach (GameObject go in Engine.Objects) if (go.name == "Path(Clone)") paths.Add(go);
        return paths;
    }

    [Fact]
    public void PathsAppearEveryThreeToFourteenSecondsEachCarryingABox()
    {
        // Paths are timed when they are first seen in 0.1 s samples over 60 s, with the first one
        // counting as time 0, so the 3 to 14 s gaps get 0.05 of slack. The first path sits at x 6,
        // and its box shares that x.
        Host host = Scene("boxes", "run 0.1");
        GameObject first = Paths()[0];
        List<float> appeared = new List<float> { 0 };
        HashSet<GameObject> seen = new HashSet<GameObject>(Paths());
        for (int i = 1; i <= 600; i++)
        {
            Do(host, "run 0.1");
            foreach (GameObject path in Paths())
                if (seen.Add(path)) appeared.Add(i * 0.1f);
        }
        Assert.True(appeared.Count >= 5);
        for (int i = 1; i < appeared.Count; i++) Assert.InRange(appeared[i] - appeared[i - 1], 2.95f, 14.05f);
        Transform box = first.transform.Find("BoxA(Clone)") ?? first.transform.Find("BoxB(Clone)");
        Assert.Equal(first.transform.position.x, box.position.x, 4);
        Assert.Equal(6f, first.transform.position.x, 1);
    }

    [Fact]
    public void APathAndItsBoxGoAfterOneHundredAndOneClipLengths()
    {
        // The path and its box survive to 100.917 s and are gone by 101.067 s; && and || use
        // Unity's object-to-bool conversion, which is false once an object is destroyed.
        Host host = Scene("boxes", "run 0.017");
        GameObject first = Paths()[0];
        Transform box = first.transform.Find("BoxA(Clone)") ?? first.transform.Find("BoxB(Clone)");
        Do(host, "run 100.9");
        Assert.True(first && box);
        Do(host, "run 0.15");
        Assert.False(first || box);
    }

    [Fact]
    public void BeltTextureScrollsOnceEveryTenSeconds()
    {
        Host host = Scene("boxes", "run 25");
        Assert.Equal(0.5f, Get("Belt").renderer.material.mainTextureOffset.y, 2);
        Do(host, "run 12");
        Assert.Equal(0.7f, Get("Belt").renderer.material.mainTextureOffset.y, 2);
    }

    [Fact]
    public void LeftStickWalksAndALiftStopsIt()
    {
        // Dragging the left stick 25 pixels right moves the player 0.1 on x in one frame and 3
        // more over the next 0.5 s; lifting the finger stops it.
        Host host = Scene("sticks", "touch 0 Began 30 30", "run 0.1", "touch 0 Moved 55 30", "run 0.017");
        Assert.Equal(0.1f, Pos("Player").x, 4);
        Assert.Equal(0f, Pos("Player").z, 4);
        Do(host, "run 0.5");
        Assert.Equal(3.1f, Pos("Player").x, 3);
        Do(host, "touch 0 Ended 55 30", "run 0.5");
        Assert.Equal(3.1f, Pos("Player").x, 3);
    }

    [Fact]
    public void RightStickTurnsYawAndPitchAndStopsWhenHeldOrLifted()
    {
        // Every 20 pixels of drag gives 10 degrees: a drag along x sets yaw to 10, and a drag
        // along y sets head pitch to 350, which is -10. A Stationary touch adds nothing.
        Host host = Scene("sticks", "touch 1 Began 600 400", "run 0.017", "touch 1 Moved 620 400 20 0", "run 0.017");
        Assert.Equal(10f, Get("Player").transform.rotation.eulerAngles.y, 3);
        Do(host, "touch 1 Moved 600 420 0 20", "run 0.017");
        Assert.Equal(350f, Get("Head").transform.localRotation.eulerAngles.x, 3);
        Do(host, "touch 1 Stationary 600 420", "run 0.1");
        Assert.Equal(350f, Get("Head").transform.localRotation.eulerAngles.x, 3);
        Do(host, "touch 1 Moved 600 420 0 20", "run 0.017", "touch 1 Ended 600 420", "run 0.1");
        Assert.Equal(340f, Get("Head").transform.localRotation.eulerAngles.x, 3);
        Assert.Equal(10f, Get("Player").transform.rotation.eulerAngles.y, 3);
    }

    [Fact]
    public void ASecondFingerDoesNotTakeAStickThatIsHeld()
    {
        Host host = Scene("sticks", "touch 0 Began 300 300", "run 0.017", "touch 1 Began 400 300", "run 0.017",
            "touch 1 Moved 420 300 20 0", "run 0.017", "touch 2 Began 10 10", "run 0.017", "touch 2 Moved 40 30", "run 0.017");
        Assert.Equal(0f, Get("Player").transform.rotation.eulerAngles.y, 3);
        Assert.Equal(0.1f, Pos("Player").x, 4);
    }
}
