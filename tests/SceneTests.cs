/*
 * Drives the example scene through Scene.Command, Scene.Run and single frames, then checks the
 * camera's texts, background, character UI and position and the creatures' Animator flags. Each
 * test gets a fresh scene from Scene.Build plus one frame, so Start has run before any assertion.
 * RunUntil steps frames until a condition holds and fails after 2400 frames, 40 seconds at 60 a
 * second.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

// One class: the scene and Character.allCharacters are static, so these tests must not run in parallel.
public class SceneTests {
    /// <summary>
    /// xUnit builds a new instance per test, and this initializer runs before the constructor body,
    /// so that frame runs on the new scene.
    /// </summary>
    readonly CameraControl cam = Scene.Build();

    public SceneTests() {
        GameObject.RunFrame(Scene.Step);
    }

    string Press(string command) {
        Assert.True(Scene.Command(cam, command));
        return cam.name.text;
    }

    static void RunUntil(Func<bool> condition) {
        for (int frame = 0; !condition(); frame++) {
            Assert.True(frame < 2400);
            GameObject.RunFrame(Scene.Step);
        }
    }

    void AssertPlanetView() {
        Assert.Same(cam.planet, cam.target);
        Assert.All(new[] { cam.name, cam.student, cam.description }, text => Assert.Equal("", text.text));
        Assert.Equal(Color.clear, cam.background.color);
        Assert.False(cam.characterUI[0].activeSelf);
    }

    [Fact]
    public void StartsOnThePlanet() => AssertPlanetView();

    [Fact]
    public void ClickShowsTheCharacterAndFollowsIt() {
        Scene.Add("elsavex", "A", "a", "first");
        var b = Scene.Add("rennodor", "B", "Bo", "second");
        Press("click B");
        Assert.Same(b.transform, cam.target);
        Assert.Equal("B Bo second", $"{cam.name.text} {cam.student.text} {cam.description.text}");
        Assert.Same(b.bgImage, cam.background.sprite);
        Assert.Equal(Color.white, cam.background.color);
        Assert.True(cam.characterUI[0].activeSelf);
        Scene.Run(1);
        Assert.InRange(Vector3.Distance(cam.transform.position, b.transform.position), 6, 20);
    }

    [Fact]
    public void NextAndPrevStepAndWrapSkippingHidden() {
        foreach (var name in new[] { "A", "B", "C" }) Scene.Add("elsavex", name, "", "");
        var steps = new[] { "next", "next", "next", "next", "prev", "prev", "hide B", "next", "next", "show B", "next" };
        // Expected: next walks A, B, C and wraps to A, and prev goes back to C, then B. Hiding B
        // leaves its card up, and next then skips to A and C. Showing B leaves C up, and the last
        // next gives B.
        Assert.Equal("A B C A C B B A C C B", string.Join(" ", steps.Select(Press)));
    }

    [Fact]
    public void PrevBeforeAnyChoiceShowsTheLast() {
        Scene.Add("elsavex", "A", "", "");
        Scene.Add("rennodor", "B", "", "");
        Assert.Equal("B", Press("prev"));
    }

    [Fact]
    public void BackToPlanetClearsTheCardAndKeepsTheSprite() {
        var a = Scene.Add("elsavex", "A", "a", "first");
        Press("click A");
        Press("planet");
        AssertPlanetView();
        Assert.Same(a.bgImage, cam.background.sprite);
    }

    [Fact]
    public void CameraStaysLevelBetween6And20Units() {
        cam.transform.position = new Vector3(0, 5, -3);
        GameObject.RunFrame(Scene.Step);
        // From 5 above and 3 in front of the planet, one frame is expected to bring the camera
        // level and out to 6 units. From 30 away, it comes in to 20.
        Assert.Equal(new Vector3(0, 0, -6).ToString(), cam.transform.position.ToString());
        cam.transform.position = new Vector3(0, 5, -30);
        GameObject.RunFrame(Scene.Step);
        Assert.Equal(new Vector3(0, 0, -20).ToString(), cam.transform.position.ToString());
    }

    [Fact]
    public void ScrollMovesForwardAndDragOrbitsOnlyWithTheRightButton() {
        Scene.Run(1, scroll: 0.1f);
        // Scroll 0.1 over 60 frames is expected to bring the camera 5 units nearer, from z -15 to
        // -10.
        Assert.Equal(new Vector3(0, 0, -10).ToString(), cam.transform.position.ToString());
        Input.axes["Mouse X"] = 1;
        GameObject.RunFrame(Scene.Step);
        Assert.Equal(new Vector3(0, 0, -10).ToString(), cam.transform.position.ToString());
        Scene.Run(1, drag: 1);
        // One second of drag 1 is expected to orbit 60 degrees at radius 10: x is -10 sin 60,
        // about -8.66, and z is -10 cos 60, which is -5.
        Assert.Equal(new Vector3(-8.66f, 0, -5).ToString(), cam.transform.position.ToString());
    }

    [Theory]
    [InlineData("elsavex", 0, "isSpecial01", 1)]
    [InlineData("elsavex", 1, "isSpecial02", -1)]
    [InlineData("rennodor", 4, "isSpecial", 1)]
    [InlineData("rennodor", 0, "isSpecial", -1)]
    public void CreaturesWalkThenTurnInPlaceWhileTheFlagIsOn(string kind, int seed, string flag, int side) {
        // A fixed seed makes the creature's random choices repeat, so each row pairs a seed with
        // the flag and turning side it leads to.
        UnityEngine.Random.InitState(seed);
        var t = Scene.Add(kind, "C", "", "").transform;
        var anim = t.GetComponent<Animator>();
        Scene.Run(1);
        Assert.True(anim.GetBool("isWalking"));
        var from = t.position;
        Scene.Run(1);
        // Walking is expected to cover 3 units a second along the facing direction.
        Assert.Equal((from + t.forward * 3).ToString(), t.position.ToString());
        RunUntil(() => anim.GetBool(flag));
        Assert.False(anim.GetBool("isWalking"));
        from = t.position;
        var facing = t.forward;
        Scene.Run(1);
        Assert.Equal(from, t.position);
        // One second at rotSpeed, 100 degrees, clockwise seen from above for side 1.
        Assert.Equal(100 * side, MathF.Atan2(facing.z * t.forward.x - facing.x * t.forward.z,
            facing.x * t.forward.x + facing.z * t.forward.z) * 180 / MathF.PI, 0.5);
        RunUntil(() => !anim.GetBool(flag));
        Assert.True(anim.GetBool("isWalking"));
    }
}
