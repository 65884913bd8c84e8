// The scenes, built in code from placeholder objects carrying the project's real components (../shared/example.md).
using System;
using System.Collections.Generic;
using UnityEngine;

public static class Scenes
{
    public static readonly string[] Names = { "dog", "dragon", "horse", "maf", "tanks", "movers", "boxes", "sticks" };

    public static void Build(string name)
    {
        switch (name)
        {
            case "movers": Movers(); break;
            default: throw new ArgumentException("no scene " + name + " (scenes: " + string.Join(", ", Names) + ")");
        }
    }

    static GameObject Make(string name, float x, float y, float z, Transform parent = null)
    {
        GameObject go = new GameObject(name);
        go.transform.parent = parent;
        go.transform.localPosition = new Vector3(x, y, z);
        return go;
    }

    static GameObject MainCamera(float x, float y, float z, float pitch, Transform parent = null)
    {
        GameObject cam = Make("Main Camera", x, y, z, parent);
        cam.tag = "MainCamera";
        cam.transform.localRotation = Quaternion.Euler(pitch, 0, 0);
        cam.AddComponent<Camera>();
        return cam;
    }

    static void Movers()
    {
        GameObject cam = MainCamera(0, 10, -10, 45);
        cam.AddComponent<CameraMovement>();
        Make("Light", 0, 9, -10).AddComponent<CameraLight>().parentCamera = cam.transform;
        GameObject ball = Make("Ball", 0, -1.495814f, 0);
        ball.AddComponent<ClickToMove>().smooth = 5;
        Make("Shadow", 0, -1.5f, 0).AddComponent<FollowShadow>().objectToFollow = ball.transform;
        GameObject goal = Make("Goal", 5, 0, 5);
        Make("Seeker", -5, 0, -5).AddComponent<MoveToGameObject>().target = goal;
        Make("Cube", -4, 0.5f, 10).AddComponent<MoveGameObject>();
        GameObject nav = Make("Nav", 0, 0, 0);
        GUITexture texture = nav.AddComponent<GUITexture>();
        texture.pixelInset = new Rect(10, 10, 32, 32);
        nav.AddComponent<SetNav>().rightNav = texture;
    }
}
