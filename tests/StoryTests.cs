using System;
using UnityEngine;
using Xunit;

// One class: the stand-in's world is static, so these tests run one at a time, each on a fresh scene.
public class StoryTests
{
    /// <summary>
    /// xUnit makes a new instance for each test, so each test's LayOut clears what the previous one
    /// left.
    /// </summary>
    Story344 story = Example.LayOut();

    void RunUntil(Func<bool> done)
    {
        for (int frame = 0; frame < 10000 && !done(); frame++) Engine.Frame(1 / 60f);
        Assert.True(done());
    }

    void RunFor(float seconds)
    {
        // The end is measured in scaled game time; at a time scale of 0.5, RunFor(1) takes about
        // 120 frames.
        float end = Time.time + seconds;
        RunUntil(() => Time.time >= end);
    }

    /// <summary>
    /// Child 2 is the body and its child 0 the ragdoll, matching the order in Example.Player.
    /// </summary>
    static Vector2 BodyVelocity(Playerlv3 player) => player.transform.GetChild(2).GetChild(0).GetComponent<Rigidbody2D>().velocity;

    /// <summary>
    /// A missing sprite gives null rather than throwing, but the icon object must already exist.
    /// </summary>
    static string IconName(Playerlv3 player) => player.icon.GetComponent<SpriteRenderer>().sprite?.name;

    [Fact]
    public void OpeningPlaysUntilThePlayButtonShows()
    {
        RunUntil(() => Uimanager.instance.btnPlay.activeSelf);
        Assert.Equal(7, story.check);
        // With precision 1, the model need only match the stop point's x of 5 to one decimal
        // place.
        Assert.Equal(story.tagetStopWalk.position.x, story.boyEnamy.amin.transform.position.x, 1);
        Assert.Same(story.mtBlue, story.enamy3.transform.GetChild(0).GetChild(0).GetComponent<SkinnedMeshRenderer>().material);
        Assert.False(story.enamy1.amin.gameObject.activeSelf);
        Assert.True(story.enamy1.transform.GetChild(2).gameObject.activeSelf);
        Assert.Equal(new Vector2(20, 10), BodyVelocity(story.enamy1));
        Assert.Equal(new Vector2(30, 15), BodyVelocity(story.enamy2));
        Assert.Equal("het", IconName(story.enamy3));
        Assert.Equal("tucgian", IconName(story.boyEnamy));
        Assert.True(SoundManager.instance.hitFight.isPlaying);
        Assert.False(story.sound.activeSelf);
        Assert.Equal(1, Time.timeScale);
    }

    [Theory]
    [InlineData(0)]
    [InlineData(-10)]
    public void PlayRunsTheSecondPartUntilBoyMainDies(float sceneX)
    {
        // The same scene laid out further left: step 11 still waits only for boyMain to land.
        foreach (Transform root in new[] { story.tagetStopWalk, story.tagetRunUp, story.tagetFight, story.boyMain.transform, story.boyEnamy.transform, story.enamy1.transform, story.enamy2.transform, story.enamy3.transform })
            root.position += new Vector3(sceneX, 0, 0);
        // Waits and presses Play the way Main does, without its printing.
        RunUntil(() => Uimanager.instance.btnPlay.activeSelf);
        story.Play();
        // With sceneX at -10, every point moves left together, so this wait should end the same
        // way.
        RunUntil(() => !story.boyMain.amin.gameObject.activeSelf);
        Assert.Equal(13, story.check);
        Assert.Equal(new Vector2(-30, 30), BodyVelocity(story.enamy1));
        Assert.Equal("0", IconName(story.boyEnamy));
        Assert.Equal(new Vector2(-40, 0), BodyVelocity(story.boyMain));
    }

    [Fact]
    public void PlayBeforeStepSevenDoesNothing()
    {
        RunUntil(() => story.check == 1);
        Vector3 before = story.boyMain.amin.transform.position;
        story.Play();
        RunFor(1.5f);
        Assert.Equal(1, story.check);
        // The exact comparison shows that the early Play moved nothing.
        Assert.Equal(before, story.boyMain.amin.transform.position);
    }

    [Fact]
    public void WalkStopsWhenTheAnimatorIsFrozenOrGivenAnotherTrigger()
    {
        Playerlv3 player = story.boyMain;
        Transform model = player.amin.transform;
        // With walkSpeed 1, 60 frames of 1/60 s move the model about 1 unit; float rounding is why
        // one decimal place is checked.
        player.OnWaking(true);
        RunFor(1);
        Assert.Equal(1, model.localPosition.x, 1);
        // A disabled animator fails isActiveAndEnabled, so Update skips the move. Re-enabling
        // resumes it because the state is still walk.
        player.amin.enabled = false;
        RunFor(1);
        Assert.Equal(1, model.localPosition.x, 1);
        player.amin.enabled = true;
        RunFor(1);
        Assert.Equal(2, model.localPosition.x, 1);
        // Any state name other than walk stops the move, since IsName no longer matches.
        player.amin.SetTrigger("idie");
        RunFor(1);
        Assert.Equal(2, model.localPosition.x, 1);
    }

    [Fact]
    public void BackPlayerToPosAminXYMovesTheRootToTheModel()
    {
        Playerlv3 player = story.boyMain;
        player.transform.position = new Vector3(0, 3, 5);
        player.amin.transform.localPosition = new Vector3(2, 1, 0);
        // The model sits at (0, 3, 5) + (2, 1, 0) = (2, 4, 5). The root takes x and y from it and
        // keeps its own z of 5, and the model's local position resets to zero.
        player.BackPlayerToPosAminXY();
        Assert.Equal(new Vector3(2, 4, 5), player.transform.position);
        Assert.Equal(player.transform.position, player.amin.transform.position);
    }

    [Fact]
    public void AnIconNameWithNoArtGivesNoSprite()
    {
        story.boyMain.CreateIcon();
        Icon icon = story.boyMain.icon.GetComponent<Icon>();
        // Passes only when Resources/icon/het.png sits beside the test binaries.
        icon.Loadicon("het");
        Assert.Equal("het", IconName(story.boyMain));
        icon.Loadicon("nothing");
        Assert.Null(IconName(story.boyMain));
    }

    [Fact]
    public void VibrateShakesTheCameraAndPutsItBack()
    {
        Transform camera = CameraManager.instance.transform;
        camera.position = new Vector3(1, 2, -10);
        CameraManager.instance.Vibrate();
        // StartCoroutine runs to the first wait immediately, so the first offset of (0.1, 0.05, 0)
        // is already applied.
        Assert.NotEqual(new Vector3(1, 2, -10), camera.position);
        // Six waits of 0.03 s need about 0.18 s plus frame rounding, well inside 1 s.
        RunFor(1);
        Assert.Equal(new Vector3(1, 2, -10), camera.position);
    }
}
