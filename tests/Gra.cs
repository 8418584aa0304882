using System;
using System.Linq;
using globalData;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test plays the example's level from a first run; the scripts must throw nothing.
public abstract class Gra : IDisposable
{
    protected Level l { get { return Level.current; } }

    protected void Start(params spawnPoint.rodzajJednostki[] kinds)
    {
        Level.Start(kinds);
        Engine.Run(0.04f);
    }

    protected static string Cmd(string command) { return Program.Command(command); }

    protected static przeciwnikCtrl[] Enemies { get { return Engine.FindAll<przeciwnikCtrl>().ToArray(); } }

    protected static bool Exists(string name) { return Engine.FindAll<Transform>().Any(t => t.name == name); }

    // The first unit of that kind's spawn point, put at a place of the test's, facing the player.
    protected przeciwnikCtrl Enemy(spawnPoint.rodzajJednostki kind, float x, float z, float playerX = 0, float playerZ = 0)
    {
        Start(kind);
        Engine.Run(1.1f);
        l.player.transform.position = new Vector3(playerX, 0, playerZ);
        przeciwnikCtrl e = Enemies.Single();
        e.transform.position = new Vector3(x, 0, z);
        e.transform.rotation = Quaternion.LookRotation(l.player.transform.position - e.transform.position);
        return e;
    }

    protected static AudioClip Sound(int i) { return dane.gameCtrl.wszystkieDzwieki[i]; }

    public void Dispose() { Assert.Empty(Engine.errors); }
}
