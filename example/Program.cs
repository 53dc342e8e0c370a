// Does the engine's part: builds the main menu (scene 0) and the level (scene 1) in code with the real
// components of src/ and their inspector values, then plays them from commands typed one a line.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    public static void Main()
    {
        Start(0);
        string line;
        while (!Engine.quit && (line = Console.ReadLine()) != null)
            Run(line);
    }

    public static void Start(int scene)
    {
        Engine.Reset();
        Engine.scenes = new List<Action> { Menu, Level };
        SceneManager.LoadScene(scene);
        Engine.Step();
    }

    public static void Run(string line)
    {
        string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        GameObject target = w.Length == 2 ? GameObject.Find(w[1]) : null;
        if (w.Length == 2 && (w[0] == "press" || w[0] == "release") && Enum.TryParse(w[1], out KeyCode key))
            Input.SetKey(key, w[0] == "press");
        else if (w.Length == 3 && w[0] == "look" && Number(w[1], out float dx) && Number(w[2], out float dy))
        {
            Input.SetAxis("Mouse X", dx);
            Input.SetAxis("Mouse Y", dy);
        }
        else if (w.Length == 2 && w[0] == "wait" && Number(w[1], out float seconds))
            for (int i = (int)MathF.Round(seconds / Time.deltaTime); i > 0 && !Engine.quit; i--)
                Engine.Step();
        else if (w.Length == 2 && w[0] == "click" && target?.GetComponent<Button>() is Button button)
            button.onClick.Invoke();
        else if (w.Length == 2 && w[0] == "show" && target != null)
            Show(target);
        else if (w.Length > 0)
            Console.WriteLine($"unknown command or name: {line}");
    }

    static bool Number(string text, out float value) => float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value);

    static void Show(GameObject target)
    {
        int count = Engine.objects.Count(o => o.name == target.name);
        Console.WriteLine($"{target.name}{(count > 1 ? $" (first of {count})" : "")} at {target.transform.position}{(target.activeInHierarchy ? "" : ", inactive")}");
        foreach (Component c in target.GetComponents<Component>())
        {
            var fields = c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance).Select(f => $"{f.Name} {Format(f.GetValue(c))}");
            var properties = c.GetType().GetProperties().Where(p => p.DeclaringType.IsSubclassOf(typeof(Component))).Select(p => $"{p.Name} {Format(p.GetValue(c))}");
            Console.WriteLine($"  {c.GetType().Name}: {string.Join(", ", fields.Concat(properties))}");
        }
    }

    static string Format(object value) => value is IEnumerable items && !(value is string)
        ? "[" + string.Join(", ", items.Cast<object>().Select(Format)) + "]"
        : value?.ToString() ?? "null";

    static GameObject Make(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent?.transform);
        go.transform.localPosition = new Vector3(x, y, z);
        return go;
    }

    // Sets inspector values by field name, public or serialized private, as the scene loader does.
    static T Add<T>(GameObject go, params object[] fieldValues) where T : Component, new()
    {
        T c = go.AddComponent<T>();
        for (int i = 0; i < fieldValues.Length; i += 2)
            typeof(T).GetField((string)fieldValues[i], BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance).SetValue(c, fieldValues[i + 1]);
        return c;
    }

    static GameObject Sphere(GameObject go, float radius, bool isTrigger)
    {
        Add<SphereCollider>(go, "radius", radius, "isTrigger", isTrigger);
        return go;
    }

    static GameObject Item<T>(string name, float x, float z) where T : ObjectProperties, new()
    {
        GameObject go = Sphere(Make(name, null, x, 0, z), 0.25f, false);
        Add<T>(go, "isSuckable", true);
        Add<Rigidbody>(go);
        return go;
    }

    static Button MakeButton(string name, GameObject parent) => Add<Button>(Make(name, parent));

    static void Menu()
    {
        GameObject menu = Make("Menu");
        MainMenu main = Add<MainMenu>(menu, "transitionAnim", Add<Animator>(menu));
        Button play = MakeButton("Play", menu);
        play.onClick.AddListener(main.PlayTransition);
        play.onClick.AddListener(main.PlayGame);
        MakeButton("Quit", menu).onClick.AddListener(main.QuitGame);
    }

    static void Level()
    {
        // A fixed seed places the 200 cubes the same way on every load, clear of the player's path.
        UnityEngine.Random.InitState(2387);
        GameObject player = Make("Player", null, 0, 1, 0);
        GameObject camera = Make("Camera", player, 0, 0.6f, 0);
        GameObject vacuum = Make("Vacuum", player, 0, -0.2f, 0.5f);
        GameObject mouth = Make("Mouth", vacuum, 0, 0, 0.5f);
        GameObject shootPoint = Make("ShootPoint", vacuum, 0, 0, 1.2f);
        Add<VacuumTriggerer>(Sphere(Make("SuckRange", vacuum, 0, -0.3f, 2.5f), 2.2f, true));
        Add<VacuumTriggerer2>(Sphere(Make("SwallowRange", vacuum, 0, 0, 0.5f), 0.3f, true));
        GameObject secondary = Make("SecondaryParticles", vacuum, 0, 0, 0.5f);
        Add<ParticleSystem>(secondary);
        Add<Particle_Suck_Secondary_Control>(secondary);
        Add<VacuumManager>(vacuum, "vacuumMouth", mouth, "InstantiatePos", shootPoint);
        Add<VacuumAnimatorController>(vacuum);
        Add<Animator>(vacuum);
        Add<Particle_Control_Suck>(vacuum, "suckPS", Add<ParticleSystem>(Make("SuckParticles", vacuum, 0, 0, 0.5f)),
            "shootPS", Add<ParticleSystem>(Make("ShootParticles", vacuum, 0, 0, 0.5f)));
        Add<PlayerMovement>(player, "maxSpeed", 4f, "walkForce", 20f, "rotateSpeed", new Vector2(90, 45),
            "camera", Add<Camera>(camera), "vacuum", vacuum, "vacuum2", vacuum);

        // Blank clips: power-up and power-down last a second, every other sound 0.4 s.
        GameObject sound = Make("SoundManager");
        SoundManager manager = Add<SoundManager>(sound, "walkAudioSorce", Add<AudioSource>(sound), "vacuumAudioSorce", Add<AudioSource>(sound),
            "spark", Add<ParticleSystem>(Make("Spark", sound)));
        foreach (FieldInfo clip in typeof(SoundManager).GetFields().Where(f => f.FieldType == typeof(AudioClip) && f.Name != "currentlyPlayingFootstep"))
            clip.SetValue(manager, new AudioClip(clip.Name, clip.Name.StartsWith("Power") ? 1f : 0.4f));

        Add<PlayerManager>(Make("PlayerManager"));
        GameObject canvas = Make("Canvas");
        Text score = Add<Text>(Make("Score", canvas)), timer = Add<Text>(Make("Timer", canvas));
        GameObject panel = Make("EndGamePanel", canvas);
        Add<CanvasManager>(canvas, "scoretext", score);
        Add<AudioSource>(canvas);
        Add<CountDown>(canvas, "uiText", timer, "mainTimer", 60f, "EndGameEffect", Add<Image>(Make("EndGameEffect", canvas)),
            "gameRelatedText", new List<GameObject> { score.gameObject, timer.gameObject }, "endGameScore", Add<Text>(Make("EndScore", panel)),
            "endGameShow", Add<RectTransform>(panel, "anchoredPosition", new Vector2(0, -200)),
            "quitButton", MakeButton("Quit", panel), "mainMenu", MakeButton("MainMenu", panel), "Replay", MakeButton("Replay", panel));

        GameObject cube = Engine.Prefab("Cube");
        Add<ObjectProperties>(Sphere(cube, 0.25f, false), "isSuckable", true);
        Add<Rigidbody>(cube);
        Add<GameManager>(Make("GameManager"), "cube", cube);

        Item<ObjectProperties>("Can", -0.5f, 2.5f);
        Item<ObjectProperties>("Ball", 0.5f, 2.5f);
        Item<JarProperties>("Jar", 0, 4.5f);
        GameObject cabinet = Make("Cabinet", null, 2, 0, 3.5f);
        Add<Animator>(cabinet);
        Add<OpenObjectProperties>(Sphere(Make("Drawer", cabinet, 0, 0.5f, 0), 0.3f, false));
        Add<BinAddScore>(Sphere(Make("Bin", Make("Room"), 0, 0, 6.5f), 0.8f, true));
    }
}
