// Runs a scene of the example with its commands, as the example does, and reads the objects back.
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Play
{
    public static StringWriter Log;

    public static Host Scene(string scene, params string[] commands)
    {
        Log = new StringWriter();
        Host host = new Host(scene, Log, TextWriter.Null);
        Do(host, commands);
        return host;
    }

    public static void Do(Host host, params string[] commands)
    {
        foreach (string c in commands) host.Execute(c);
        Assert.Equal(0, host.Errors);
    }

    public static GameObject Get(string name) { return GameObject.Find(name); }
    public static Vector3 Pos(string name) { return Get(name).transform.position; }
    public static T Script<T>(string name) where T : Component { return Get(name).GetComponent<T>(); }
}
