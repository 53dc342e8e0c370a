/*
 * xUnit tests that drive the game through its own entry points. Program.Start loads a scene by
 * build index and Program.Run applies one text command such as a key press, a click or a wait.
 * Assertions then read state from the singletons (VacuumManager, PlayerManager, PlayerMovement,
 * SoundManager) and from Engine.objects. These are static and shared by every test, so the
 * assembly attribute below runs tests one at a time. Each test calls Program.Start before its
 * first command, and some call it again to get a fresh scene partway through.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test loads a scene as the example builds it, plays it with the example's commands and reads
// what the game's own code computed.
public class GameTests
{
    /// <summary>
    /// Runs the commands in order, one Program.Run each, so every command sees the state the
    /// earlier ones left; "press W" then "wait 1" holds W for one second of game time.
    /// </summary>
    static void Play(params string[] commands)
    {
        foreach (string command in commands)
            Program.Run(command);
    }

    /// <summary>
    /// Looks the object up by name on every call; where many objects share a name, such as
    /// "Cube(Clone)", it returns whichever one GameObject.Find yields.
    /// </summary>
    static T Get<T>(string name) => GameObject.Find(name).GetComponent<T>();

    /// <summary>
    /// Re-reads the instance on each access, so after Program.Start reloads a scene it points at
    /// that scene's manager.
    /// </summary>
    static VacuumManager Vacuum => VacuumManager.instance;

    static Vector3 At(string name) => GameObject.Find(name).transform.position;

    /// <summary>
    /// Keeps Engine.objects order and takes at most count cubes; the jar tests compare against this
    /// order, so it must match the order the cubes are hidden in.
    /// </summary>
    static List<ObjectProperties> Cubes(int count) =>
        Engine.objects.Where(o => o.name == "Cube(Clone)").Select(o => o.GetComponent<ObjectProperties>()).Take(count).ToList();

    [Fact]
    public void MenuPlayLoadsTheLevelAndQuitQuits()
    {
        Program.Start(0);
        Play("click Play");
        // Clicking Play first sets the menu animator's "end" flag; the switch to build index 1 is
        // only checked after a further 0.02 s.
        Assert.True(Get<Animator>("Menu").GetBool("end"));
        Play("wait 0.02");
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        Assert.NotNull(GameObject.Find("Player"));

        // Reloads the menu so Quit is clicked from a fresh scene, not from the level.
        Program.Start(0);
        Play("click Quit");
        Assert.True(Engine.quit);
    }

    [Fact]
    public void WalkingMovesForwardCappedAndLookingTurns()
    {
        Program.Start(1);
        Play("press W", "wait 1");
        Assert.True(At("Player").z > 3);
        // After one second of W the speed is held at 4 (to 3 decimals) rather than growing
        // further.
        Assert.Equal(4, PlayerMovement.instance.speed.magnitude, 3);

        // "look 1 0" turns the player while it stands still and "look 0 0" stops the turn;
        // pressing W then moves along +x, which shows walking follows the facing direction.
        Play("release W", "wait 1", "look 1 0", "wait 1", "look 0 0", "press W", "wait 1");
        Assert.True(PlayerMovement.instance.transform.forward.x > 0.99f);
        Assert.True(PlayerMovement.instance.speed.x > 3.9f);
    }

    [Fact]
    public void FootstepsPlayWoodWhileWalkingAndStopAfter()
    {
        Program.Start(1);
        Play("press W", "wait 0.2");
        AudioSource walk = SoundManager.instance.walkAudioSorce;
        Assert.True(walk.isPlaying);
        Assert.StartsWith("Footstep_Wood", walk.clip.name);

        Play("release W", "wait 1");
        Assert.False(walk.isPlaying);
    }

    [Fact]
    public void SuckingPullsTowardTheMouthAndOpensTheDrawer()
    {
        Program.Start(1);
        // The distance is taken before sucking starts; 0.2 s of suction must shorten it by more
        // than 0.3.
        float before = (At("Can") - At("Mouth")).magnitude;
        Play("press Mouse0", "wait 0.2");
        Assert.True((At("Can") - At("Mouth")).magnitude < before - 0.3f);
        Assert.True(Get<Animator>("Cabinet").GetBool("open"));
    }

    [Fact]
    public void AnObjectReachingTheMouthIsStoredHidden()
    {
        Program.Start(1);
        Play("press Mouse0", "wait 0.6");
        var can = Get<ObjectProperties>("Can");
        Assert.Contains(can, Vacuum.objectInVacuum);
        Assert.False(can.gameObject.activeSelf);
    }

    [Fact]
    public void AJarSwallowedAfterLooseObjectsPacksThemForAPointEach()
    {
        Program.Start(1);
        Play("press Mouse0", "wait 1");
        var jar = Get<JarProperties>("Jar");
        // Names are sorted because the order of packing is not under test; Ball and Can go into
        // the jar, and the vacuum keeps only the jar itself.
        Assert.Equal(new[] { "Ball", "Can" }, jar.objectsContain.Select(o => o.name).OrderBy(n => n));
        Assert.Equal(new ObjectProperties[] { jar }, Vacuum.objectInVacuum);
        Assert.Equal(2, PlayerManager.instance.score);
        Assert.Equal("Score : 2", Get<Text>("Score").text);
    }

    [Fact]
    public void ShootingBringsOutTheLastStoredFirstAwayFromThePlayer()
    {
        Program.Start(1);
        // After releasing the suction, stored[0] is the earlier object and stored[1] the last one
        // stored.
        Play("press Mouse0", "wait 0.6", "release Mouse0", "wait 0.2");
        var stored = Vacuum.objectInVacuum.ToList();
        Assert.Equal(2, stored.Count);
        Play("press Mouse1", "wait 0.04");
        // 0.04 s after the shot only the last stored object has come out.
        Assert.True(stored[1].gameObject.activeSelf);
        Assert.False(stored[0].gameObject.activeSelf);

        Play("wait 0.3");
        Assert.All(stored, o => Assert.True(o.gameObject.activeSelf && o.transform.position.z > 2.5f));
        Assert.Empty(Vacuum.objectInVacuum);
    }

    [Fact]
    public void AShotLandingInTheBinScores()
    {
        Program.Start(1);
        // The jar reaches the bin, which parents it to Room and makes its body kinematic; the
        // score goes from 2 (from packing) to 5.
        Play("press Mouse0", "wait 1", "release Mouse0", "wait 0.2", "press Mouse1", "wait 2");
        var jar = Get<JarProperties>("Jar");
        Assert.Same(GameObject.Find("Room").transform, jar.transform.parent);
        Assert.True(jar.rb.isKinematic);
        Assert.Equal(5, PlayerManager.instance.score);
        Assert.Equal("Score : 5", Get<Text>("Score").text);
    }

    [Fact]
    public void TheCountdownEndsTheGameAndReplayReloads()
    {
        Program.Start(1);
        SoundManager sound = SoundManager.instance;
        // 59 s plus 1.6 s runs past a 60 s countdown; the suction in between checks that the end
        // holds even while the player is acting.
        Play("wait 59", "press Mouse0", "wait 1.6");
        Assert.Equal("END", Get<Text>("Timer").text);
        Assert.Equal(PlayerManager.instance.score.ToString(), Get<Text>("EndScore").text);
        Assert.False(PlayerMovement.instance.enabled);
        Assert.False(Vacuum.enabled);

        Play("click Replay", "wait 0.04");
        Assert.Equal("60", Get<Text>("Timer").text);
        Assert.True(PlayerMovement.instance.enabled);
        // After Replay the same SoundManager is still in use and exactly one object of that name
        // exists, so the reload leaves no duplicate.
        Assert.Same(sound, SoundManager.instance);
        Assert.Single(Engine.objects, o => o.name == "SoundManager");
    }

    [Fact]
    public void TheLevelStartsWith200Cubes()
    {
        Program.Start(1);
        Assert.Equal(200, Engine.objects.Count(o => o.name == "Cube(Clone)" && o.GetComponent<ObjectProperties>().isSuckable));
    }

    [Fact]
    public void ObjectsAreCountedPerColliderAndUnsuckableOnesIgnored()
    {
        Program.Start(1);
        var can = Get<ObjectProperties>("Can");
        // Counts are per collider: Can starts at 1, AddObject makes it 2, and RemoveObject brings
        // it back to 1. A further removal deletes the key instead of leaving 0.
        Assert.Equal(1, Vacuum.vaccumObjectList[can]);
        Vacuum.AddObject(can);
        Vacuum.RemoveObject(can);
        Assert.Equal(1, Vacuum.vaccumObjectList[can]);
        Vacuum.RemoveObject(can);
        Assert.False(Vacuum.vaccumObjectList.ContainsKey(can));

        var cube = Get<ObjectProperties>("Cube(Clone)");
        // With isSuckable2 false, AddObject does not register the cube at all.
        cube.isSuckable2 = false;
        Vacuum.AddObject(cube);
        Assert.False(Vacuum.vaccumObjectList.ContainsKey(cube));
    }

    [Fact]
    public void NothingIsSwallowedWhenNotSuckingNotSuckableOrAlreadyStored()
    {
        Program.Start(1);
        var can = Get<ObjectProperties>("Can");
        // HideObject stores nothing while the vacuum is not sucking.
        Vacuum.HideObject(can);
        Assert.Empty(Vacuum.objectInVacuum);

        Play("press Mouse0", "wait 0.02");
        // While sucking, Drawer is ignored, and a second HideObject of Can does not store it
        // twice.
        Vacuum.HideObject(Get<ObjectProperties>("Drawer"));
        Vacuum.HideObject(can);
        Vacuum.HideObject(can);
        Assert.Equal(new[] { can }, Vacuum.objectInVacuum);
    }

    [Fact]
    public void AJarTakesItsMaximumAtMostAndNeverAnotherJar()
    {
        Program.Start(1);
        Play("press Mouse0", "wait 0.02");
        var cubes = Cubes(7);
        var jar = Get<JarProperties>("Jar");
        var secondJar = Object.Instantiate(jar.gameObject).GetComponent<JarProperties>();
        // Six cubes are stored before the jar, but it packs only the first five. cubes[5] stays
        // loose before it, and cubes[6], stored after the jar, stays outside it.
        cubes.Take(6).ToList().ForEach(Vacuum.HideObject);
        Vacuum.HideObject(jar);
        Vacuum.HideObject(cubes[6]);
        Assert.Equal(cubes.Take(5), jar.objectsContain);
        Assert.Equal(new ObjectProperties[] { cubes[5], jar, cubes[6] }, Vacuum.objectInVacuum);

        // The second jar packs the two loose cubes but never the first jar, so the score is 5 + 2
        // = 7.
        Vacuum.HideObject(secondJar);
        Assert.Equal(new[] { cubes[5], cubes[6] }, secondJar.objectsContain);
        Assert.Equal(new ObjectProperties[] { jar, secondJar }, Vacuum.objectInVacuum);
        Assert.Equal(7, PlayerManager.instance.score);

        Program.Start(1);
        Play("press Mouse0", "wait 0.02");
        cubes = Cubes(4);
        jar = Get<JarProperties>("Jar");
        // With the maximum lowered to 2, the jar takes cubes 0 and 1. A cube stored later is not
        // added, even though the jar is below its maximum.
        jar.JarMaxContainSize = 2;
        cubes.Take(3).ToList().ForEach(Vacuum.HideObject);
        Vacuum.HideObject(jar);
        Assert.Equal(cubes.Take(2), jar.objectsContain);
        Vacuum.HideObject(cubes[3]);
        Assert.Equal(cubes.Take(2), jar.objectsContain);
        Assert.Equal(new ObjectProperties[] { cubes[2], jar, cubes[3] }, Vacuum.objectInVacuum);
    }

    [Fact]
    public void ASecondShotWithinHalfASecondDoesNothing()
    {
        Program.Start(1);
        var cabinet = Get<Animator>("Cabinet");
        // The first shot comes 0.6 s after start and sets "close".
        Play("wait 0.6", "press Mouse1", "wait 0.1", "release Mouse1");
        Assert.True(cabinet.GetBool("close"));

        // This second shot comes 0.1 + 0.1 + 0.04 = 0.24 s after the first, so "close" reading
        // false shows the shot did not run.
        Play("press Mouse0", "wait 0.1", "release Mouse0", "wait 0.04", "press Mouse1", "wait 0.1", "release Mouse1");
        Assert.False(cabinet.GetBool("close"));

        Play("wait 0.5", "press Mouse1", "wait 0.1");
        Assert.True(cabinet.GetBool("close"));
    }

    [Fact]
    public void OpposingKeysCancelAndDiagonalSpeedIsCapped()
    {
        Program.Start(1);
        Play("press W", "press S", "wait 0.5");
        // W and S held together cancel, so z stays at 0 to 3 decimals.
        Assert.Equal(0, At("Player").z, 3);

        Play("release S", "press D", "wait 1");
        // Holding W and D keeps the speed at 4, not 4·√2 ≈ 5.66.
        Assert.Equal(4, PlayerMovement.instance.speed.magnitude, 3);
    }

    [Fact]
    public void LettingGoDuringPowerUpGoesStraightToPowerDown()
    {
        Program.Start(1);
        // Releasing at 0.3 s, while the vacuum is still powering up, leads 0.1 s later to the
        // non-looping power-down clip.
        Play("press Mouse0", "wait 0.3", "release Mouse0", "wait 0.1");
        AudioSource source = SoundManager.instance.vacuumAudioSorce;
        Assert.Equal("Power_Down_Vaccum", source.clip.name);
        Assert.False(source.loop);
    }

    [Fact]
    public void TheBinScoresOnlyObjectPropertiesAndFreezesOnlySuckableOnes()
    {
        Program.Start(1);
        // Walking forward for 1.2 s leaves the score at 0.
        Play("press W", "wait 1.2", "release W");
        Assert.Equal(0, PlayerManager.instance.score);

        Program.Start(1);
        Play("press Mouse0", "wait 0.6", "release Mouse0", "wait 0.2");
        // The stored objects are made unsuckable before the shot; both still score 2 in the bin,
        // but Can keeps isSuckable2 and stays non-kinematic.
        Vacuum.objectInVacuum.ForEach(o => o.isSuckable = false);
        Play("press Mouse1", "wait 2");
        var can = Get<ObjectProperties>("Can");
        Assert.Equal(2, PlayerManager.instance.score);
        Assert.True(can.isSuckable2);
        Assert.False(can.rb.isKinematic);
    }
}
