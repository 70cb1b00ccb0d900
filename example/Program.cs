// The start: builds the scene that Unity's editor would hold, then runs frames as the player would,
// passing typed mouse input in and printing what a player would see and hear.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Program {
    public static Camera camera;
    public static ExitButton exitButton;

    public static void BuildScene(bool withStory) {
        Host.Clear();
        GameController game = new GameObject("GameController").AddComponent<GameController>();
        if (withStory)
            game.storyJSON = new TextAsset(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "story.json")));
        SoundManager sound = new GameObject("SoundManager").AddComponent<SoundManager>();
        sound.backgroundOverlayMusic = new GameObject("low").AddComponent<AudioSource>();
        sound.secondBackgroundOverlayMusic = new GameObject("medium").AddComponent<AudioSource>();
        sound.thirdBackgroundOverlayMusic = new GameObject("high").AddComponent<AudioSource>();
        SubtitleController subtitles = new GameObject("SubtitleController").AddComponent<SubtitleController>();
        subtitles.subtitleText = subtitles.gameObject.AddComponent<Text>();
        new GameObject("PrefabManager").AddComponent<PrefabManager>().prefabs = new[] { "Cup", "Book", "Clock" }.Select(Prefab).ToArray();
        new GameObject("AnchorManager").AddComponent<AnchorManager>().anchors = new[] { Anchor("MidCenter", 0), Anchor("Left", -15), Anchor("Right", 15) };
        camera = new GameObject("Camera").AddComponent<Camera>();
        camera.gameObject.AddComponent<Raycaster>().cam = camera;
        camera.gameObject.AddComponent<MouseLook>();
        Mesh mesh = new Mesh { normals = new[] { Vector3.up, Vector3.up, Vector3.up, Vector3.up }, subMeshCount = 2 };
        mesh.SetTriangles(new[] { 0, 1, 2 }, 0);
        mesh.SetTriangles(new[] { 0, 2, 3 }, 1);
        GameObject room = new GameObject("Room");
        room.AddComponent<MeshFilter>().sharedMesh = mesh;
        room.AddComponent<ReverseNormals>();
        exitButton = new GameObject("ExitButton").AddComponent<ExitButton>();
        exitButton.ExitPopup = new GameObject("ExitPopup");
        exitButton.ExitPopup.SetActive(false);
    }

    static GameObject Prefab(string name) {
        GameObject prefab = new GameObject(name);
        prefab.AddComponent<ChoiceSetupHandler>();
        prefab.AddComponent<ChoiceClickHandler>();
        prefab.AddComponent<DefaultController>();
        prefab.AddComponent<SphereCollider>().radius = 2;
        prefab.SetActive(false);
        return prefab;
    }

    // anchors stand 40 units in front of the camera
    static GameObject Anchor(string name, float x) {
        GameObject anchor = new GameObject(name);
        anchor.transform.localPosition = new Vector3(x, 0, 40);
        return anchor;
    }

    public static GameObject[] Choices() => Host.objects.Where(o => o.activeSelf && o.GetComponent<ChoiceSetupHandler>()).ToArray();

    static void PrintChoices() {
        foreach (GameObject choice in Choices()) {
            Vector3 point = camera.WorldToScreenPoint(choice.transform.position);
            Console.WriteLine($"  choice {PrefabManager.CleanupPrefabName(choice.name)} at {point.x:0} {point.y:0}");
        }
    }

    static void Main() {
        BuildScene(true);
        GameController game = GameObject.Find("GameController").GetComponent<GameController>();
        SubtitleController subtitles = GameObject.Find("SubtitleController").GetComponent<SubtitleController>();
        Text text = subtitles.GetComponent<Text>();
        string shown = "";
        AudioSource[] layers = new[] { "low", "medium", "high" }.Select(name => GameObject.Find(name).GetComponent<AudioSource>()).ToArray();
        HashSet<AudioSource> heard = new HashSet<AudioSource>();
        bool choosing = false, popup = false, looked = false;
        while (Host.running) {
            float time = Time.time;
            Host.Frame();
            foreach (AudioSource layer in layers)
                if (layer.isPlaying && heard.Add(layer))
                    Console.WriteLine($"{time,5:0.0}s music: {layer.gameObject.name}");
            if (text.text != shown && (shown = text.text) != "")
                Console.WriteLine($"{time,5:0.0}s {shown}");
            if (exitButton.ExitPopup.activeSelf != popup)
                Console.WriteLine((popup = !popup) ? "Exit? (yes / no)" : "(popup closed)");
            bool wasChoosing = choosing;
            choosing = game.GetCurrentStateName() == "choice";
            if (choosing && (!wasChoosing || looked))
                PrintChoices();
            looked = false;
            if (!choosing && (subtitles.GetCurrentStateName() != "waiting" || Host.routines.Count > 0))
                continue;

            string[] words = Console.ReadLine()?.Split(' ');
            if (words == null)
                break;
            if (words[0] == "click") {
                Input.mousePosition = new Vector3(float.Parse(words[1]), float.Parse(words[2]), 0);
                Input.mouseButtonDown = true;
            } else if (words[0] == "look") {
                Input.mouseX = float.Parse(words[1]);
                Input.mouseY = float.Parse(words[2]);
                looked = true;
            } else if (words[0] == "exit")
                exitButton.ShowExitPopup();
            else if (words[0] == "no")
                exitButton.HideExitPopup();
            else if (words[0] == "yes")
                exitButton.ExitApplication();
        }
    }
}
