using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// One class, so the tests run one at a time on the shared scene.
public class GameTests {
    static T Find<T>(string name) where T : Component => GameObject.Find(name).GetComponent<T>();

    static void Frames(int count) {
        for (int i = 0; i < count; i++)
            Host.Frame();
    }

    static void Click(Vector3 point) {
        Input.mousePosition = point;
        Input.mouseButtonDown = true;
        Host.Frame();
    }

    static Vector3 ScreenPoint(GameObject o) => Program.camera.WorldToScreenPoint(o.transform.position);

    // Runs frames until the choices are on screen; gives each subtitle with the time it appeared.
    static List<(float time, string text)> PlayToChoices() {
        var shown = new List<(float time, string text)>();
        Text text = Find<Text>("SubtitleController");
        do {
            float time = Time.time;
            Host.Frame();
            if (text.text != "" && (shown.Count == 0 || shown[^1].text != text.text))
                shown.Add((time, text.text));
        } while (Find<GameController>("GameController").GetCurrentStateName() != "choice");
        return shown;
    }

    [Fact]
    public void MouseLookTurnsWithinItsLimits() {
        Program.BuildScene(false);
        Frames(1);
        Input.mouseX = 2;
        Input.mouseY = -4;
        Frames(1);
        Vector3 forward = Program.camera.transform.localRotation * new Vector3(0, 0, 1);
        Assert.Equal(0.433, forward.x, 3);
        Assert.Equal(-0.5, forward.y, 3);
        Assert.Equal(10, MouseLook.ClampAngle(370, -360, 360));
    }

    [Fact]
    public void ExitButtonShowsAndHidesItsPopupAndQuits() {
        Program.BuildScene(false);
        Program.exitButton.ShowExitPopup();
        Assert.True(Program.exitButton.ExitPopup.activeSelf);
        Program.exitButton.HideExitPopup();
        Assert.False(Program.exitButton.ExitPopup.activeSelf);
        Program.exitButton.ExitApplication();
        Assert.False(Host.running);
    }

    [Fact]
    public void ReverseNormalsTurnsTheRoomInsideOut() {
        Program.BuildScene(false);
        MeshFilter filter = Find<MeshFilter>("Room");
        Mesh shared = filter.sharedMesh;
        Frames(1);
        Assert.All(filter.mesh.normals, n => Assert.Equal(-1, n.y));
        Assert.Equal(new[] { 1, 0, 2 }, filter.mesh.GetTriangles(0));
        Assert.Equal(new[] { 2, 0, 3 }, filter.mesh.GetTriangles(1));
        Assert.All(shared.normals, n => Assert.Equal(1, n.y));
        Assert.Equal(new[] { 0, 1, 2 }, shared.GetTriangles(0));
    }

    [Fact]
    public void PrefabManagerPoolsWhatItDestroys() {
        Program.BuildScene(false);
        PrefabManager manager = Find<PrefabManager>("PrefabManager");
        Frames(1);
        GameObject cup = manager.Instantiate("Cup");
        manager.Destroy(cup, 1);
        Assert.False(cup.activeSelf);
        Assert.Same(cup, manager.Instantiate("Cup(Clone)"));
        Assert.True(cup.activeSelf);
        GameObject stray = new GameObject("Stray");
        manager.Destroy(stray, 1);
        Frames(8);
        Assert.True(stray);
        Frames(1);
        Assert.False(stray);
        Assert.Equal("Cup", manager.GetPrefabByName("Vase").name);
    }

    [Fact]
    public void SanityStaysWithinItsRange() {
        GameController game = new GameObject("GameController").AddComponent<GameController>();
        game.sanity = 50;
        game.RegisterDrink();
        Assert.Equal(100, game.sanity);
        game.sanity = -5;
        Assert.Equal(0, game.sanity);
    }

    [Fact]
    public void TheStoryPlaysAsSubtitlesWithItsMusic() {
        Program.BuildScene(true);
        var shown = PlayToChoices();
        Assert.Equal(new[] { "Rain taps on the window.", "The room smells of old paper.", "Someone left a few things on the table.",
            "You feel watched.", "Which one do you take?" }, shown.Select(s => s.text));
        for (int i = 1; i < shown.Count; i++)
            Assert.Equal(3, shown[i].time - shown[i - 1].time);
        Assert.Equal(shown[^1].time + 3, Time.time - Time.deltaTime);
        Assert.Equal(4, Program.Choices().Length);
        Assert.All(new[] { "low", "medium", "high" }, layer => Assert.True(Find<AudioSource>(layer).isPlaying));
    }

    [Fact]
    public void WithoutAStoryNothingPlays() {
        StringWriter errors = new StringWriter();
        Console.SetError(errors);
        Program.BuildScene(false);
        Frames(100);
        Assert.Contains("Warning: Drag a valid story JSON file", errors.ToString());
        Assert.Equal("response", Find<GameController>("GameController").GetCurrentStateName());
        Assert.Equal("", Find<Text>("SubtitleController").text);
        Assert.All(new[] { "low", "medium", "high" }, layer => Assert.False(Find<AudioSource>(layer).isPlaying));
    }

    [Fact]
    public void EachChoiceIsBuiltFromItsTags() {
        Program.BuildScene(true);
        PlayToChoices();
        GameObject[] choices = Program.Choices();
        Assert.Equal(new[] { "Cup(Clone)", "Book(Clone)", "Cup(Clone)", "Clock(Clone)" }, choices.Select(c => c.name));
        Assert.Equal(new Vector3(-15, 10, 40), choices[0].transform.position);
        Assert.Equal(new Vector3(15, 0, 40), choices[1].transform.position);
        Assert.Equal(new Vector3(0, 0, 40), choices[2].transform.position);
        Assert.Equal("Vase", choices[2].GetComponent<ChoiceSetupHandler>().choiceText);
        Assert.Equal(new Vector3(0, -10, 40), choices[3].transform.position);
        Assert.IsType<UnclickableController>(choices[1].GetComponent<DefaultController>());
        Frames(4);
        Assert.True(choices[0].transform.position.y > 10);
        Assert.True(choices[3].transform.localScale.x > 1);
        Frames(12);
        Assert.Equal(10, choices[0].transform.position.y);
        Assert.Equal(1, choices[3].transform.localScale.x);
    }

    [Fact]
    public void ClickingAChoicePicksIt() {
        Program.BuildScene(true);
        Frames(2);
        Click(new Vector3(400, 300, 0));
        Assert.Equal("response", Find<GameController>("GameController").GetCurrentStateName());
        PlayToChoices();
        GameObject[] choices = Program.Choices();
        Click(new Vector3(700, 550, 0));
        Click(ScreenPoint(choices[1]));
        Assert.Equal(choices, Program.Choices());
        Click(ScreenPoint(choices[0]));
        Assert.Empty(Program.Choices());
        var shown = PlayToChoices();
        Assert.Equal(new[] { "The tea went cold long ago.", "Which one do you take?" }, shown.Select(s => s.text));
        Assert.Equal(new[] { "Book(Clone)", "Cup(Clone)", "Clock(Clone)" }, Program.Choices().Select(c => c.name));
    }

    [Fact]
    public void ADuplicateGoesWithTheOtherChoices() {
        Program.BuildScene(true);
        PlayToChoices();
        GameObject duplicate = UnityEngine.Object.Instantiate(Program.Choices()[0]);
        GameController.GC.AddDuplicateChoice(duplicate);
        GameController.GC.ExecuteChoice(2);
        Frames(1);
        Assert.False(duplicate);
        Assert.Empty(Program.Choices());
    }
}
